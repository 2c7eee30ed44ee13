/*
 * Swaps the pause button's icon and freezes or resumes time-scaled game time.
 */
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class GamePauseButtonView : CocoUINormalButton
    {
        [SerializeField]
        private Sprite m_PauseSpr;
        [SerializeField]
        private Sprite m_PlaySpr;
        [SerializeField]
        private Image m_IconImage;

        /// <summary>
        /// When paused, this shows the play icon and sets timeScale to 0, which stops time-scaled
        /// updates. Otherwise it restores timeScale to 1 and shows the pause icon.
        /// </summary>
        public void changeStatus(bool isPause)
        {
            if (isPause)
            {
                m_IconImage.sprite = m_PlaySpr;
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                m_IconImage.sprite = m_PauseSpr;
            }
        }
    }

}
