/*
 * Shows the contest result popup with a captured image from ContestData, the recorded country
 * flag, the role's name and the player's rank, and offers one action button. When IsGcGpgsAllowed
 * is false, that button shows a download icon and saves a screen capture through SaveImageSignal.
 * Otherwise the button captures the screen, writes it as a PNG in persistent data and hands it to
 * the native share sheet through a coroutine hosted by PsdkEventSystem. The button's raycast
 * target is off while either path runs. OnUnRegister and Clean destroy the textures the popup
 * holds.
 */
using Game;
using System.Collections;
using ZenmeNia;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class SharePopupView : CocoGenericPopupBase
    {
        [SerializeField]
        private RawImage m_RawImage;
        [SerializeField]
        private Image m_Flag;
        [SerializeField]
        private Image m_Rank;
        [SerializeField]
        private Image m_RankSuffix;
        [SerializeField]
        private Image m_ShareImage;
        [SerializeField]
        private Text m_Country;
        [SerializeField]
        private Text m_RankText;
        [SerializeField]
        private Sprite m_SpriteDownload;
        [SerializeField]
        private GameObject m_BtnClose;
        [SerializeField]
        private GameObject m_BtnShare;

        [Inject]
        public ContestData contestData { get; set; }

        [Inject]
        public SaveImageSignal SavePhotoSingal { get; set; }

        [Inject]
        public GameGlobalData globalData { get; set; }

        /// <summary>
        /// Taken from contestData in Start and destroyed in OnUnRegister; destroying it also
        /// destroys the texture that contestData.m_CurVideoImage refers to.
        /// </summary>
        private Texture2D m_ShotTexture;
        /// <summary>
        /// Holds PNG bytes only between encoding and writing the file in doShare.
        /// </summary>
        private byte[] m_ScreenShotData;

        protected override void Start()
        {
            base.Start();
            // The icon is swapped to match what the button will do: download when the service is
            // not allowed, share otherwise.
            if (!CocoGcGpgsService.Instance.IsGcGpgsAllowed)
            {
                m_ShareImage.sprite = m_SpriteDownload;
            }

            m_ShotTexture = contestData.m_CurVideoImage;
            if (m_ShotTexture != null)
                m_RawImage.texture = m_ShotTexture;
            m_Flag.SetSprite(CountryJsonData.Instance.GetRecordCountryIcon());
            m_Country.text = globalData.curRoleInfos.name;
            SetNumber();

            // First-time-flow analytics are logged only until that flow is finished; the same
            // check guards the share and close events.
            if (!globalData.FirstTimeFlowFinished)
            {
                CocoFlurry.LogEvent("FirstTimeFlow_16a_Medals_PopUp_Open");
            }
        }

        protected override void OnUnRegister()
        {
            if (m_RawImage != null)
            {
                // Clearing the image's texture first drops its reference to the texture destroyed
                // just below.
                m_RawImage.texture = null;
                m_RawImage = null;
            }

            if (m_ShotTexture != null)
            {
                Destroy(m_ShotTexture);
                m_ShotTexture = null;
            }

            base.OnUnRegister();
        }

        protected override void OnButtonClickWithButtonName(string pButtonName)
        {
            base.OnButtonClickWithButtonName(pButtonName);

            switch (pButtonName)
            {
                // The same button leads to either download or share, chosen by the same check
                // Start used for the icon.
                case "BtnContestShare":
                    GameFlurry.DeltaDNA_UIInteraction(pButtonName, UIType.Button, true, string.Empty);
                    if (!CocoGcGpgsService.Instance.IsGcGpgsAllowed)
                    {
                        DownLoad();
                    }
                    else
                    {
                        Share();
                    }
                    break;
                case "BtnContestShareClose":
                    GameFlurry.DeltaDNA_UIInteraction(pButtonName, UIType.CloseButton, true, string.Empty);
                    if (!globalData.FirstTimeFlowFinished)
                    {
                        CocoFlurry.LogEvent("FirstTimeFlow_16c_Medals_PopUp_Closed");
                    }
                    CloseBtnClick();
                    break;
            }
        }

        protected override void Clean()
        {
            // Frees the capture that the download path keeps for reuse.
            if (m_CreatedTexture != null)
            {
                Destroy(m_CreatedTexture);
            }

            m_ScreenShotData = null;
            base.Clean();
            Resources.UnloadUnusedAssets();
        }

        void Share()
        {
            // Turning off the button's raycast target blocks repeat presses until doShare ends.
            m_BtnShare.GetComponent<Image>().raycastTarget = false;
            StartCoroutine(doShare());
        }

        private Texture2D m_CreatedTexture;
        private IEnumerator doShare()
        {
            if (!globalData.FirstTimeFlowFinished)
            {
                CocoFlurry.LogEvent("FirstTimeFlow_16b_Medals_PopUp_Share_button_clicked");
            }
            string subject = GameLocalization.Get("share_headline");
            string body = GameLocalization.Get("share_subject");
            string appStoreUrl = string.Empty;
            appStoreUrl = "https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER";
            string headLine = GameLocalization.Get("share_body");
            // The file name is fixed, so each share replaces the previous image.
            string screenShotPath = Application.persistentDataPath + "/gymnast_contest_share.png";
            // m_ScreenShotData is cleared right after the file is written, so each press takes a
            // new capture.
            if (m_ScreenShotData == null)
            {
                // Both buttons are hidden and the end of the frame is awaited, so the capture is
                // read from a frame rendered without them.
                m_BtnClose.SetActive(false);
                m_BtnShare.SetActive(false);
                yield return new WaitForEndOfFrame();
                int w = Screen.width;
                int h = Screen.height;
                // RGB24 drops alpha; ReadPixels copies the full screen from the current render
                // target, and Apply uploads it before PNG encoding.
                m_CreatedTexture = new Texture2D(w, h, TextureFormat.RGB24, false);
                m_CreatedTexture.ReadPixels(new Rect(0, 0, w, h), 0, 0);
                m_CreatedTexture.Apply();
                m_ScreenShotData = m_CreatedTexture.EncodeToPNG();
                Destroy(m_CreatedTexture);
                
                // Any existing file is deleted first, and ShareRoutine waits for the new file to
                // exist before sharing.
                if (System.IO.File.Exists(screenShotPath))
                {
                    System.IO.File.Delete(screenShotPath);
                }
                System.IO.File.WriteAllBytes(screenShotPath, m_ScreenShotData);
                m_ScreenShotData = null;

                yield return new WaitForEndOfFrame();
                m_BtnClose.SetActive(true);
                m_BtnShare.SetActive(true);
            }
            // The share coroutine runs on PsdkEventSystem rather than on this popup, and the
            // button is re-enabled 5 frames later without waiting for sharing to finish.
            PsdkSingleton<PsdkEventSystem>.Instance.ExecCoroutine(ShareRoutine(subject, body, appStoreUrl, headLine, screenShotPath));

            yield return CocoWait.WaitForFrame(5);
            m_BtnShare.GetComponent<Image>().raycastTarget = true;
        }

        private IEnumerator ShareRoutine(string shareSubject, string shareBodyText, string appStoreUrl, string shareHeadLine, string ssPath)
        {
            // fullBodyText starts as null, and in C# appending to null yields just the appended
            // text. Headline "A" with body "B" gives "A\nB", a body alone gives "\nB", and if both
            // are empty the text stays null.
            string fullBodyText = null;
            if (!string.IsNullOrEmpty(shareHeadLine))
                fullBodyText += shareHeadLine;
            if (!string.IsNullOrEmpty(shareBodyText)) 
            {
                fullBodyText += "\n";
                fullBodyText += shareBodyText;
            }

            // Polls every 0.05 s until the PNG exists; if the file never appears, the share never
            // opens.
            while (!System.IO.File.Exists(ssPath)) 
            {
                yield return new WaitForSeconds(0.05f);    
            }

            NativeShare.Share(fullBodyText, ssPath, appStoreUrl, shareSubject, "image/png", true, "Select App To Share With:");
        }

        private void SetNumber()
        {
            m_RankSuffix.gameObject.SetActive(false);
            // CharacterCurIndex is used as a rank starting at 1. Ranks 1 to 3 each show their own
            // sprite; any other rank shows the number with a suffix sprite, e.g. 12 shows "12"
            // with "ico_n_th" and 22 shows "22" with "ico_n_nd".
            int rank = VideoData.Instance.CharacterCurIndex;
            if (rank == 1)
            {
                m_Rank.gameObject.SetActive(true);
                m_Rank.SetSprite("ico_top1", true);
                m_RankText.gameObject.SetActive(false);
            }
            else if (rank == 2)
            {
                m_Rank.gameObject.SetActive(true);
                m_Rank.SetSprite("ico_top2", true);
                m_RankText.gameObject.SetActive(false);
            }
            else if (rank == 3)
            {
                m_Rank.gameObject.SetActive(true);
                m_Rank.SetSprite("ico_top3", true);
                m_RankText.gameObject.SetActive(false);
            }
            else
            {
                m_RankSuffix.gameObject.SetActive(true);
                m_RankSuffix.SetSprite("ico_n_" + RankSuffix(rank), false);
                m_Rank.gameObject.SetActive(false);
                m_RankText.gameObject.SetActive(true);
                m_RankText.text = rank.ToString();
            }
        }

        void DownLoad()
        {
            m_BtnShare.GetComponent<Image>().raycastTarget = false;
            StartCoroutine(DoDownLoad());
        }

        private IEnumerator DoDownLoad()
        {
            // The capture is made once and reused on later presses, so a second save writes the
            // same image.
            if (m_CreatedTexture == null)
            {
                m_BtnClose.SetActive(false);
                m_BtnShare.SetActive(false);
                yield return new WaitForEndOfFrame();
                int w = Screen.width;
                int h = Screen.height;
                m_CreatedTexture = new Texture2D(w, h, TextureFormat.RGB24, false);
                m_CreatedTexture.ReadPixels(new Rect(0, 0, w, h), 0, 0);
                m_CreatedTexture.Apply();

                yield return new WaitForEndOfFrame();
                m_BtnClose.SetActive(true);
                m_BtnShare.SetActive(true);
            }
            // The saved path goes out through SavePhotoSingal, and its callback re-enables the
            // button whatever the result.
            string imagePath = CCShot.SaveTexture("Contest_Share_Rank_Image.png", m_CreatedTexture);
            SavePhotoSingal.Dispatch(imagePath, (bool pVal) => m_BtnShare.GetComponent<Image>().raycastTarget = true);
        }

        public static string RankSuffix(int pIndex)
        {
            // 11 to 20 of each hundred always take "th", e.g. 12 and 113 give "th". Otherwise the
            // last digit decides, e.g. 21 gives "st" and 103 gives "rd".
            if (pIndex % 100 > 10 && pIndex % 100 <= 20)
            {
                return "th";
            }

            if (pIndex % 10 == 1)
            {
                return "st";
            }

            if (pIndex % 10 == 2)
            {
                return "nd";
            }

            if (pIndex % 10 == 3)
            {
                return "rd";
            }
            return "th";
        }
    }
}
