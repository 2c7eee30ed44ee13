/*
 * Button identifiers in bands: common buttons at 1 to 4 and 7, popup at 100 to 101, pause at 110
 * to 111.
 */
namespace Game
{
    public enum CocoUIButtonID
    {
        None,
        Common_Back,
        Common_Ok,
        Common_Complete,
        Common_Return,
        ConsentForms_PrivacySettings = 7,
        Popup_Close = 100,
        Popup_Save,
        Pause_Popup_Close = 110,
        Pause_Play
    }
}
