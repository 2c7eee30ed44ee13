/*
 * Applies a rhinestone item to whichever nail the dragged icon's anchor is over. The base class
 * drives the calls: drag start, then moves, then drag end. Each move looks up the Rhinestone
 * collider tag under the anchor and, when its texture index differs, records the new index on the
 * tag and tells the nail control. Unpurchased items cut the drag short.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class NailRhinestoneButton : NailItemButton
    {
        [SerializeField]
        private UnityEngine.UI.Image m_Icon;
        [SerializeField]
        private Transform m_IconPos;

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

            // The icon jumps to the anchor's local position for the drag; OnItemDragEnd sets it
            // back to zero.
            m_Icon.transform.localPosition = m_IconPos.localPosition;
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
            // Writing the index back onto the tag makes later moves over the same nail take the
            // early return above, so SetRhinestone and the particle run once per change.
            collider.texture_index = m_Data.texture_index;
            m_NailControl.SetRhinestone(collider.index, m_Data.texture_index);

            NailSceneManager.PlayParticle(collider.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_02);
        }

        protected override void OnItemDragEnd()
        {
            base.OnItemDragEnd();

            m_Icon.transform.localPosition = Vector3.zero;
        }
    }
}
