/*
 * Shows the three cover-shoot photos, lets the player pick one, and then offers save, next-scene
 * or retry. Awake gathers the child CSResultItem photos and pulls each one's sprite from the
 * scene's CoverShootSceneManager, with photo 03 selected first. Start runs the showAppear entrance
 * and picks the next scene. Button names then drive the flow: "SureSelect" plays showSelectEffect
 * and awards fans through crateStarSignal, "SaveImage" dispatches the chosen photo's path, and
 * "covershootRetry" hides the panel before firing csRetrySingal. Each coroutine turns
 * m_MainController.TouchEnable off while it runs and back on at the end.
 */
using System;
using UnityEngine;
using System.Collections;
using TabTale;
using System.Collections.Generic;
using ZenmeNia;
using Game;


public class CoverShootResultPopup : CocoGenericPopupBase
{
    [Inject]
    public SaveImageSignal m_SavePhotoSingal { get; set; }


    [Inject]
    public CSRetrySingal csRetrySingal { get; set; }
    [Inject]
    public CSCreateStarSignal crateStarSignal { get; set; }

    [Inject]
    public GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public CocoStoreControl storeControl { get; set; }




    /// <summary>
    /// Photos keyed by PhotoID. The coroutines index CS_Cover_01 to 03 directly, so all three IDs
    /// must be present among the children.
    /// </summary>
    private Dictionary<CoverPhotoID, CSResultItem> m_PhotoViewDict;

    /// <summary>
    /// Starts as photo 03 and is replaced in OnPhotoClick. It holds the item whose path is saved
    /// and which showSelectEffect enlarges.
    /// </summary>
    private CSResultItem m_SelectedItem;

    public GameObject m_Character;

    public GameObject mPeopleTalk;

    public GameObject mBtnSave;

    [SerializeField]
    private GameObject m_BtnClose;
    [SerializeField]
    private GameObject mBtnOk;

    [SerializeField]
    private GameObject mNextButton;
    [SerializeField]
    private GameObject mRetryButton;

    [SerializeField]
    private Transform m_Root_Low;
    [SerializeField]
    private Transform m_Root_High;

    /// <summary>
    /// Set on the first SaveImage press so that later presses do not dispatch the save signal
    /// again.
    /// </summary>
    private bool issaveImage;

    private CoverShootSceneManager covershootSceneManager;

    /// <summary>
    /// Stays Dressup unless Start switches it to Contest. Both the save callback and the
    /// "nextScene" button go here.
    /// </summary>
    CocoSceneID nextScene = CocoSceneID.Dressup;

    protected override void Awake()
    {

        base.Awake();
        // The character waits at local X -100. showAppear slides it to 330, and the hide paths
        // slide it back to -100.
        CCPosition.SetLocal_X(m_Character.transform, -100f);
        m_Character.SetActive(false);
        mPeopleTalk.transform.localScale = Vector3.zero;

        // 初始化
        m_PhotoViewDict = new Dictionary<CoverPhotoID, CSResultItem>();
        CSResultItem[] _PhotoList = GetComponentsInChildren<CSResultItem>();

        // GetPhotoSprite reads the manager's dictionary. That dictionary is filled in the
        // manager's Start, before any photo is shot and this popup is opened.
        covershootSceneManager = FindObjectOfType<CoverShootSceneManager>();

        foreach (var _Photo in _PhotoList)
        {
            _Photo.onPhotoClick = OnPhotoClick;
            // Dictionary.Add throws if two children share a PhotoID.
            m_PhotoViewDict.Add(_Photo.PhotoID, _Photo);

            // Every photo starts at local Y 768. showAppear drops photos 01, 02 and 03 to 50, 100
            // and 50.
            CCPosition.SetLocal_Y(_Photo.transform, 768f);

            Sprite photoSprite = covershootSceneManager.GetPhotoSprite(_Photo.PhotoID);
            _Photo.SetSprite(photoSprite);
            if (_Photo.PhotoID == CoverPhotoID.CS_Cover_03)//第3张照片为选中的照片
            {
                m_SelectedItem = _Photo;
                m_SelectedItem.SetSelected(true);
                m_SelectedItem.transform.parent = m_Root_High;
                // The selected photo is shown at 1.2 scale under m_Root_High, and the others stay
                // at 1.0 under m_Root_Low.
                m_SelectedItem.transform.localScale = Vector3.one * 1.2f;

            }


        }

        // 保存按钮
        mBtnSave.SetActive(false);
        // 关闭按钮
        m_BtnClose.SetActive(false);
        // 下一步按钮
        mNextButton.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();

        StartCoroutine(showAppear());

        // Example: with currentStar 5, maxStar 5 and UltimateDance not bought, the player goes to
        // Contest. With currentStar 4, or once UltimateDance is bought, the player goes to
        // Dressup.
        if(recordStateModel.currentStar >= recordStateModel.maxStar && !storeControl.IsPurchased(CocoStoreID.UltimateDance)){
            nextScene = CocoSceneID.Contest;
        }

    }

    protected override void AddListeners()
    {
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
    }
   

    /// <summary>
    /// Photos drop 0.2 s apart with a click sound each. The character then slides in and the talk
    /// bubble scales up. Touch stays locked for about 2.4 s of waits.
    /// </summary>
    IEnumerator showAppear()
    {
        m_MainController.TouchEnable = false;

        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_01].gameObject, 50f, 0.8f, LeanTweenType.easeOutBack);

        CocoAudio.PlaySound(CocoAudioID.Button_Click_12);

        yield return new WaitForSeconds(0.2f);

        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_02].gameObject, 100f, 0.8f, LeanTweenType.easeOutBack);

        CocoAudio.PlaySound(CocoAudioID.Button_Click_12);

        yield return new WaitForSeconds(0.2f);

        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_03].gameObject, 50f, 0.8f, LeanTweenType.easeOutBack);

        CocoAudio.PlaySound(CocoAudioID.Button_Click_12);

        yield return new WaitForSeconds(0.8f);

        m_Character.SetActive(true);

        CCAction.MoveLocalX(m_Character, 330f, 0.5f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.8f);

        CCAction.ScaleTo(mPeopleTalk, Vector3.one, 0.4f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.4f);

        m_MainController.TouchEnable = true;
    }

    /// <summary>
    /// Reverses showAppear, returning the photos to 768 while the bubble shrinks and the character
    /// slides out. It runs the action before ClosePopup, so the retry signal fires while this popup
    /// still exists.
    /// </summary>
    IEnumerator HidePanel(Action action)
    {
        m_MainController.TouchEnable = false;

        mBtnOk.gameObject.SetActive(false);

        LeanTween.scale(mPeopleTalk, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).onComplete = () =>
        {
            CCAction.MoveLocalX(m_Character.gameObject, -100f, 0.5f, LeanTweenType.linear);
        };



        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_01].gameObject, 768f, 0.8f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.2f);

        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_02].gameObject, 768f, 0.8f, LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.2f);

        CCAction.MoveLocalY(m_PhotoViewDict[CoverPhotoID.CS_Cover_03].gameObject, 768f, 0.8f, LeanTweenType.easeOutBack);
        
        yield return new WaitForSeconds(0.8f);

        m_Character.SetActive(true);

        if (action != null)
            action();
        
        ClosePopup();

        m_MainController.TouchEnable = true;
    }


    /// <summary>
    /// Keeps only the chosen photo. The other two rise back to 768, 0.2 s apart, and the character
    /// leaves. The chosen photo moves to (0,-3,0), grows to 1.5, loses its rotation and plays its
    /// particle effect. The save and next buttons then appear.
    /// </summary>
    IEnumerator showSelectEffect()
    {
        m_MainController.TouchEnable = false;

        LeanTween.scale(mPeopleTalk, Vector3.zero, 0.2f).setEase(LeanTweenType.easeInBack);

        mBtnOk.gameObject.SetActive(false);
        
        m_SelectedItem.SetAbleClick(false);

        foreach (var _keyValue in m_PhotoViewDict)
        {
            if (_keyValue.Value != m_SelectedItem)
            {
                LeanTween.moveLocalY(_keyValue.Value.gameObject, 768f, 0.5f);

                yield return new WaitForSeconds(0.2f);
            }
        }
        CCAction.ScaleTo(mPeopleTalk, Vector3.zero, 0.4f, LeanTweenType.linear).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.4f);

        CCAction.MoveLocalX(m_Character.gameObject, -100f, 0.4f, LeanTweenType.linear);

        CCAction.MoveLocal(m_SelectedItem.gameObject, new Vector3(0, -3, 0), 0.5f, LeanTweenType.linear);

        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one * 1.5f, 0.5f, LeanTweenType.linear);

        CCAction.RotateTo(m_SelectedItem.gameObject, new Vector3(0, 0, 0), 0.5f, LeanTweenType.linear);

        yield return new WaitForSeconds(0.5f);

        // Assumes the selected item has a ParticleSystem among its children, or this call throws.
        m_SelectedItem.GetComponentInChildren<ParticleSystem>().Play();
        CocoAudio.PlaySound(CocoAudioID.Button_Click_15);
        yield return new WaitForSeconds(0.5f);
        
        mBtnSave.SetActive(true);

        mBtnSave.transform.localScale = Vector3.zero;

        LeanTween.scale(mBtnSave, Vector3.one, 0.2f);

        yield return new WaitForEndOfFrame();

        mNextButton.SetActive(true);


        // The integer overload excludes the upper bound, so the fan count is 20 to 50.
        int addFansNum = UnityEngine.Random.Range(20, 51);
        // Passes 5 and the fan count. The scene manager's CreateStar adds the fans to the record
        // and then calls AddScore with them.
        crateStarSignal.Dispatch(5, addFansNum, AddScore);

        m_MainController.TouchEnable = true;
    }

    void AddScore(int value)
    {
    }

    /// <summary>
    /// Waits 5 s, shrinks the talk bubble, then slides the character back to X -100.
    /// </summary>
    private void HideTalk()
    {
        LeanTween.scale(mPeopleTalk, Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setDelay(5f).onComplete = () =>
        {
            CCAction.MoveLocalX(m_Character.gameObject, -100f, 0.5f, LeanTweenType.linear);
        };
    }

    /// <summary>
    /// Demotes the previous selection to 1.0 under the low root and promotes the clicked item to
    /// 1.2 under the high root. Clicking the current item shrinks it and grows it again, and it
    /// stays selected.
    /// </summary>
    private void OnPhotoClick(CSResultItem item)
    {
        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one * 1.0f, 0.25f, LeanTweenType.linear);

        m_SelectedItem.SetSelected(false);
        m_SelectedItem.transform.SetParent(m_Root_Low);

        m_SelectedItem = item;

        CCAction.ScaleTo(m_SelectedItem.gameObject, Vector3.one * 1.2f, 0.3f, LeanTweenType.linear);

        m_SelectedItem.SetSelected(true);
        m_SelectedItem.transform.SetParent(m_Root_High);
    }

    /// <summary>
    /// Left empty; the entrance comes from showAppear, started in Start.
    /// </summary>
    protected override void ShowPopup()
    {
        // Do nothing
    }

    protected override void CloseBtnClick()
    {
        ClosePopup();
    }

    protected override void OnButtonClickWithButtonId(CocoUIButtonID buttonID)
    {
        if (buttonID == CocoUIButtonID.Common_Back)
        {
            ClosePopup();
        }
        else
        {
            base.OnButtonClickWithButtonId(buttonID);
        }
    }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        switch (buttonName)
        {
            case "SureSelect":
                StartCoroutine(showSelectEffect());
                break;
            case "nextScene":
                CocoMainController.EnterScene(nextScene);
                ClosePopup();
                break;
            // The scene changes only inside the save callback, so nothing leaves this popup until
            // the listener invokes it.
            case "SaveImage":
                if (issaveImage)
                    return;
                issaveImage = true;

                string _Path = covershootSceneManager.GetPhotoPath(m_SelectedItem.PhotoID);

                m_SavePhotoSingal.Dispatch(_Path, (saved) =>
                {
                    CocoMainController.EnterScene(nextScene);
                    ClosePopup();
                });

                break;
            // The retry signal fires only after HidePanel's animations. The scene manager then
            // reopens the start popup and clears the photos.
            case "covershootRetry":
                StartCoroutine(HidePanel(() =>
                {
                    csRetrySingal.Dispatch();
                }));
                break;
            default:
                base.OnButtonClickWithButtonName(buttonName);
                break;
        }
    }

    /// <summary>
    /// Closes the popup, marks both analytics entry and exit types as done, and goes to the Map
    /// scene instead of the pending nextScene.
    /// </summary>
    protected override bool OnBackButtonPress()
    {
        ClosePopup();
        GameFlurry.m_CurDeltaDNAEntryType = DeltaDNAEntryType.done;
        GameFlurry.m_CurDeltaDNAExitType = DeltaDNAExitType.done;
        CocoMainController.EnterScene(CocoSceneID.Map);
        return true;
    }
}
