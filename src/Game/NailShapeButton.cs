/*
 * Drags a nail-shape item onto a finger. Unlike the other item buttons, the drag is refused when
 * the button state is locked as well as when it is unpurchased. Otherwise the icon follows its
 * anchor, and each move that lands on a Shape tag with a different texture index updates the tag,
 * calls SetShape and plays a particle.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class NailShapeButton : NailItemButton
    {
        #region instantiate
        [SerializeField]
        private UnityEngine.UI.Image m_Icon;
        [SerializeField]
        private Transform m_IconPos;
        #endregion

        protected override void Init()
        {
            base.Init();
            CocoSprite.SetSprite(m_Icon, m_Data.GetIconPath());
        }

        protected override void OnItemDragStart()
        {
            base.OnItemDragStart();

            // Both refusal cases run the lock action and end the drag via OnCCDragEnd, which also
            // resets the icon, so the icon is only moved in the else branch.
            if (m_ButtonState.IsLocked || !m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                OnCCDragEnd(null);
            }
            else
            {
                m_Icon.transform.localPosition = m_IconPos.localPosition;
            }
        }

        protected override void OnItemDragMove()
        {
            base.OnItemDragMove();

            var collider = m_ColliderControl.GetTouchCollider(m_Data.category, CCTool.GetUIToScreenPos(m_IconPos.position));
            if (collider == null)
            {
                return;
            }

            if (collider.texture_index == m_Data.texture_index)
            {
                return;
            }

            m_IsUsed = true;
            collider.texture_index = m_Data.texture_index;
            // The tag's texture_index is updated before SetShape, so a repeat move over this nail
            // is skipped by the check above.
            m_NailControl.SetShape(collider.index, m_Data.texture_index, true);

            NailSceneManager.PlayParticle(collider.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_02);
        }

        protected override void OnItemDragEnd()
        {
            base.OnItemDragEnd();

            m_Icon.transform.localPosition = Vector3.zero;
        }
    }
}
