/*
 * Three UI element kinds; Item is 0 and so the default.
 */
namespace Game
{
    public enum UIType
    {
        Item,
        Button,
        CloseButton,
    }
}
