/*
 * Sets up an accessory item button: on init it shows the item's icon, and while it is dragged over
 * a nail collider of its own category it puts its accessory texture on that finger and plays a
 * star particle with a sound. If the item is not purchased, drag start runs the lock state's Work
 * and ends the drag at once.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game
{
    public class NailAccessoryButton : NailItemButton
    {
        [SerializeField]
        private Image m_Icon;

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
                // Ending the drag here stops OnItemDragMove from applying an accessory the player
                // has not unlocked.
                OnCCDragEnd(null);
            }
        }
        protected override void OnItemDragMove()
        {
            base.OnItemDragMove();

            NailItemTag tag = m_ColliderControl.GetTouchCollider(m_Data.category, Input.mousePosition);
            if (tag == null) return;
            // The texture_index check keeps one pass over a nail from re-applying the accessory
            // and replaying the particle on every move frame.
            if (tag.texture_index == m_Data.texture_index) return;

            m_IsUsed = true;

            tag.texture_index = m_Data.texture_index;
            m_NailControl.SetAccessory(tag.index, m_Data.texture_index);

            NailSceneManager.PlayParticle(tag.transform.position, "particle/Particle_nail_star_002", CocoAudioID.Nail_02);
        }
    }
}
