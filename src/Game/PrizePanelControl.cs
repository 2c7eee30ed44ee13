/*
 * Runs the medal award screen. ShowMedal opens the panel, loads the medal for the given rank from
 * Resources and starts an intro in which the medal shrinks in, the side panel slides in and the
 * medal flies onto the panel's first child. After that, a looping hand hint shows the drag toward
 * centerPoint. Pressing the medal pauses the hint, and releasing restarts it while the medal is
 * still undelivered. Dropping the medal on the target calls the caller's action, slides the panel
 * away and plays a rising score effect.
 */
using System;
using System.Collections;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
namespace Game
{
    public class PrizePanelControl : TabTale.GameView
    {
        [UnityEngine.SerializeField]
        private GameObject mainPanel;
        [UnityEngine.SerializeField]
        private GameObject medalPanel;
        [UnityEngine.SerializeField]
        private GameObject mask;
        [UnityEngine.SerializeField]
        private GameObject centerPoint;
        [UnityEngine.SerializeField]
        private GameObject moveParent;
        [UnityEngine.SerializeField]
        private Image medalImage;
        [UnityEngine.SerializeField]
        private ShowDragMedalUIView medalDrag;
        [UnityEngine.SerializeField]
        private GameObject handTarget;
        [UnityEngine.SerializeField]
        private ParticleSystem medalEffect;
        [UnityEngine.SerializeField]
        private ParticleSystem fullScreenEffect;
        [UnityEngine.SerializeField]
        private ParticleSystem m_ScoreEffect;
        protected override void Start()
        {
            base.Start();
            this.mainPanel.SetActive(false);
            this.handTarget.SetActive(false);
            this.medalDrag.OnPressCallBack = Onpress;
        }
        public void ShowMedal(int rankNum, Action Ondrag)
        {
            this.mainPanel.SetActive(true);
            fullScreenEffect.Play();
            CocoAudio.PlaySound(CocoAudioID.Button_Click_15, false);
            string path = string.Format("ico_champion_{0}", rankNum);
            medalImage.sprite = Resources.Load<Sprite>(path);
            medalImage.SetNativeSize();
            Vector3 pos = centerPoint.transform.localPosition;
            pos.x = rankNum == 1 ? 0 : rankNum == 2 ? -300 : 350;
            pos.y = rankNum == 1 ? 150 : rankNum == 2 ? 100 : 50;
            pos.x = 0;
            pos.y = -25;
            centerPoint.transform.localPosition = pos;
            this.medalPanel.transform.SetLocal_X(-280f);
            // Clearing m_NeedGuide here means releases after delivery no longer restart the hint.
            medalDrag.OnDrageToTarget = delegate
            {
                Ondrag();
                HidePnael();
                m_NeedGuide = false;
                ShowScoreParticle();
            };
            m_NeedGuide = true;
            StartCoroutine(ShowMedalAnim());
        }
        /// <summary>
        /// Starts the effect at local y -150, raises it to 260 over 0.5 s and then destroys its
        /// object.
        /// </summary>
        private void ShowScoreParticle()
        {

            m_ScoreEffect.transform.SetLocal_Y(-150);
            m_ScoreEffect.Play();

            LeanTween.moveLocalY(m_ScoreEffect.gameObject, 260, 0.5f).setOnComplete(delegate ()
            {
                Destroy(m_ScoreEffect.gameObject);
            });
        }
        /// <summary>
        /// Raycasts on the medal stay off for the whole intro, so it cannot be pressed
        /// mid-animation. The timings are 1.8 s for the scale-in and sparkle, 0.3 s for the panel
        /// slide and 0.8 s for the flight.
        /// </summary>
        private IEnumerator ShowMedalAnim()
        {
            medalImage.transform.parent.GetComponent<Image>().raycastTarget = false;
            medalDrag.transform.localScale = Vector3.one * 5f;
            LeanTween.scale(medalDrag.gameObject, Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutQuad).onComplete = delegate
            {
                medalEffect.Play();
            };
            yield return new WaitForSeconds(1.8f);
            medalEffect.Stop();
            LeanTween.moveLocalX(medalPanel, 30, 0.3f);
            yield return new WaitForSeconds(0.3f);
            Vector3 pPlatePos = medalPanel.transform.GetChild(0).position;
            // moveParent is placed where the medal sits before the medal is moved under it, so the
            // tween can carry the parent to the plate's world position while the medal shrinks to
            // 0.3x.
            moveParent.transform.localPosition = medalImage.transform.parent.localPosition;
            medalImage.transform.parent.SetParent(moveParent.transform);
            LeanTween.move(moveParent, pPlatePos, 0.8f);
            LeanTween.scale(medalImage.transform.parent.gameObject, Vector3.one * 0.3f, 0.8f);
            yield return new WaitForSeconds(0.8f);
            mask.GetComponent<Image>().color = Color.clear;
            medalImage.transform.parent.GetComponent<Image>().raycastTarget = true;
            handAnimCorou = StartCoroutine(showHandAnim());
        }
        /// <summary>
        /// True from ShowMedal until the medal is delivered; only while it is true does a release
        /// restart the hint.
        /// </summary>
        private bool m_NeedGuide;
        private Coroutine handAnimCorou;
        /// <summary>
        /// After 2 s, shows the hand sliding from the plate to centerPoint three times, 1.3 s
        /// apart, then hides it for 3 s and repeats until stopped.
        /// </summary>
        private IEnumerator showHandAnim()
        {
            yield return new WaitForSeconds(2f);
            while (true)
            {
                this.handTarget.SetActive(true);
                for (int i = 0; i < 3; i++)
                {
                    handTarget.transform.position = medalPanel.transform.GetChild(0).position;
                    LeanTween.move(handTarget, centerPoint.transform.position, 0.8f);
                    yield return new WaitForSeconds(1.3f);
                }
                this.handTarget.SetActive(false);
                yield return new WaitForSeconds(3f);
            }
        }
        private void Onpress(bool press)
        {
            if (press)
            {
                if (handAnimCorou != null)
                {
                    StopCoroutine(handAnimCorou);
                    handAnimCorou = null;
                }
                handTarget.SetActive(false);
            }
            else
            {
                if (m_NeedGuide)
                    handAnimCorou = StartCoroutine(showHandAnim());
            }
        }
        private void HidePnael()
        {
            LeanTween.moveLocalX(medalPanel, -280f, 0.3f);
        }
    }
}
