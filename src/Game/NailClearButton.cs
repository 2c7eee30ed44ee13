/*
 * Implements an eraser-style item button that, while dragged, finds the nail under m_PaintTrans
 * and removes the layer named by its data category. It then sets the tag's texture_index to its
 * own, so the same nail is not cleared again on later move frames. The icon jumps to m_DragPos
 * when the drag starts and returns to m_DefaultPos once the move-back finishes. Polish and Sticker
 * share RemovePolish, which leaves the hit test to the nail control and plays the effect per
 * finger through a callback.
 */
using UnityEngine;
using ZenmeNia;

namespace Game
{
    public class NailClearButton : NailItemButton
    {
        [SerializeField]
        private Transform m_Icon;

        [SerializeField]
        private Transform m_PaintTrans;

        [SerializeField]
        private Transform m_DragPos, m_DefaultPos;

        protected override void OnStartDarg()
        {
            base.OnStartDarg();

            // Only the icon's local position changes; the button itself keeps following the drag.
            m_Icon.localPosition = m_DragPos.localPosition;
        }

        protected override void OnItemDragMove()
        {
            base.OnItemDragMove();

            // Any category not listed below does nothing while dragging.
            switch (m_Data.category)
            {
                case NailCategory.Shape:
                    RemoveShape();
                    break;
                case NailCategory.Polish:
                case NailCategory.Sticker:
                    RemovePolish();
                    break;
                case NailCategory.Pattern:
                    RemovePattern();
                    break;
                case NailCategory.Rhinestone:
                    RemoveRhinestone();
                    break;
                case NailCategory.Ring:
                    RemoveRing();
                    break;
                case NailCategory.Bracelets:
                    RemoveAccessory();
                    break;
            }
        }

        protected override void OnMoveBackFinish()
        {
            base.OnMoveBackFinish();

            m_Icon.localPosition = m_DefaultPos.localPosition;
        }

        private void RemoveShape()
        {
            // The hit point is the brush tip at m_PaintTrans, converted from UI to screen space,
            // not the raw touch position, so clearing happens where the tool visibly touches.
            Vector3 pos = CCTool.GetUIToScreenPos(m_PaintTrans.position);
            NailItemTag tag = m_ColliderControl.GetTouchCollider(m_Data.category, pos);
            if (tag == null) return;
            // A tag whose texture_index already equals this button's value counts as cleared, so
            // the remove call and particle run once per nail rather than every frame.
            if (tag.texture_index == m_Data.texture_index) return;

            tag.texture_index = m_Data.texture_index;
            // Shape is reset with fixed arguments rather than with a value from m_Data.
            m_NailControl.SetShape(tag.index, 1, true);
            NailSceneManager.PlayParticle(tag.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_01);
        }
        private void RemovePolish()
        {
            Vector3 pos = CCTool.GetUIToScreenPos(m_PaintTrans.position);
            // The nail control finds the finger from the screen position and calls back with its
            // index for each removal; the particle is placed on that finger's Shape collider,
            // because polish has no tag of its own here.
            m_NailControl.RemovePolish(pos, (finger_index) =>
            {
                var tag = m_ColliderControl.GetColliderTag(NailCategory.Shape, finger_index);
                NailSceneManager.PlayParticle(tag.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_01);
            }
            );
        }
        private void RemovePattern()
        {
            Vector3 pos = CCTool.GetUIToScreenPos(m_PaintTrans.position);
            NailItemTag tag = m_ColliderControl.GetTouchCollider(m_Data.category, pos);
            if (tag == null) return;
            if (tag.texture_index == m_Data.texture_index) return;

            tag.texture_index = m_Data.texture_index;
            m_NailControl.RemovePattern(tag.index);
            NailSceneManager.PlayParticle(tag.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_01);
        }

        private void RemoveRhinestone()
        {
            Vector3 pos = CCTool.GetUIToScreenPos(m_PaintTrans.position);
            NailItemTag tag = m_ColliderControl.GetTouchCollider(m_Data.category, pos);
            if (tag == null) return;
            if (tag.texture_index == m_Data.texture_index) return;

            tag.texture_index = m_Data.texture_index;
            m_NailControl.RemoveRhinestone(tag.index);
            NailSceneManager.PlayParticle(tag.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_01);
        }
        private void RemoveRing()
        {
            Vector3 pos = CCTool.GetUIToScreenPos(m_PaintTrans.position);
            NailItemTag tag = m_ColliderControl.GetTouchCollider(m_Data.category, pos);
            if (tag == null) return;
            if (tag.texture_index == m_Data.texture_index) return;

            tag.texture_index = m_Data.texture_index;
            m_NailControl.RemoveRing(tag.index);
            NailSceneManager.PlayParticle(tag.transform.position, "particle/Particle_nail_star_001", CocoAudioID.Nail_01);
        }
        /// <summary>
        /// This one is public, unlike the other Remove methods, and removes by the tag's own
        /// category instead of m_Data.category.
        /// </summary>
        public void RemoveAccessory()
        {
            Vector3 pos = CCTool.GetUIToScreenPos(m_PaintTrans.position);
            NailItemTag tag = m_ColliderControl.GetTouchCollider(m_Data.category, pos);
            if (tag == null) return;
            if (tag.texture_index == m_Data.texture_index) return;

            tag.texture_index = m_Data.texture_index;
            m_NailControl.RemoveItem(tag.category, tag.index);
            NailSceneManager.PlayParticle(tag.transform.position, "particle/Particle_nail_star_002", CocoAudioID.Nail_01);
        }
    } 
}
