/*
 * Animates one score bar and its number on a 0 to 100 scale. The fill amount is the value divided
 * by 100, and each animation lasts score/100 seconds, so a score of 80 counts up over 0.8 s. While
 * counting, the number pulses between 1x and 1.2x, and cancelling the text's tweens afterwards
 * stops both the pulse and the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class ScoreProgress : MonoBehaviour
    {
        [SerializeField]
        private Image bounsProgressImage;
        [SerializeField]
        private Image progressImage;
        [SerializeField]
        private Text scoreText;
        [SerializeField]
        private ScoreType scoreType;
        [SerializeField]
        private Animator m_BounsAni;
        [SerializeField]
        private Text bounsScoreText;
        public ScoreType Type
        {
            get
            {
                return scoreType;
            }
        }
        private void Start()
        {
            scoreText.text = "0";
            progressImage.fillAmount = 0f;
            if (bounsScoreText != null)
            {
                bounsScoreText.text = string.Empty;
            }
        }
        public IEnumerator SetProgress(int score)
        {
            float time = score / 100f;
            LeanTween.scale(scoreText.gameObject, Vector3.one * 1.2f, 0.07f).setLoopPingPong();
            LeanTween.value(scoreText.gameObject, delegate (float value)
            {
                scoreText.text = Mathf.RoundToInt(value).ToString();
                progressImage.fillAmount = value / 100f;
            }, 0, score, time);
            yield return new WaitForSeconds(time);
            LeanTween.cancel(scoreText.gameObject);
            scoreText.transform.localScale = Vector3.one;
        }
        /// <summary>
        /// Optionally plays the bonus animation and waits 1.4 s, then counts the bonus bar from
        /// score - 10 to score while a looping click sound plays. The text shows the amount added,
        /// with "+0" rising to "+10".
        /// </summary>
        public IEnumerator SetBounProgress(int score)
        {
            if (m_BounsAni != null)
            {
                m_BounsAni.Play("FinalBounsAni");
                yield return new WaitForSeconds(1.4f);
            }
            CocoAudio.PlayOnTarget(base.gameObject, "sound_effect/button_click_10", true);
            float time = score / 100f;
            LeanTween.scale(bounsScoreText.gameObject, Vector3.one * 1.2f, 0.07f).setLoopPingPong();
            LeanTween.value(bounsScoreText.gameObject, delegate (float value)
            {
                bounsScoreText.text = "+" + Mathf.RoundToInt(value - (score - 10f)).ToString();
                bounsProgressImage.fillAmount = value / 100f;
            }, score - 10, score, time);
            yield return new WaitForSeconds(time);
            LeanTween.cancel(bounsScoreText.gameObject);
            bounsScoreText.transform.localScale = Vector3.one;
            CocoAudio.StopOnTarget(base.gameObject);
        }
        /// <summary>
        /// Moves the last ten points into the main bar: for a score of 90, the number goes from 80
        /// to 90, the bar from 0.8 to 0.9, and the bonus text from "+10" down to "+0" before it is
        /// cleared.
        /// </summary>
        public IEnumerator SetBounsFinalProgress(int score)
        {
            float time = score / 100f;
            LeanTween.scale(scoreText.gameObject, Vector3.one * 1.2f, 0.07f).setLoopPingPong();
            LeanTween.value(scoreText.gameObject, delegate (float value)
            {
                scoreText.text = Mathf.RoundToInt(value).ToString();
                bounsScoreText.text = "+" + Mathf.RoundToInt(score - value).ToString();
                progressImage.fillAmount = value / 100f;
            }, score - 10, score, time);
            yield return new WaitForSeconds(time);
            LeanTween.cancel(scoreText.gameObject);
            scoreText.transform.localScale = Vector3.one;
            bounsScoreText.text = string.Empty;
        }
        /// <summary>
        /// Cancelling first stops any running count, so it cannot overwrite the value set here.
        /// </summary>
        public void SetProgressNoAnim(int score)
        {
            LeanTween.cancel(scoreText.gameObject);
            scoreText.text = score.ToString();
            progressImage.fillAmount = score / 100f;
        }
    }
}
