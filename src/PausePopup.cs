using System;
using Game;
using TabTale;
using ZenmeNia;

/// <summary>
/// The pause popup: Pause_Play resumes (closes it), Pause_Popup_Close leaves to the map. Tells
/// OnPopupOpen / OnPopupClose when it opens and closes.
/// </summary>
public class PausePopup : CocoGenericPopupBase
{
    public static event Action OnPopupOpen;
    public static event Action OnPopupClose;

    public static void CreatePapupPopup()
    {
        CocoMainController.ShowPopup("PausePopup", IModalMaskType.NonMasked, CocoAudioID.None);
    }

    protected override void Init()
    {
        base.Init();
        // The game stands still while the popup is open, as with the pause button.
        UnityEngine.Time.timeScale = 0;
        if (OnPopupOpen != null)
        {
            OnPopupOpen();
        }
    }

    protected override void Clean()
    {
        UnityEngine.Time.timeScale = 1;
        if (OnPopupClose != null)
        {
            OnPopupClose();
        }
        base.Clean();
    }

    protected override void OnButtonClickWithButtonId(CocoUIButtonID buttonID)
    {
        base.OnButtonClickWithButtonId(buttonID);
        if (buttonID == CocoUIButtonID.Pause_Play)
        {
            CloseBtnClick();
        }
        else if (buttonID == CocoUIButtonID.Pause_Popup_Close)
        {
            ClosePopup();
            CocoMainController.EnterScene(CocoSceneID.Map);
        }
    }
}
