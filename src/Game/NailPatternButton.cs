/*
 * Lets a pattern item be dragged from its button onto a nail. On each drag move, the point under
 * the icon's anchor is tested against the Pattern colliders. A hit nail whose recorded texture
 * differs takes this item's texture through the nail control, with a particle and sound. An
 * unpurchased item runs its button-state action and ends the drag at once.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class NailPatternButton : NailItemButton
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
                // Ending the drag here also runs OnItemDragEnd, which puts the icon back at zero;
                // m_IsUsed is still false, so onItemFinished does not fire.
                OnCCDragEnd(null);
                return;
            }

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

            // Skipping a nail that already holds this texture stops the pattern and particle from
            // being reapplied on every move event over it.
            if (collider.texture_index == m_Data.texture_index)
            {
                return;
            }

            m_IsUsed = true;
            collider.texture_index = m_Data.texture_index;
            m_NailControl.SetPattern(collider.index, m_Data.texture_index);

            NailSceneManager.PlayParticle(collider.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_02);
        }

        protected override void OnItemDragEnd()
        {
            base.OnItemDragEnd();

            m_Icon.transform.localPosition = Vector3.zero;
        }
    }
}
