/*
 * Closes the how-to-play popup when its close button is clicked, after the base class handles the
 * click.
 */
using ZenmeNia;

public class GymHowToPlayPopupView : CocoGenericPopupBase 
{
    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        base.OnButtonClickWithButtonName(buttonName);

        switch (buttonName)
        {
            case "GymDescCloseButton":
                this.CloseBtnClick();
                break;
        }
    }
}
