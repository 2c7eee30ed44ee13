/*
 * Masked or non-masked popup choice that CocoMainController.ShowPopup passes on.
 */
namespace TabTale
{
    public enum IModalMaskType
    {
        Masked,
        NonMasked
    }
}
