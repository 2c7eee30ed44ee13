/*
 * Press and click reach the base only while the enable flag is set. ChangeButtonStatus sets that
 * flag and applies greyMaterial to the icon when disabled, or removes the material override when
 * enabled. The flag starts false, so input is ignored until ChangeButtonStatus(true) is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;

namespace Game
{
    public class GameDanceShowSkillButton : CocoUINormalButton
    {
        private bool m_Enable;
        [SerializeField]
        private Image m_Icon;
        [SerializeField]
        private Material greyMaterial;

        public void ChangeButtonStatus(bool enable)
        {
            m_Enable = enable;
            if (m_Enable)
            {
                m_Icon.material = null;
            }
            else
            {
                m_Icon.material = greyMaterial;
            }
        }

        protected override void OnButtonPress(bool press)
        {
            if (m_Enable)
            {
                base.OnButtonPress(press);
            }
        }

        protected override void OnClick()
        {
            if (m_Enable)
            {
                base.OnClick();
            }
        }
    }
}
