using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    /// <summary>What the lock label of a list item reads; UNLOCK once the item can be used.</summary>
    public enum ButtonLabelText
    {
        UNLOCK,
        FREE,
        BUY,
    }

    /// <summary>
    /// The lock of a list item as the player sees it: the lock icon shows while the item is locked,
    /// and the label reads FREE (watch a video) or BUY (in the store).
    /// </summary>
    public class GameButtonStateControl : CocoLockableStateControl
    {
        [SerializeField] private GameObject m_StateIcon;
        [SerializeField] private Text m_Label;

        public ButtonLabelText m_LabelState;

        protected override void UpdateState()
        {
            m_LabelState = IsPurchased ? ButtonLabelText.UNLOCK : m_Data.lockType == CocoLockType.RV ? ButtonLabelText.FREE : ButtonLabelText.BUY;
            if (m_Label != null)
            {
                m_Label.text = m_LabelState == ButtonLabelText.UNLOCK ? string.Empty : m_LabelState.ToString();
            }
            ShowORHideStateIcon(m_LabelState != ButtonLabelText.UNLOCK);
        }

        public void ShowORHideStateIcon(bool show)
        {
            if (m_StateIcon != null)
            {
                m_StateIcon.SetActive(show);
            }
        }
    }
}
