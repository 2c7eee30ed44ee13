using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

/// <summary>
/// The judge's speech bubble: ShowTalk shows a line; a tap on it (or HideTalk) hides it and
/// reports its type through GameTalkDialogCloseSignal.
/// </summary>
public class GameTalkControl : CocoUINormalButton
{
    [Inject]
    public GameTalkDialogCloseSignal talkDialogCloseSignal { get; set; }

    [SerializeField]
    private GameObject m_Dialog;
    [SerializeField]
    private Text m_Text;

    private DanceDialogType m_Type;

    public bool DialogIsShow { get; private set; }

    public void ShowTalk(string text, DanceDialogType type)
    {
        m_Type = type;
        m_Text.text = text;
        m_Dialog.SetActive(true);
        DialogIsShow = true;
        Debug.Log("[talk] " + text);
    }

    public void HideTalk()
    {
        if (!DialogIsShow)
        {
            return;
        }
        DialogIsShow = false;
        m_Dialog.SetActive(false);
        talkDialogCloseSignal.Dispatch(m_Type);
    }

    protected override void OnClick()
    {
        HideTalk();
    }
}
