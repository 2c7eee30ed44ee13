/*
 * Plays back a saved contest routine from GameVideoData, either full screen with pause and back
 * controls or into a render texture for a popup. ShowVideo stores the data and runs Init. Init
 * swaps in the record camera, builds a temporary role from the saved dress, shape and makeup, and
 * loads the saved stage and music. It then adds a core logic component chosen by contest type and
 * starts the dance coroutines, while timed effects spawn frame by frame. CleanVideo undoes every
 * step, and it must run before another video can start, because m_IsVideoing blocks re-entry.
 */
using UnityEngine;
using System.Collections;
using TabTale;
using ZenmeNia;
using LitJson;
using System;
using System.Collections.Generic;

namespace Game
{
    public class GameRecordManage : GameView, IBackButtonListener
    {       
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }
        [Inject]
        public CocoRoleControl roleControl { get; set; }
        [Inject]
        public ContestData contestData { get; set; }
        [Inject]
        public ShapingRoleData shapingData { get; set; }
        [Inject]
        public MusicManager musicManager { get; set; }
        [Inject]
        public NetworkCheck Network { get; set; }

        /// <summary>
        /// Both events are raised only on the popup path: RecordVideoPlay when StartTime begins and
        /// RecordVideoFinish after its 15-second limit. Each starts with an empty handler, so
        /// raising it needs no subscriber.
        /// </summary>
        public event Action RecordVideoFinish = () => { };
        public event Action RecordVideoPlay = () => { };

        [SerializeField]
        GamePauseButtonView m_PauseBtn;
        [SerializeField]
        GameObject m_UIObj;
        [SerializeField]
        Transform m_CameraAnimRoot;
        [SerializeField]
        Camera m_RecordCamera;
        [SerializeField]
        Transform m_VideoRoot;
        [SerializeField]
        Transform m_StageRoot;
        [SerializeField]
        Transform m_EffectRoot;
        [SerializeField]
        GameObject m_Flag;
        [SerializeField]
        GameObject m_FlagsPanel;
        [SerializeField]
        GameObject m_StageParent;

        #region 属性

        RenderTexture m_RenderTexture;
        /// <summary>
        /// Created lazily on first read at 768x453 with a 24-bit depth buffer and 2x antialiasing.
        /// The popup path points the record camera at it, and CleanVideo destroys it and nulls the
        /// field so the next read builds a fresh one.
        /// </summary>
        public RenderTexture RenderTexture
        {
            get
            {
                if (m_RenderTexture == null)
                {
                    m_RenderTexture = new RenderTexture(768, 453, 24, RenderTextureFormat.ARGB32) { antiAliasing = 2 };
                }
                return m_RenderTexture;
            }
            private set { m_RenderTexture = value; }
        }

        CocoRoleEntity m_RecordRole;
        bool m_IsPause;
        List<GameSkillsData> m_CurPlayerSkills;
        bool m_IsPopup;
        /// <summary>
        /// Set by ShowVideo and cleared only in CleanVideo; while it is true, further ShowVideo
        /// calls are ignored.
        /// </summary>
        public bool  m_IsVideoing;
        GameVideoData m_RecordVideoData;
        GameObject m_MusicObject;
        /// <summary>
        /// Maps an effect slot key to its live instance so OnShowEffect can skip or replace
        /// duplicates. It is rebuilt for each effect run and nulled by ClearEffect.
        /// </summary>
        Dictionary<string, GameObject> m_ShowEffectDic;
        string m_ClipName;
        public string ClipName { get { return m_ClipName; } private set { m_ClipName = value; } }
        Camera m_RecordLastCamera;
        FootSoundControl m_SoundControl;
        ICoreLogic m_CoreLogic;
        bool m_IsInContest;
        /// <summary>
        /// Holds the serialized stage parent while a contest replay borrows
        /// contestData.StageParent; ClearScene puts it back.
        /// </summary>
        GameObject m_OriginStageParent;
        /// <summary>
        /// Records at pause time whether the picked song was playing, so unpausing resumes that
        /// same source rather than the stage music object.
        /// </summary>
        bool m_CurPlayMusicSong;
        Coroutine m_CurShowEffectCoroutine;
        Coroutine m_ShowDanceCoroutine;
        /// <summary>
        /// Handle of the popup core logic routine, kept so StartTime can stop it when the time
        /// limit runs out.
        /// </summary>
        Coroutine m_PopupTimeCoroutine;
        ContestProjectorShadow m_ContestShadow;

        #endregion

        protected override void Start()
        {
            base.Start();
            // Kept hidden until ShowVideo turns it on.
            m_VideoRoot.gameObject.SetActive(false);
        }


        #region 开始录制

        public void ShowVideo(string pVideoData, string pName, bool pIsPop = false)
        {
            // A null or empty string is ignored; otherwise the JSON is parsed with LitJson into
            // GameVideoData and passed to the other overload.
            if (pVideoData.IsNullOrEmpty()) { return; }
            m_RecordVideoData = JsonMapper.ToObject<GameVideoData>(pVideoData);

            ShowVideo(m_RecordVideoData, pName, pIsPop);
        }

        public void ShowVideo(GameVideoData pVideoData, string pName, bool pIsPop = false)
        {
            // Ignored while a video is already running, so a second Init never overwrites the
            // saved main camera or stage parent.
            if (pVideoData == null || m_IsVideoing) { return; }
            m_IsInContest = gameGlobalData.CurSceneID == CocoSceneID.Contest;

            m_ClipName = pName;
            m_IsVideoing = true;
            m_IsPopup = pIsPop;
            m_VideoRoot.gameObject.SetActive(true);
            transform.localScale = Vector3.one;
            m_RecordVideoData = pVideoData;

            Init();

            // The vote popup opens after Init, by which point PlayDance has already pointed the
            // record camera at the render texture.
            if (m_IsPopup)
            {
                CocoMainController.ShowPopup("Popup/Panel_VotePop", IModalMaskType.NonMasked, CocoAudioID.None);
            }
        }
        #endregion

        #region 视频初始化

        /// <summary>
        /// Order matters. InitPlayer must precede InitUI because the core logic receives
        /// m_RecordRole. InitScene must also precede InitUI, since in a contest it swaps
        /// m_StageParent, which is passed to the core logic as well. PlayDance comes last because
        /// PlayBgMusic uses the music object that InitScene finds.
        /// </summary>
        private void Init()
        {
            CocoAudio.PauseBgMusic(true);

            //相机
            InitCamera();
            //人
            InitPlayer();
            //场景
            InitScene();
            //UI界面
            InitUI();
            //播放舞蹈
            PlayDance();
            // The flags panel appears only outside a contest. There the video root is also shifted
            // to local X -500, and both the flag wall and the single flag get textures.
            if (m_IsInContest)
            {
                m_FlagsPanel.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                m_FlagsPanel.transform.parent.gameObject.SetActive(true);
            }
            m_VideoRoot.transform.SetLocal_X(m_IsInContest ? 0 : -500);
            if (!m_IsInContest)
            {
                InitFlags();
                InitFlag();
            }
        }

        #endregion

        #region 相机

        void InitCamera()
        {
            // Saves the current main camera so ClearCamera can restore it; until then the record
            // camera is the one GameCameraAniControl drives.
            m_RecordLastCamera = GameCameraAniControl.mainCamera;
            GameCameraAniControl.mainCamera = m_RecordCamera;
        }

        void ClearCamera()
        {
            GameCameraAniControl.mainCamera = m_RecordLastCamera;
        }

        /// <summary>
        /// Loads the saved country flag path from Resources and sets it as the main texture of
        /// m_Flag's per-renderer material instance.
        /// </summary>
        private void InitFlag()
        {
            Material flagMat = m_Flag.GetComponent<Renderer>().material;

            string flagPath = m_RecordVideoData.countryFlagImage;

            var resTex = Resources.Load(flagPath) as Texture2D;

            flagMat.SetTexture("_MainTex", resTex);
        }
        #endregion

        #region UI界面

        void InitUI()
        {
            // Every video starts unpaused.
            m_IsPause = false;
            m_PauseBtn.changeStatus(m_IsPause);

            // The contest type decides which core logic component is added to this object;
            // ClearPlayer later calls its DestroySelf.
            switch (m_RecordVideoData.ContestType)
            {
                case ContestType.Floor:
                    m_CoreLogic = gameObject.AddComponent<CoreLogicFloor>();
                    break;
                case ContestType.UnevenBars:
                    m_CoreLogic = gameObject.AddComponent<CoreLogicUnevenBars>();
                    break;
                case ContestType.BalanceBeam:
                    m_CoreLogic = gameObject.AddComponent<CoreLogicBalanceBeam>();
                    break;
                case ContestType.Vault:
                    m_CoreLogic = gameObject.AddComponent<CoreLogicVault>();
                    break;
            }
            CoreParamEntity pCoreParam = new CoreParamEntity()
            {
                CurRole = m_RecordRole,
                ContestData = contestData,
                CameraAnimRoot = m_CameraAnimRoot,
                StageParent = m_StageParent,
            };
            // Lanch runs before PlaceStage, with the role and stage parent already set by
            // InitPlayer and InitScene.
            m_CoreLogic.Lanch(pCoreParam);

            m_CoreLogic.PlaceStage();
        }
        #endregion

        #region 舞蹈动画

        public void PlayDance()
        {
            // The record camera is enabled here and disabled again by StartTime or CleanVideo.
            m_RecordCamera.gameObject.SetActive(true);

            // Only the full-screen path listens for the back button; CleanVideo unsubscribes under
            // the same m_IsPopup test.
            if (m_IsPopup)
            {
                InitDancePopup();
            }
            else
            {
                SubscribeToBackButtonEvent();
                InitDance();
            }
        }
        #endregion

        #region 人物
        //初始化表演者
        void InitPlayer()
        {
            // The role ID is fixed. The recorded character data then supplies dress, shape,
            // country flag and makeup.
            var charactorID = gameGlobalData.GetRoleConfigID(GameRoleID.Ava); //暂定只有一个角色
            m_RecordRole = roleControl.CreateTempRole(charactorID, "RecordCharacter", m_VideoRoot);
            m_RecordRole.Animation.SetAutoSwithEnable(false);

            List<string> DressData = m_RecordVideoData.m_CurCharacterData.m_CurPlayerDressData;
            foreach (var item in DressData)
            {
                m_RecordRole.Dress.AddDressItem(item);
            }
            shapingData.SetRoleData(m_RecordRole, m_RecordVideoData.m_CurCharacterData.m_CurRoleData);
            shapingData.SetCountryFlag(m_RecordRole, m_RecordVideoData.countryFlagImage);

            #region 隐藏上衣
            // Every item in the "top" category is deactivated after dressing, so the saved top is
            // not shown in the replay.
            var tempTopItems = m_RecordRole.Dress.GetDressItemsByCategory("top");
            if (tempTopItems != null)
            {
                foreach (var curTopItem in tempTopItems)
                {
                    curTopItem.IsActive = false;
                }
            }
            #endregion
            m_RecordRole.transform.SetSelfAndChildLayer(4);
            m_RecordRole.Shadow.gameObject.SetActive(false);
            //添加mini影子
            if (gameGlobalData.CurSceneID != CocoSceneID.Contest)
            {
                // Outside a contest, a projector shadow is added under the role, following the
                // same target as the hidden built-in shadow.
                m_ContestShadow = CocoLoad.InstantiateOrCreate<ContestProjectorShadow>("ContestShadowProjector", m_RecordRole.transform);
                m_ContestShadow.FollowTarget = m_RecordRole.Shadow.FollowTarget;
            }

            List<string> tempTextureList = m_RecordVideoData.m_CurCharacterData.m_CurPlayerMakeupTextureData;

            // Baked makeup textures are used whenever the list has entries; otherwise the saved
            // makeup parameters are applied through shapingData.
            if (tempTextureList != null && tempTextureList.Count > 0)
            {
                MakeupRoleControl.DealRoleMakeup(m_RecordRole, tempTextureList);
            }
            else
            {
                shapingData.SetAllMakeupData(m_RecordRole, m_RecordVideoData.m_CurCharacterData.m_CurPlayerMakeupData);
            }

            // Floor routines get a foot sound controller that follows the role; CleanVideo
            // destroys it.
            if (m_RecordVideoData.ContestType == ContestType.Floor)
            {
                m_SoundControl = CocoLoad.Instantiate("DanceEffect/jumpSoundControl", transform).
                    GetComponent<FootSoundControl>();
                m_SoundControl.Follower = m_RecordRole.transform;
            }
        }
        #endregion

        void ClearPlayer()
        {
            // Each piece is null-checked, so ClearPlayer can also run after a partial setup.
            if (m_ContestShadow != null)
            {
                Destroy(m_ContestShadow.gameObject);
                m_ContestShadow = null;
            }
            if (m_CoreLogic != null)
            {
                m_CoreLogic.DestroySelf();
            }
            if (m_RecordRole != null)
            {
                m_RecordRole.Animation.animator.runtimeAnimatorController = null;
                Destroy(m_RecordRole.gameObject);
                m_RecordRole = null;
            }            
        }

        #region 舞蹈场景
        void InitScene()
        {
            if (gameGlobalData.CurSceneID == CocoSceneID.Contest)
            {
                // In a contest, only stage entries whose path contains "audio_00" are
                // instantiated. The last of them with an AudioSource in its children becomes the
                // music object.
                string[] danceScenes = m_RecordVideoData.m_CurSceneData.m_CurDanceStageData;
                foreach (var item in danceScenes)
                {
                    if (item.Contains("audio_00"))
                    {
                        var musicGo = CocoLoad.Instantiate(item, m_StageRoot);
                        var audioSource = musicGo.GetComponentInChildren<AudioSource>();
                        if (audioSource != null)
                        {
                            m_MusicObject = musicGo;
                        }
                    }
                }
                // The stage parent is swapped for the contest's own; ClearScene restores it.
                m_OriginStageParent = m_StageParent;
                m_StageParent = contestData.StageParent;
            }
            else
            {
                // Outside a contest, the saved video parameters are copied to contestData, and
                // then every saved stage entry is instantiated under m_StageRoot.
                contestData.videoParamsDict = m_RecordVideoData.videoParamsDict;
                string ParentName = string.Empty;
                string AnimatorName = string.Empty;
                // The prop path and animator controller are chosen by contest type; Floor leaves
                // both empty.
                if (m_RecordVideoData.ContestType == ContestType.UnevenBars)
                {
                    ParentName = "unevenbar";
                    AnimatorName = "uneven_bars_prop_animator";
                }
                else if (m_RecordVideoData.ContestType == ContestType.BalanceBeam)
                {
                    ParentName = "BalanceParent/balance";
                    AnimatorName = "balance_beam_prop_animator";
                }
                else if (m_RecordVideoData.ContestType == ContestType.Vault)
                {
                    ParentName = "vaulting";
                    AnimatorName = "Contest_vault_prop_animator";
                }
                bool gotPropAnimator = false;
                var danceScenes = m_RecordVideoData.m_CurSceneData.m_CurDanceStageData;
                foreach (var item in danceScenes)
                {
                    GameObject tempGameObject = CocoLoad.Instantiate(item, m_StageRoot);
                    #region 获得动画组件
                    // Only the first instance that contains the prop path gets an Animator
                    // (reusing one if present) with the loaded controller, which is then published
                    // as contestData.PropAnimator. For example, with stages [A, B] that both
                    // contain "vaulting", only A's prop is animated.
                    if (!gotPropAnimator)
                    {
                        Transform propTrans = tempGameObject.transform.Find(ParentName);
                        if (propTrans != null)
                        {
                            gotPropAnimator = true;
                            var prop = CocoLoad.GetOrAddComponent<Animator>(propTrans.gameObject);
                            prop.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(AnimatorName);
                            contestData.PropAnimator = prop;
                        }
                    }

                    #endregion
                    // Any instance with an AudioSource in its children becomes the music object,
                    // so a later one overrides an earlier one.
                    var audioSource = tempGameObject.GetComponentInChildren<AudioSource>();
                    if (audioSource != null)
                    {
                        m_MusicObject = tempGameObject;
                    }
                }

            }

        }

        #endregion

        /// <summary>
        /// Reverses InitScene: restores the stage parent, clears the prop animator and destroys all
        /// stage instances.
        /// </summary>
        void ClearScene()
        {
            if (m_OriginStageParent != null)
            {
                m_StageParent = m_OriginStageParent;
                m_OriginStageParent = null;
            }
            contestData.PropAnimator = null;
            m_StageRoot.transform.RemoveAllChildren();
            m_MusicObject = null;
        }

        /// <summary>
        /// Tears down everything Init built. It is called by the VideoReturn button, by the back
        /// button and at the end of ShowAllDance.
        /// </summary>
        public void CleanVideo()
        {
            if (!m_IsPopup)
            {
                UnSubscribeFromBackButtonEvent();
            }
            ClearCamera();
            ClearPlayer();
            ClearScene();
            ClearEffect();
            // Ends the dance, timer and any other coroutines on this view; when reached from
            // ShowAllDance, that routine is already at its last step.
            StopAllCoroutines();
            // The camera goes back to depth -1 and screen output before it is disabled.
            m_RecordCamera.depth = -1;
            m_RecordCamera.targetTexture = null;
            m_RecordCamera.gameObject.SetActive(false);
            
            if (RenderTexture != null)
            {
                Destroy(RenderTexture);
                RenderTexture = null;
            }

            m_IsVideoing = false;

            GameCameraAniControl.ClearCameraAnim();
            m_VideoRoot.gameObject.SetActive(false);

            m_RecordVideoData = null;

            m_ClipName = string.Empty;

            // Audio paused by Init or by the pause button is resumed, and any remaining sounds are
            // stopped.
            CocoAudio.PauseSound(false);
            CocoAudio.PauseBgMusic(false);
            CocoAudio.StopSound();

            // Pause state and button are reset so the next video starts unpaused.
            m_IsPause = false;
            m_PauseBtn.changeStatus(m_IsPause);
            if (m_SoundControl != null)
            {
                DestroyObject(m_SoundControl.gameObject);
                m_SoundControl = null;
            }
            if (musicManager.MusicIsPlaying())
            {
                musicManager.MusicPause();
            }

            CocoMainController.CleanResources();
        }

        [Inject]
        public CocoUIButtonClickSignal uiButtonClickSignal { get; set; }


        #region 界面交互
        
        protected override void AddListeners()
        {
            base.AddListeners();
            uiButtonClickSignal.AddListener(OnUIButtonClick);
        }

        protected override void RemoveListeners()
        {
            uiButtonClickSignal.RemoveListener(OnUIButtonClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// Every UI button click signal reaches this method; only the VideoReturn and RecordPause
        /// keys are handled.
        /// </summary>
        void OnUIButtonClick(CocoUINormalButton pButton)
        {
            switch (pButton.ButtonKey)
            {
                case "VideoReturn":
                    // Time scale is restored first, because a paused video leaves it at 0.
                    UnityEngine.Time.timeScale = 1;
                    CleanVideo();
                    break;
                case "RecordPause":
                    // Toggles pause by setting the time scale to 0 or 1 and pausing or resuming
                    // the music source and the sounds under the video root. For example, pausing
                    // while a picked song plays sets m_CurPlayMusicSong true, so unpausing calls
                    // MusicPlay instead of unpausing the stage music object.
                    m_IsPause = !m_IsPause;
                    m_PauseBtn.changeStatus(m_IsPause);
                    if (m_IsPause)
                    {
                        UnityEngine.Time.timeScale = 0;
                        m_CurPlayMusicSong = musicManager.MusicIsPlaying();
                        if (m_CurPlayMusicSong)
                        {
                            musicManager.MusicPause();
                        }
                        else
                        {
                            CocoAudio.PauseOnTarget(m_MusicObject, true);
                        }

                        CocoAudio.PauseOnTarget(m_VideoRoot.gameObject, true);
                        CocoAudio.PauseSound(true);

                    }
                    else
                    {
                        UnityEngine.Time.timeScale = 1;

                        if (m_CurPlayMusicSong)
                        {
                            musicManager.MusicPlay();
                        }
                        else
                        {
                            CocoAudio.PauseOnTarget(m_MusicObject, false);
                        }

                        CocoAudio.PauseOnTarget(m_VideoRoot.gameObject, false);

                        CocoAudio.PauseSound(false);
                    }

                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 舞蹈部分
        /// <summary>
        /// 弹窗现实舞蹈
        /// </summary>
        void InitDancePopup()
        {
            // Popup playback draws into RenderTexture with the UI hidden. The core logic runs in a
            // coroutine stored in m_PopupTimeCoroutine, which StartTime cuts off after 15 seconds.
            PlayBgMusic();
            m_UIObj.SetActive(false);
            m_RecordCamera.depth = -1;
            m_RecordCamera.targetTexture = RenderTexture;
            m_RecordRole.Animation.animator.StopPlayback();
            
            List<GameSkillsData> playData = m_RecordVideoData.m_CurSceneData.m_CurPlayerSkillData;

            // Stops a previous popup routine that is still running before a new one starts.
            if (m_PopupTimeCoroutine != null)
            {
                StopCoroutine(m_PopupTimeCoroutine);
            }

            m_PopupTimeCoroutine = StartCoroutine(m_CoreLogic.PlayCoreLogic(playData));
            StartCoroutine(StartTime());
            ShowEffect();
        }

        /// <summary>
        /// Raises RecordVideoPlay, then polls every 0.01 s until 15 seconds of Time.time have
        /// passed. After that it stops the core and dance coroutines, disables the camera, raises
        /// RecordVideoFinish and silences effects and music. It leaves the role, stage and camera
        /// swap in place for CleanVideo to remove.
        /// </summary>
        IEnumerator StartTime()
        {
            float startTime = Time.time;
            if (RecordVideoPlay != null)
            {
                RecordVideoPlay();
            }
            while (startTime + 15 > Time.time)
            {
                yield return new WaitForSeconds(0.01f); 
            }
            if (m_PopupTimeCoroutine != null)
            {
                StopCoroutine(m_PopupTimeCoroutine);
                m_PopupTimeCoroutine = null;
            }
            if (m_ShowDanceCoroutine != null)
            {
                StopCoroutine(m_ShowDanceCoroutine);
                m_ShowDanceCoroutine = null;
            }
            // StartPlayback switches the animator to playback mode, pairing with the StopPlayback
            // call in InitDancePopup.
            m_RecordRole.Animation.animator.StartPlayback();
            m_RecordCamera.gameObject.SetActive(false);
            GameCameraAniControl.ClearCameraAnim();
            if (RecordVideoFinish != null)
            {
                RecordVideoFinish();
            }
            ClearEffect();
            if (m_MusicObject != null)
            {
                CocoAudio.PauseOnTarget(m_MusicObject, true);
            }

            CocoAudio.StopSound();
            m_CoreLogic.StopCoreSound();

            if (musicManager.MusicIsPlaying())
            {
                musicManager.MusicPause();
            }

        }
        /// <summary>
        /// 初始化舞蹈
        /// </summary>
        void InitDance()
        {
            // Full-screen playback: the UI is shown, and with depth 99 and no target texture the
            // record camera draws straight to the screen.
            m_UIObj.SetActive(true);
            m_RecordCamera.depth = 99;
            m_RecordCamera.targetTexture = null;
            // Any earlier ShowAllDance run is stopped, so only one plays.
            if (m_ShowDanceCoroutine != null)
            {
                StopCoroutine(m_ShowDanceCoroutine);
                m_ShowDanceCoroutine = null;
            }
            m_ShowDanceCoroutine = StartCoroutine(ShowAllDance());
        }

        /// <summary>
        /// 开始表演全部舞步动作.
        /// </summary>
        IEnumerator ShowAllDance()
        {
            PlayBgMusic();

            List<GameSkillsData> playData = m_RecordVideoData.m_CurSceneData.m_CurPlayerSkillData;

            ShowEffect();

            // For balance beam, the role is moved +500 on local X for two end-of-frame waits and
            // moved back before the routine starts.
            if (m_RecordVideoData.ContestType == ContestType.BalanceBeam)
            {
                m_RecordRole.transform.AddLocal_X(500);
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
                m_RecordRole.transform.AddLocal_X(-500);
            }
            // Waits for the whole routine and then cleans up, so a full-screen video ends on its
            // own.
            yield return StartCoroutine(m_CoreLogic.PlayCoreLogic(playData));

            CleanVideo();
        }

        void PlayBgMusic()
        {
            // A picked song plays looped through musicManager if the device is online or the song
            // is not from Apple Music, and only when CocoAudio.IsOn. An offline Apple Music song,
            // or no picked song, falls back to the stage music object if one was found. For
            // example, an Apple Music pick with no connection plays the stage music.
            if (m_RecordVideoData.m_CurSceneData.m_havePickedSong)
            {
                if (Network.HasInternetConnection() || !m_RecordVideoData.m_CurSceneData.m_PickedSongInfo.IsSongFromAppleMusic)
                {
                    if (CocoAudio.IsOn)
                    {
                        musicManager.MusicPlayBySongInfo(m_RecordVideoData.m_CurSceneData.m_PickedSongInfo);
                        musicManager.MusicSetLoop(true);
                    }
                }
                else
                {
                    if (m_MusicObject != null)
                    {
                        CocoAudio.PlayTargetSound(m_MusicObject, true);
                    }
                }
            }
            else
            {
                if (m_MusicObject != null)
                {
                    CocoAudio.PlayTargetSound(m_MusicObject, true);
                }
            }
        }

        #region 显示舞蹈特效
        void ShowEffect()
        {
            // Only one effect run can exist at a time; ClearEffect resets the handle so the next
            // video can start one.
            if (m_CurShowEffectCoroutine != null) { return; }
            m_CurShowEffectCoroutine = StartCoroutine(effectCoroutine());
        }

        IEnumerator effectCoroutine()
        {
            // Counts frames, not seconds: it rises by one after each end-of-frame wait, and each
            // entry's m_Time is compared against it.
            int time = 0;

            m_ShowEffectDic = new Dictionary<string, GameObject>();

            List<GameSceneEffectData> data = m_RecordVideoData.m_CurSceneData.m_CurPlayerEffectData;
            List<GameSceneEffectData> tempData = new List<GameSceneEffectData>();

            if (data != null && data.Count > 0)
            {
                tempData.AddRange(data);
            }

            // Only the head entry is checked, so at most one effect fires per frame, and an entry
            // with a lower time than the one before it fires right after that one. For example,
            // times [0, 0, 5] fire on frames 0, 1 and 5.
            while (tempData.Count > 0)
            {
                GameSceneEffectData effect = tempData[0];
                if (effect.m_Time <= time)
                {
                    OnShowEffect(effect.m_EffectCategory, effect.m_Index);
                    tempData.RemoveAt(0);
                }
                yield return new WaitForEndOfFrame();
                time++;
            }
        }

        void OnShowEffect(ContestCategory pCategory, int pIndex)
        {
            // Ordinary categories use the key "effect_{category}_{index}", and a live instance
            // with that key blocks a duplicate; for example, category 3 with index 2 gives
            // "effect_3_2". BodyEffect uses the single "handEffect" slot and SceneLight the single
            // "footEffect" slot, where the old instance is destroyed and replaced.
            string tempName = string.Empty;

            if (pCategory != ContestCategory.SceneLight &&
                pCategory != ContestCategory.BodyEffect)
            {
                tempName = string.Format("effect_{0}_{1}", (int)pCategory, pIndex);

                if (m_ShowEffectDic.ContainsKey(tempName) && m_ShowEffectDic[tempName] != null)
                {
                    return;
                }
            }
            else
            {
                tempName = (pCategory == ContestCategory.BodyEffect) ? "handEffect" : "footEffect";

                if (m_ShowEffectDic.ContainsKey(tempName) && m_ShowEffectDic[tempName] != null)
                {
                    Destroy(m_ShowEffectDic[tempName]);
                }
            }

            string tempPath = PartyCategoryExtensions.GetItemScenePrefabsName(pCategory, pIndex, m_RecordVideoData.ContestType);

            var temp = CocoLoad.InstantiateOrCreate(tempPath, m_EffectRoot);

            // Nothing is recorded when no instance could be created.
            if (temp == null) return;

            if (!m_ShowEffectDic.ContainsKey(tempName))
            {
                m_ShowEffectDic.Add(tempName, temp);
            }
            else
            {
                m_ShowEffectDic[tempName] = temp;
            }

            // Particle systems in the instance and its children are started explicitly.
            var tempParticles = temp.GetComponentsInChildren<ParticleSystem>();
            if (tempParticles != null)
            {
                foreach (var item in tempParticles)
                {
                    item.Play();
                }
            }

            var tempAduio = temp.GetComponent<AudioSource>();

            if (tempAduio != null)
            {
                // Effect audio gets a random volume between 0.5 and 1 before it plays.
                tempAduio.volume = UnityEngine.Random.Range(0.5f, 1f);
                CocoAudio.PlayTargetSound(temp);
            }

            ContestEffect effectComponent = temp.GetComponent<ContestEffect>();

            // Effects flagged to follow the character track the replay role.
            if(effectComponent != null && effectComponent.flowCharacter)
            {
                effectComponent.Follower = m_RecordRole.transform;
            }
        }

        /// <summary>
        /// Stops the effect run and destroys every effect instance. Because the dictionary is
        /// nulled, OnShowEffect must not run again until effectCoroutine rebuilds it.
        /// </summary>
        void ClearEffect()
        {
            if (m_CurShowEffectCoroutine != null)
            {
                StopCoroutine(m_CurShowEffectCoroutine);
                m_CurShowEffectCoroutine = null;
            }

            m_EffectRoot.transform.RemoveAllChildren();

            m_ShowEffectDic = null;
        }
        #endregion
        #endregion

        #region 返回处理

        [Inject]
        public BackButtonService backButtonService { get; set; }

        public void SubscribeToBackButtonEvent()
        {
            // Only PlayDance's full-screen path registers this view.
            backButtonService.AddListener(this);
        }

        public void UnSubscribeFromBackButtonEvent()
        {
            backButtonService.RemoveListener(this);
        }

        public bool HandleBackButtonPress()
        {
            return OnBackButtonPress();
        }

        /// <summary>
        /// Always reports the press as handled. When touch is disabled nothing else happens, and in
        /// popup mode the video keeps running; otherwise the time scale is reset before CleanVideo,
        /// as with the return button.
        /// </summary>
        protected virtual bool OnBackButtonPress()
        {
            if (!CocoMainController.Instance.TouchEnable)
            {
                return true;
            }

            if (!m_IsPopup)
            {
                UnityEngine.Time.timeScale = 1;
                CleanVideo();
            }

            return true;
        }

        #endregion

        #region 国旗

        void InitFlags()
        {
            // Each child of the flags panel is expected to have a "flag_001" child with a
            // SkinnedMeshRenderer. Its material instance gets either the recorded country flag or
            // a random country icon, chosen per flag by CCRandom.Bool. Every Animation under the
            // panel then plays its "flag" clip at a random speed from 0.5 to 1.2.
            m_FlagsPanel.transform.parent.gameObject.SetActive(true);
            List<UnityEngine.Material> materialList = new List<UnityEngine.Material>();
            var animations = m_FlagsPanel.GetComponentsInChildren<Animation>();
            int childCount = m_FlagsPanel.transform.childCount;

            for (int i = 0; i < childCount; ++i)
            {
                var currChilde = m_FlagsPanel.transform.GetChild(i);
                var renderer = currChilde.Find("flag_001").GetComponent<SkinnedMeshRenderer>();
                Material currMaterial = renderer.material;
                materialList.Add(currMaterial);
            }

            foreach (var item in materialList)
            {
                string tempIconPath = CCRandom.Bool ? m_RecordVideoData.countryFlagImage : CountryJsonData.Instance.GetRandomCountryIcon();
                var resTex = Resources.Load(tempIconPath) as Texture2D;
                item.SetTexture("_MainTex", resTex);
            }
            foreach (var item in animations)
            {
                item["flag"].speed = UnityEngine.Random.Range(0.5f, 1.2f);
                item.Play();
            }
        }
        #endregion
    }
}
