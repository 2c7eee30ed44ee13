/*
 * Shows an NPC's medal panel with a score given in tenths, either with a scale-up animation, sound
 * and particle effect or instantly; a score of 100 or more also shows the perfect tip. Start hides
 * both the panel and the tip, so either call starts from a hidden state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class ShowNpcMedal : MonoBehaviour
    {
        [SerializeField]
        private GameObject mainPanel;
        [SerializeField]
        private Image medalImage;
        [SerializeField]
        private Text myScoreNum;
        [SerializeField]
        private GameObject perfectTips;

        void Start()
        {
            mainPanel.transform.localScale = Vector3.zero;
            perfectTips.SetActive(false);
        }

        public void ShowMedal(int pScoreNum)
        {
            // Scores are stored in tenths: 95 displays "9.5" and 100 displays "10.0".
            myScoreNum.text = string.Format("{0:F1}", pScoreNum * 0.1f);
            ZenmeNia.CocoAudio.PlaySound(CocoAudioID.Button_Click_03);
            // The particle effect is created under this object and raised by 55 units.
            GameObject go = ZenmeNia.CocoLoad.Instantiate("particle/medalShowEffect", transform);
            go.transform.SetLocal_Y(55);
            LeanTween.scale(mainPanel, Vector3.one, 0.6f).setOnComplete(() =>
            {
                if (pScoreNum >= 100)
                {
                    perfectTips.SetActive(true);
                    perfectTips.transform.localScale = Vector3.one * 4;
                    LeanTween.scale(perfectTips, Vector3.one, 0.3f);
                }
            });
        }

        public void ShowMedalNoAnim(int pScoreNum)
        {
            // Running tweens are cancelled first, so an unfinished ShowMedal animation cannot
            // overwrite the scales set below.
            LeanTween.cancel(mainPanel);
            LeanTween.cancel(perfectTips);
            myScoreNum.text = string.Format("{0:F1}", pScoreNum * 0.1f);
            mainPanel.transform.localScale = Vector3.one;
            if (pScoreNum >= 100)
            {
                perfectTips.SetActive(true);
                perfectTips.transform.localScale = Vector3.one;
            }
        }
    }
}
