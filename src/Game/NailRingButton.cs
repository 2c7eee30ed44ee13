/*
 * Drags a ring item onto a finger's ring. Each drag move hit-tests the icon anchor against the
 * Ring tags, which NailColliderControl places on ring transforms using the finger number. A tag
 * whose texture index differs from this item's gets the new index, SetRing is called with the
 * tag's index, and a particle plays. An unpurchased item runs its lock action and the drag ends
 * immediately.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class NailRingButton : NailItemButton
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

            if (!m_ButtonState.IsPurchased)
            {
                m_ButtonState.Work();
                OnCCDragEnd(null);
                return;
            }

            m_Icon.transform.localPosition = m_IconPos.localPosition;
        }

        protected override void OnItemDragMove()
        {
            base.OnItemDragMove();

            // Only fingers whose ring transform was found have a Ring tag, so a move over any
            // other finger returns null here.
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
            // collider.index is the finger number 1 to 5 given when the tag was built, not a
            // position in the ring name list.
            m_NailControl.SetRing(collider.index, m_Data.texture_index);

            NailSceneManager.PlayParticle(collider.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_02);
        }

        protected override void OnItemDragEnd()
        {
            base.OnItemDragEnd();

            m_Icon.transform.localPosition = Vector3.zero;
        }
    }
}
