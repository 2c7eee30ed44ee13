/*
 * Runs the stage-design step of a contest: it builds the category and item scroll lists, swaps the
 * floor, wall, roof, decoration and music prefabs in the 3D scene when items are picked, and moves
 * the main camera to a pose for each category. m_PartyDict holds the chosen index per category and
 * is serialized again into contestData.m_CurDanceStageData after every change, so later steps read
 * the stage from there. Step changes arrive through stepSignal: entering DesignStage slides the UI
 * in and preselects Music, other steps slide it out, and PlayDance hands the music object to
 * contestData and destroys this view. A successful external song pick arrives through
 * successPlaySignal and replaces the built-in music selection.
 */
using System;
using UnityEngine;
using TabTale;
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;

namespace Game
{
    public class ContestDesignStageControl : GameView
    {
        [SerializeField] CocoScrollControl m_ScrollCategory;
        [SerializeField] CocoScrollControl m_ScrollItem;

        [SerializeField] Transform m_SceneRoot;
        [SerializeField] GameObject m_SceneDecorate;
        [SerializeField] GameObject m_Wall;
        [SerializeField] GameObject m_SceneFloor;
        [SerializeField] GameObject m_SceneRoof;
        [SerializeField] GameObject m_SceneMusic;

        [SerializeField] GameObject m_HomeButton;
        [SerializeField] GameObject m_PauseButton;
        [SerializeField] GameObject m_NextStepButton;
        [SerializeField] GameObject m_DesignStageMainUIPanel;

        ContestCategoryButton m_SelectedCategoryButton;
        ContestItemButton m_SelectedItemButton;

        /// <summary>
        /// Chosen item index per category, 1-based to match the LoadItems loop; all five categories
        /// start at 1 in InitScene, and LoadItems indexes it directly, so a category missing here
        /// would throw.
        /// </summary>
        Dictionary<ContestCategory, int> m_PartyDict;

        /// <summary>
        /// Set by the first item click or the first successful song pick; it lets the next-step
        /// button's pop-in animation play only once and tells ShowUI to restart its pulse.
        /// </summary>
        bool m_HaveShowNextButton;

        /// <summary>
        /// m_MusicButton is the Music category button, selected again on every entry to
        /// DesignStage; m_AppleMusicButton exists only when LoadItems found the music plugin
        /// available.
        /// </summary>
        ContestCategoryButton m_MusicButton;
        ContestItemButton m_AppleMusicButton;

        /// <summary>
        /// True once LoadItems has added the plugin button; it gates the impression event in
        /// PartyStepCommond.
        /// </summary>
        bool m_ApplemusicEnable;

        private Camera m_MainCamera;

        [SerializeField] GameMusicPauseButton musicPauseBtn;

        /// <summary>
        /// Keeps that impression event to at most one log per instance of this view.
        /// </summary>
        private bool m_HaveRecord;

        /// <summary>
        /// Raised after an item selection has changed the scene; it defaults to a no-op so it can
        /// be invoked without a null check.
        /// </summary>
        public Action<ContestItemButton> onItemClick = pT => { };

        [Inject] public ContestStepControlSignal stepSignal { get; set; }
        [Inject] public ContestData contestData { get; set; }
        [Inject] public GameGlobalData globalData { get; set; }
        [Inject] public MusicManager musicManager { get; set; }
        [Inject] public GameRecordStateModel recordStateModel { get; set; }
        [Inject] public MusicSuccessPlaySignal successPlaySignal { get; set; }

        #region override
        /// <summary>
        /// Both signals are subscribed here and dropped in RemoveListeners, so step and song-pick
        /// messages reach only a live view.
        /// </summary>
        protected override void AddListeners()
        {
            stepSignal.AddListener(PartyStepCommond);
            successPlaySignal.AddListener(OnPlayMusicSuccess);
            base.AddListeners();
        }

        protected override void RemoveListeners()
        {
            stepSignal.RemoveListener(PartyStepCommond);
            successPlaySignal.RemoveListener(OnPlayMusicSuccess);
            base.RemoveListeners();
        }

        /// <summary>
        /// InitScene must run before InitCategories, because preselecting Music loads items that
        /// read m_PartyDict for the highlighted index.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            m_MainCamera = Camera.main;
            InitScene();
            InitCategories();

            // Places the panel and the two buttons at the same off-screen X values that HideUI
            // animates to, so the first ShowUI slides them in from there.
            m_DesignStageMainUIPanel.transform.SetLocal_X(400f);
            m_HomeButton.transform.SetLocal_X(-164f);
            m_PauseButton.transform.SetLocal_X(-164f);

            // A music object assigned in the scene starts looping at once and is shared through
            // contestData.
            if (m_SceneMusic != null)
            {
                CocoAudio.PlayTargetSound(m_SceneMusic, true);
                contestData.SceneMusic = m_SceneMusic;
            }
            m_HaveShowNextButton = false;
            m_NextStepButton.SetActive(false);
        }

        /// <summary>
        /// Resets every category to its first item and stores that default stage, so contestData
        /// holds a complete layout before any click.
        /// </summary>
        void InitScene()
        {
            m_PartyDict = new Dictionary<ContestCategory, int>()
            {
                { ContestCategory.Floor, 1 },
                { ContestCategory.Decorate, 1 },
                { ContestCategory.Wall, 1 },
                { ContestCategory.Roof, 1 },
                { ContestCategory.Music, 1 }
            };
            contestData.m_CurDanceStageData = SaveSceneData();
        }
        #endregion

        #region pirvate
        void InitCategories()
        {
            // Display order of the category buttons; Music is listed first and is selected
            // automatically as its button is created.
            List<ContestCategory> categoriesList = new List<ContestCategory>()
            {
                ContestCategory.Music,
                ContestCategory.Decorate,
                ContestCategory.Floor,
                ContestCategory.Wall,
                ContestCategory.Roof
            };


            foreach (ContestCategory category in categoriesList)
            {
                ContestCategoryButton button = ContestCategoryButton.Create(category, m_ScrollCategory.GridGroup.transform);
                button.onCategoryClick = OnCategoryClick;
                button.flurryKey = category.ToString();

                // For Music, OnAutoCategoryClick runs inside the loop; it selects the button and
                // starts UpdateItemList, which yields before loading, so the remaining category
                // buttons are created first.
                if (button.category == ContestCategory.Music)
                {
                    m_MusicButton = button;
                    OnAutoCategoryClick(button);
                }
            }
            m_ScrollCategory.InitSize();
        }

        /// <summary>
        /// Blocks touch and scrolling while the item grid is swapped. Both click handlers assign
        /// m_SelectedCategoryButton before starting this, so for them the slide-out branch runs:
        /// the grid tweens to local Y -768 over 0.3 s, is cleared, and one frame passes before the
        /// new items load; touch returns after one more frame.
        /// </summary>
        IEnumerator UpdateItemList(ContestCategory pCategory)
        {
            CocoMainController.Instance.TouchEnable = false;
            m_ScrollItem.ScrollRect.enabled = false;

            if (m_SelectedCategoryButton != null)
            {
                CCAction.MoveLocalY(m_ScrollItem.GridGroup.gameObject, -768, 0.3f, LeanTweenType.linear);
                yield return new WaitForSeconds(0.3f);
                m_ScrollItem.Clear();
                yield return new WaitForEndOfFrame();
            }

            LoadItems(pCategory);

            yield return new WaitForEndOfFrame();
            m_ScrollItem.ScrollRect.enabled = true;
            CocoMainController.Instance.TouchEnable = true;
        }

        /// <summary>
        /// Fills the grid with pCategory's items, numbered from 1 to pCategory.GetCount(); each
        /// item's name and flurryKey come from GetRVKey for its index.
        /// </summary>
        void LoadItems(ContestCategory pCategory)
        {
            m_ScrollItem.GridGroup.SetInfo(pCategory.GetGridInfo());

            // With the music plugin available, the song-pick button is added ahead of the numbered
            // items and shows as selected when contestData already holds a picked song.
            if (pCategory == ContestCategory.Music && GameMusicControl.Instance.MusicPluginIsAvailable)
            {
                ContestItemButton button = CocoLoad.InstantiateOrCreate<ContestItemButton>("AppleMusicButton", m_ScrollItem.GridGroup.transform);
                button.onItemClick = OnAppleMusicButtonClick;
                m_AppleMusicButton = button;
                m_AppleMusicButton.Selected = contestData.havePickedSong;
                m_ApplemusicEnable = true;
            }


            int count = pCategory.GetCount();
            for (int i = 1; i <= count; i++)
            {
                int index = i;
                ContestItemButton button = ContestItemButton.Create(pCategory, index, m_ScrollItem.GridGroup.transform);
                button.onItemClick = OnItemClick;
                string tmpRVKey = pCategory.GetRVKey(index);
                button.name = tmpRVKey;
                button.flurryKey = tmpRVKey;
                // Lock state depends only on position: index 2 is RV-locked, index 4 is IAP-locked
                // and every other index is unlocked, whatever the category.
                CocoLockType type = CocoLockType.Non;

                if (i == 2)
                {
                    type = CocoLockType.RV;
                }
                else if (i == 4)
                {
                    type = CocoLockType.IAP;
                }



                button.SetLockState(type, tmpRVKey);
                // The stored index is highlighted and becomes m_SelectedItemButton, except for
                // Music while a picked song is active; then no numbered music item is highlighted
                // and the song-pick button carries the selection.
                if (pCategory != ContestCategory.Music || !contestData.havePickedSong)
                {
                    if (index == m_PartyDict[pCategory])
                    {
                        button.Selected = true;
                        m_SelectedItemButton = button;
                    }
                }
            }

            m_ScrollItem.InitSize();
            m_ScrollItem.SetGridEnable(true);
        }

        /// <summary>
        /// The pick itself happens in GameMusicControl; the selection changes here only once
        /// successPlaySignal calls OnPlayMusicSuccess.
        /// </summary>
        void OnAppleMusicButtonClick(ContestItemButton pButton)
        {
            GameMusicControl.Instance.OnClickPickMusicButton();
        }

        /// <summary>
        /// Clicking the category that is already selected does nothing; otherwise the highlight
        /// moves, the camera may move, and the item list is rebuilt.
        /// </summary>
        void OnCategoryClick(ContestCategoryButton pButton)
        {
            if (pButton == m_SelectedCategoryButton)
            {
                return;
            }

            if (m_SelectedCategoryButton != null)
            {
                m_SelectedCategoryButton.Selected = false;
            }
            m_SelectedCategoryButton = pButton;
            m_SelectedCategoryButton.Selected = true;

            OnSelectCategory(pButton);
            StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
        }

        /// <summary>
        /// Same steps as OnCategoryClick, used when code rather than the user selects a category:
        /// when the Music button is created and on each entry to DesignStage.
        /// </summary>
        void OnAutoCategoryClick(ContestCategoryButton pButton)
        {
            if (pButton == m_SelectedCategoryButton)
            {
                return;
            }

            if (m_SelectedCategoryButton != null)
            {
                m_SelectedCategoryButton.Selected = false;
            }
            m_SelectedCategoryButton = pButton;
            m_SelectedCategoryButton.Selected = true;

            OnSelectCategory(pButton);
            StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
        }

        void OnItemClick(ContestItemButton pButton)
        {
            // The first item click pops the next-step button in from zero scale with an elastic
            // 0.3 s tween, then pulses it between 1.0 and 1.1 in a ping-pong loop after a further
            // 0.3 s delay. This runs even when the click repeats the current selection.
            if (!m_HaveShowNextButton)
            {
                m_HaveShowNextButton = true;
                m_NextStepButton.transform.localScale = Vector3.zero;
                m_NextStepButton.SetActive(true);
                LeanTween.scale(m_NextStepButton, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                {
                    LeanTween.scale(m_NextStepButton, Vector3.one * 1.1f, 1f).setLoopPingPong().setDelay(0.3f);
                });
            }

            // Clicking the selected item again changes nothing else.
            if (m_SelectedItemButton == pButton)
            {
                return;
            }

            if (m_SelectedItemButton != null)
            {
                m_SelectedItemButton.Selected = false;
            }
            m_SelectedItemButton = pButton;
            m_SelectedItemButton.Selected = true;

            SetScene(pButton.m_Category, pButton.m_index);
            onItemClick(pButton);

            // Index 2 is the slot LoadItems locks as RV, so each new selection of it, in any
            // category, raises the global counter.
            if (pButton.m_index == 2)
            {
                globalData.m_floorRvUseCount++;
            }

            if (pButton.m_index != 3)
            {
                globalData.m_floorIAPUse = true;
            }
        }

        /// <summary>
        /// The camera moves only while the contest is in DesignStage, so category selections made
        /// at creation leave it where it is.
        /// </summary>
        void OnSelectCategory(ContestCategoryButton pButton)
        {
            if (contestData.CurDanceStep != ContestStep.DesignStage)
            {
                return;
            }
            ChangeCamera(pButton.category);
        }

        /// <summary>
        /// Play and pause both act on whatever music prefab is currently in the scene and do
        /// nothing when there is none.
        /// </summary>
        public void PlayRecordMusic()
        {
            if (m_SceneMusic != null)
            {
                CocoAudio.PlayTargetSound(m_SceneMusic, true);
            }
        }

        public void PauseRecordMusic()
        {
            if (m_SceneMusic != null)
            {
                CocoAudio.PauseOnTarget(m_SceneMusic, true);
            }
        }

        /// <summary>
        /// Tweens the main camera to a fixed pose per category over 0.6 s; Floor has a separate
        /// pose per contest type, and Music keeps the current pose.
        /// </summary>
        void ChangeCamera(ContestCategory pCategory)
        {
            Vector3 lv3_position = Vector3.zero;
            Vector3 lv3_rotation = Vector3.zero;
            bool lBo_change = false;
            switch (pCategory)
            {
                case ContestCategory.Decorate:
                    lv3_position = new Vector3(1.6f, 13f, -21.7f);
                    lv3_rotation = new Vector3(17.72f, -48.13f, 1.424f);
                    lBo_change = true;
                    break;
                case ContestCategory.Floor:
                    if (contestData.CurContestType == ContestType.Default)
                    {
                        lv3_position = new Vector3(20.2f, 12.78f, -23.48f);
                        lv3_rotation = new Vector3(27.6f, -25.94f, 0.18f);
                    }
                    else if (contestData.CurContestType == ContestType.UnevenBars)
                    {
                        lv3_position = new Vector3(17.2f, 6.6f, 5.7f);
                        lv3_rotation = new Vector3(33.18f, -36.94f, 1.45f);
                    }
                    else if (contestData.CurContestType == ContestType.BalanceBeam)
                    {
                        lv3_position = new Vector3(10.04f, 5.28f, -9.04f);
                        lv3_rotation = new Vector3(21.31f, -151.85f, 6.92f);
                    }
                    else if (contestData.CurContestType == ContestType.Vault)
                    {
                        lv3_position = new Vector3(-6.91f, 3.49f, -21.44f);
                        lv3_rotation = new Vector3(21.71f, -31.4f, 0f);
                    }
                    lBo_change = true;
                    break;
                case ContestCategory.Wall:
                    lv3_position = new Vector3(8.5f, 13.6f, 3.5f);
                    lv3_rotation = new Vector3( 11.665f, -37.48f, 1.24f);
                    lBo_change = true;
                    break;
                case ContestCategory.Roof:
                    lv3_position = new Vector3(24.55f, 22.19f, -44.1f);
                    lv3_rotation = new Vector3(-11.65f, -30.33f, -0.914f);
                    lBo_change = true;
                    break;
                case ContestCategory.Music:
                    lBo_change = false;
                    break;
            }

            if (lBo_change)
            {
                // Cancelling first stops a tween still running from an earlier selection, so the
                // two do not fight over the camera transform.
                LeanTween.cancel(m_MainCamera.gameObject);
                LeanTween.moveLocal(m_MainCamera.gameObject, lv3_position, 0.6f).setEase(LeanTweenType.easeOutQuad);
                LeanTween.rotateLocal(m_MainCamera.gameObject, lv3_rotation, 0.6f).setEase(LeanTweenType.easeOutQuad);
            }
        }

        /// <summary>
        /// Applies a selection: the prefab for this index and the current contest type replaces the
        /// category's object, the index is stored, and the stage data is saved again.
        /// </summary>
        void SetScene(ContestCategory pCategory, int pIndex)
        {
            string path = pCategory.GetItemScenePrefabsName(pIndex, contestData.CurContestType);
            switch (pCategory)
            {
                case ContestCategory.Decorate:
                    Replace(ref m_SceneDecorate, path, pCategory);
                    break;
                case ContestCategory.Wall:
                    Replace(ref m_Wall, path, pCategory);
                    break;
                case ContestCategory.Floor:
                    Replace(ref m_SceneFloor, path, pCategory);
                    break;
                case ContestCategory.Roof:
                    Replace(ref m_SceneRoof, path, pCategory);
                    break;
                case ContestCategory.Music:
                    Replace(ref m_SceneMusic, path, pCategory);
                    // A built-in track replaces any externally picked song: it starts looping, the
                    // pause toggle is reset to playing, the picked-song data is cleared, the
                    // song-pick button is deselected and musicManager playback is paused.
                    CocoAudio.PlayTargetSound(m_SceneMusic, true);
                    if (musicPauseBtn.isOn)
                    {
                        musicPauseBtn.isOn = false;
                        musicPauseBtn.UpdateSprite();
                        LeanTween.cancel(musicPauseBtn.gameObject);
                    }
                    contestData.SceneMusic = m_SceneMusic;
                    contestData.havePickedSong = false;
                    contestData.pickedSongInfo = null;
                    if (m_AppleMusicButton != null)
                    {
                        m_AppleMusicButton.Selected = false;
                    }
                    if (musicManager.MusicIsPlaying())
                    {
                        musicManager.MusicPause();
                    }
                    break;
                default:
                    break;
            }

            if (m_PartyDict.ContainsKey(pCategory))
            {
                m_PartyDict[pCategory] = pIndex;
            }
            // Saving after every change keeps contestData.m_CurDanceStageData matching what the
            // scene shows.
            contestData.m_CurDanceStageData = SaveSceneData();

            // Non-music changes block touch for 1 s, the same time Replace keeps the old object
            // alive for its fade-out.
            if (pCategory != ContestCategory.Music)
            {
                CocoMainController.Instance.TouchEnable = false;
                StartCoroutine(CocoWait.WaitForTime(1, () => CocoMainController.Instance.TouchEnable = true));
            }
        }

        /// <summary>
        /// pObj is passed by ref so the caller's field ends up pointing at the new instance. The
        /// old object fades out through its ShowModelFadeView, if it has one, while the new one
        /// fades in.
        /// </summary>
        void Replace(ref GameObject pObj, string pPath, ContestCategory pCategory)
        {
            if (pObj != null)
            {
                ShowModelFadeView lFadeObj = pObj.GetComponentInChildren<ShowModelFadeView>();
                // On the BalanceBeam floor, both the outgoing and the incoming fade run with
                // isForwardDirection set.
                if (lFadeObj != null && pCategory == ContestCategory.Floor && contestData.CurContestType == ContestType.BalanceBeam)
                {
                    lFadeObj.isForwardDirection = true;
                }

                if (lFadeObj != null)
                {
                    lFadeObj.Close();
                }
                // The music object is destroyed at once, taking its sound with it, while other
                // scene objects get 1 s for their fade-out.
                if (pObj == m_SceneMusic)
                {
                    GameObject.Destroy(pObj);
                }
                else
                {
                    GameObject.Destroy(pObj, 1);
                }
            }
            pObj = CocoLoad.Instantiate(pPath, m_SceneRoot);
            pObj.name = pPath;

            ShowModelFadeView lFadeObj2 = pObj.GetComponentInChildren<ShowModelFadeView>();
            if (lFadeObj2 != null)
            {
                if (pCategory == ContestCategory.Floor && contestData.CurContestType == ContestType.BalanceBeam)
                {
                    lFadeObj2.isForwardDirection = true;
                }
                lFadeObj2.Open();
            }
        }

        /// <summary>
        /// Example on entry to DesignStage: ChangeCamera(Floor) sets the floor pose, then
        /// OnAutoCategoryClick(Music) either returns because Music is already selected or calls
        /// ChangeCamera(Music), which leaves the camera still, so the floor pose stands.
        /// </summary>
        void PartyStepCommond(ContestStep pStep)
        {
            bool isDesignStage = pStep == ContestStep.DesignStage;
            if (isDesignStage)
            {
                ShowUI();

                ChangeCamera(ContestCategory.Floor);
                OnAutoCategoryClick(m_MusicButton);
                if (!m_HaveRecord && m_ApplemusicEnable)
                {
                    m_HaveRecord = true;
                    CocoFlurry.LogEvent("UM_Upload_Music_Button_Impression");
                }
                // The record key lets this first-entry event fire only while recordStateModel has
                // no such key.
                if (!recordStateModel.HasKey("FTUE_8b_Design_Stage"))
                {
                    recordStateModel.SetData("FTUE_8b_Design_Stage", 1);
                    CocoFlurry.LogEvent("FirstTimeFlow_8b_Stage_design_enter");
                }
            }
            else
            {
                HideUI();
            }

            // DesignDance needs the apparatus animator from the current floor prefab, so it is
            // stored on contestData.
            if (pStep == ContestStep.DesignDance)
            {
                contestData.PropAnimator = GetPropAnimator();
            }

            // contestData gets the current music object, then the whole view is destroyed.
            if (pStep == ContestStep.PlayDance)
            {
                contestData.SceneMusic = m_SceneMusic;
                GameObject.Destroy(gameObject);
            }
        }

        /// <summary>
        /// Slides the home and pause buttons and the panel back in over 0.3 s; the next-step button
        /// is activated when the panel arrives.
        /// </summary>
        void ShowUI()
        {
            LeanTween.moveLocalX(m_HomeButton, 65f, 0.3f);
            LeanTween.moveLocalX(m_PauseButton, 65f, 0.3f);
            LeanTween.moveLocalX(m_DesignStageMainUIPanel, 16f, 0.3f).setOnComplete(()=> 
            {
                m_NextStepButton.SetActive(true);
            });
            // If the button was already revealed, its pulse restarts from scale 1 with no delay,
            // replacing any tween left on it.
            if (m_HaveShowNextButton)
            {
                LeanTween.cancel(m_NextStepButton);
                m_NextStepButton.transform.localScale = Vector3.one;
                LeanTween.scale(m_NextStepButton, Vector3.one * 1.1f, 1f).setLoopPingPong();
            }
        }

        /// <summary>
        /// Reverses ShowUI to the off-screen X values set in Start; the next-step button hides at
        /// once rather than sliding.
        /// </summary>
        void HideUI()
        {
            m_NextStepButton.SetActive(false);
            LeanTween.moveLocalX(m_DesignStageMainUIPanel, 400f, 0.3f);
            LeanTween.moveLocalX(m_HomeButton, -164f, 0.3f);
            LeanTween.moveLocalX(m_PauseButton, -164f, 0.3f);
        }

        /// <summary>
        /// Builds one prefab name per category from m_PartyDict in the dictionary's enumeration
        /// order, for example five names for the five categories, each resolved for the current
        /// contest type.
        /// </summary>
        string[] SaveSceneData()
        {
            string[] strings = new string[m_PartyDict.Count];
            int count = 0;
            foreach (ContestCategory type in m_PartyDict.Keys)
            {
                strings[count] = type.GetItemScenePrefabsName(m_PartyDict[type], contestData.CurContestType);
                count++;
            }
            return strings;
        }

        /// <summary>
        /// Handles a successful external song pick: it reveals the next-step button like the first
        /// item click, stops the built-in scene music, moves the music selection to the song-pick
        /// button and resets the pause toggle.
        /// </summary>
        void OnPlayMusicSuccess()
        {
            if (!m_HaveShowNextButton)
            {
                m_HaveShowNextButton = true;
                m_NextStepButton.transform.localScale = Vector3.zero;
                m_NextStepButton.SetActive(true);
                LeanTween.scale(m_NextStepButton, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                {
                    LeanTween.scale(m_NextStepButton, Vector3.one * 1.1f, 1f).setLoopPingPong().setDelay(0.3f);
                });
            }
            CocoAudio.StopTargetSound(m_SceneMusic);
            // Only a Music item is deselected, so a selection in another category stays.
            if (m_SelectedItemButton != null && m_SelectedItemButton.m_Category == ContestCategory.Music)
            {
                m_SelectedItemButton.Selected = false;
                m_SelectedItemButton = null;
            }
            if (m_AppleMusicButton != null)
            {
                m_AppleMusicButton.Selected = true;
            }

            if (musicPauseBtn.isOn)
            {
                musicPauseBtn.isOn = false;
                musicPauseBtn.UpdateSprite();
                LeanTween.cancel(musicPauseBtn.gameObject);
            }
        }

        /// <summary>
        /// Maps the contest type to the child path of the apparatus under the floor prefab and to
        /// the animator controller loaded from Resources; the Default type has no prop and gets
        /// null.
        /// </summary>
        Animator GetPropAnimator()
        {
            string objectPath = string.Empty;
            string aniController = string.Empty;

            if (contestData.CurContestType == ContestType.UnevenBars)
            {
                objectPath = "unevenbar";
                aniController = "uneven_bars_prop_animator";
            }
            else if (contestData.CurContestType == ContestType.BalanceBeam)
            {
                objectPath = "BalanceParent/balance";
                aniController = "balance_beam_prop_animator";
            }
            else if (contestData.CurContestType == ContestType.Vault)
            {
                objectPath = "vaulting";
                aniController = "Contest_vault_prop_animator";
            }
            else
            {
                return null;
            }

            Transform obj = m_SceneFloor.transform.Find(objectPath);
            // An existing Animator on the child is reused, and the controller is set either way.
            Animator tmpAnimator = obj.gameObject.GetOrAddComponent<Animator>();
            tmpAnimator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(aniController);
            return tmpAnimator;
        }
        #endregion

        /// <summary>
        /// Drops every reference before the base cleanup.
        /// </summary>
        protected override void OnDestroy()
        {
            m_ScrollCategory = null;
            m_ScrollItem = null;

            m_SceneRoot = null;
            m_SceneDecorate = null;
            m_Wall = null;
            m_SceneFloor = null;
            m_SceneRoof = null;
            m_SceneMusic = null;

            m_SelectedCategoryButton = null;
            m_SelectedItemButton = null;

            m_PartyDict = null;

            m_HomeButton = null;
            m_PauseButton = null;
            m_NextStepButton = null;
            m_DesignStageMainUIPanel = null;

            m_MusicButton = null;
            m_AppleMusicButton = null;

            m_MainCamera = null;
            base.OnDestroy();
        }
    }
}
