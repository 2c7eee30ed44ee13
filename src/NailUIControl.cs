/*
 * Drives the nail salon screen. It builds the category bar, swaps the item list per category, and
 * uses LeanTween to move the main camera between near, far, work and per-finger poses. The mode in
 * m_State (Hand, Guide, Finger), together with m_TapEnable and m_HandState, decides whether a tap
 * zooms onto a finger and whether the hand model is open. Item buttons call back into OnItemWork
 * and OnItemFinished, which move the camera, show guides through NailGuideControl and award stars
 * once per item key. The extension class maps each category to asset paths, item ranges and grid
 * layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Game;
using strange.extensions.signal.impl;


public class NailUIControl : GameView
{
    /// <summary>
    /// Shown while a camera move runs, alongside disabling global touch, and hidden again when the
    /// move ends.
    /// </summary>
    [SerializeField]
    GameObject m_UICollider;
    [SerializeField]
    CocoScrollControl m_CategoryScroll;
    [SerializeField]
    CocoScrollControl m_ItemScroll;
	[SerializeField]
	Transform m_CameraFar;
    [SerializeField]
    Transform m_CameraNear;
    [SerializeField]
    Transform m_CameraWork;
    /// <summary>
    /// Per-finger close-up poses, indexed by a shape collider's one-based index minus one.
    /// </summary>
    [SerializeField]
    Transform[] m_FingerNearTrans;

    NailCategoryButton m_SelectedCategoryButton;
    NailGuideControl m_GuideControl;
    /// <summary>
    /// Keys of items already scored. A key is added only once, so each item scores at most once per
    /// Init.
    /// </summary>
    List<string> m_UsedHistory;
    CocoRoleEntity m_Role;
    CCNailControl m_NailControl;
    [SerializeField]
    NailStateButton m_StateButton;
    /// <summary>
    /// Current mode. m_StateButton is set to the other label: Finger while in Hand or Guide, Hand
    /// while in Finger.
    /// </summary>
    NailButtonState m_State;

    /// <summary>
    /// Set only on entering Guide through the state button. A successful tap clears it, so each
    /// Guide entry allows one zoom.
    /// </summary>
    bool m_TapEnable;
    /// <summary>
    /// Makes OnStateClick ignore clicks while a camera tween started here is running.
    /// </summary>
    bool m_CameraInMove;

    /// <summary>
    /// The pose the camera last headed to through MoveCamera. It starts as the near pose, and
    /// finger zooms do not update it.
    /// </summary>
    Transform m_CameraState;

    NailHandState m_HandState;

    /// <summary>
    /// Running count of finger zooms, sent with each analytics event.
    /// </summary>
    int m_MoveInCount;
    NailItemButton m_GuideStartButton;
    
    [Inject]
    public TapGestureSignal tapGestureSignal { get; set; }

    protected override void AddListeners()
	{
        base.AddListeners();
        tapGestureSignal.AddListener(OnTapGesture);
    }

	protected override void RemoveListeners()
	{
        base.RemoveListeners();
        tapGestureSignal.RemoveListener(OnTapGesture);
    }

	protected override void Start() 
	{
        base.Start();
        m_StateButton.onStateClick = OnStateClick;
        m_CameraState = m_CameraNear;
    }

    /// <summary>
    /// Resolves the guide control from the children, resets the scoring history, and starts in Hand
    /// mode with the hand closed.
    /// </summary>
    public void Init(CocoRoleEntity role, CCNailControl nailControl)
    {
        m_GuideControl = GetComponentInChildren<NailGuideControl>();
        m_UsedHistory = new List<string>();
        m_Role = role;
        m_NailControl = nailControl;
        InitUICategory();
        m_State = NailButtonState.Hand;
        m_HandState = NailHandState.Close;
        m_NailControl.SetHandState(m_HandState);
        m_StateButton.SetState(NailButtonState.Finger);
        m_StateButton.gameObject.SetActive(true);
        m_StateButton.SetState(NailButtonState.Finger);
        m_UICollider.SetActive(false);
        m_CategoryScroll.UpdateGridNoAnction();
    }

	void InitUICategory()
    {
        // This stops every coroutine on this component, so any item-list transition still running
        // is cancelled before the bar is rebuilt.
        StopAllCoroutines();
        StartCoroutine(LoadCategory());
    }

    IEnumerator LoadCategory()
    {
        m_CategoryScroll.Clear();
        yield return new WaitForEndOfFrame();
        List<NailCategory> categoryList = new List<NailCategory>();
        categoryList.Add(NailCategory.Shape);
        categoryList.Add(NailCategory.Polish);
        categoryList.Add(NailCategory.Sticker);
        categoryList.Add(NailCategory.Pattern);
        categoryList.Add(NailCategory.Rhinestone);
        categoryList.Add(NailCategory.Ring);
        categoryList.Add(NailCategory.Bracelets);
        foreach(NailCategory category in categoryList)
        {
            NailCategoryButton button = NailCategoryButton.Create(category, m_CategoryScroll.GridGroup.transform);
            button.onCategoryClick = OnCategoryClick;
            // Shape is selected by default through the path that does not hide a previous guide;
            // that path also loads its items and moves the camera.
            if(button.category == NailCategory.Shape)
            {
                OnDefaultCategoyClick(button);
            }
        }
        yield return new WaitForEndOfFrame();
        m_CategoryScroll.InitSize();
        m_CategoryScroll.SetGridEnable(true);
    }

    IEnumerator UpdateItemList(NailCategory category)
    {
        m_ItemScroll.ScrollRect.enabled = false;
        // Both callers set m_SelectedCategoryButton before starting this coroutine, so the
        // slide-out branch runs on every call from them, including the first load.
        if (m_SelectedCategoryButton != null)
        {
            // Slides the old list 768 units down over 0.3 s, matching the wait before it is
            // cleared.
            CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -768f, 0.3f);
            yield return new WaitForSeconds(0.3f);
            m_ItemScroll.Clear();
            yield return new WaitForEndOfFrame();
        }
        LoadItems(category);
        // The new list starts one grid height up and slides to Y 0 in 0.3 s. Scrolling stays off
        // until the slide and one more frame have finished.
        CCPosition.SetLocal_Y(m_ItemScroll.GridGroup.transform, m_ItemScroll.GridGroup.GetComponent<RectTransform>().GetHeight());
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, 0, 0.3f);
        yield return new WaitForSeconds(0.3f);
        yield return new WaitForEndOfFrame();
        m_ItemScroll.ScrollRect.enabled = true;
    }

    void LoadItems(NailCategory category)
    {
       
        m_ItemScroll.GridGroup.SetInfo(category.GetGridInfo());
        // Polish uses an explicit texture list from 2 to 12, so its 11 buttons get sort indices 1
        // to 11 and texture 1 gets no button.
        int[] sort = category.GetSortArray();
        if (sort != null)
        {
            for (int i = 0, length = sort.Length; i < length; i++)
            {
                NailItemButton button = AddItemButton(category, sort[i], i+1);
                if (i == 0)
                {
                    m_GuideStartButton = button;
                }

            }
        }
        else
        {
            // Otherwise textures run from the start index to GetCount inclusive: Shape gives
            // textures 2 to 6 (5 buttons), Pattern 1 to 16, and the rest 1 to 12. Sort indices
            // still count from 1.
            int count = category.GetCount();
            int start = category.GetStartIndex();
            int sortIndex = 0;
            for (int i = start; i <= count; i++)
            {
                NailItemButton button = AddItemButton(category, i, sortIndex + 1);
                if (sortIndex == 0)
                {
                    m_GuideStartButton = button;
                }
                sortIndex++;
            }
        }
        // The clear button uses texture 1 for Shape and 0 for every other category, always with
        // sort index 1. It gets no onItemFinished, so it never adds score.
        int index = category == NailCategory.Shape ? 1 : 0;
        NailItemButton clearButton = NailItemButton.CreateClearButton(new NailItemData(category, index, 1), m_ItemScroll.GridGroup.transform);
        clearButton.onItemWork = OnItemWork;
        clearButton.SetControl(m_GuideControl, m_Role, m_NailControl);
        m_ItemScroll.InitSize();
        m_ItemScroll.SetGridEnable(true);
    }

    NailItemButton AddItemButton(NailCategory category, int textureIndex, int sortIndex)
    {
        NailItemData data = new NailItemData(category, textureIndex, sortIndex);
        NailItemButton button = NailItemButton.Create(data, m_ItemScroll.GridGroup.transform);
        button.onItemFinished = OnItemFinished;
        button.onItemWork = OnItemWork;
        button.SetControl(m_GuideControl, m_Role, m_NailControl);
        // The object name equals the scoring key; for example, Polish with sort index 3 gives
        // nailsalon_Polish_003.
        button.name = data.key;
        return button;
    }

    /// <summary>
    /// Differs from OnCategoryClick only in not hiding the previous category's guide; it is used
    /// for the initial Shape selection.
    /// </summary>
    void OnDefaultCategoyClick(NailCategoryButton button)
    {
        if (button == m_SelectedCategoryButton)
        {
            return;
        }

        if (m_SelectedCategoryButton != null)
        {
            m_SelectedCategoryButton.Selected = false;
        }
        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;
        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
        MoveCamera(button.category, null);
    }

    void OnCategoryClick(NailCategoryButton button)
    {
        if (button == m_SelectedCategoryButton)
        {
            return;
        }

        if (m_SelectedCategoryButton != null)
        {
            m_GuideControl.HideGuide(m_SelectedCategoryButton.category);
            m_SelectedCategoryButton.Selected = false;
        }
        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;
        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
        MoveCamera(button.category, null);
    }

    void OnItemFinished(NailItemButton button)
    {
        // Only the first finish for a key scores, and repeats are ignored.
        if (!m_UsedHistory.Contains(button.Data.key))
        {
            m_UsedHistory.Add(button.Data.key);
            AddScore(button);
		}
    }

    [Inject]
    public	GenerateStarSingal	generateStarSingal { get; set;	}
    [Inject]
    public	GameRecordStateModel	recordStateModel { get; set;	}
    /// <summary>
    /// Always dispatches 3 stars. The score is 25 only when the sort index is 1, 4, 7 and so on and
    /// the NailSalon record is nonzero; otherwise it is 35. For example, sort index 4 gives (4-1)%3
    /// == 0 and scores 25 with a nonzero record, while sort index 2 scores 35.
    /// </summary>
    void	AddScore(NailItemButton button) {
        int starNum = 3;
        int Score = 35;
        if ((button.Data.sort_index-1) % 3 == 0) {
            if (recordStateModel.GetInt(CocoSceneID.NailSalon.ToString()) == 0) {
                Score = 35;
                starNum = 3;
            }
            else {
                
                Score = 25;
                starNum = 3;
            }
        }
        generateStarSingal.Dispatch(starNum, Score);
    }

    void OnItemWork(NailCategory category, bool inWork)
    {
        // In Finger mode the camera stays zoomed on the finger, so item work does not move it.
        if(m_State == NailButtonState.Finger)
        {
            return;
        }

        GameObject camera = Camera.main.gameObject;
        // Cancelling first keeps an earlier camera tween from running against the new one.
        LeanTween.cancel(camera);
        if (inWork)
        {
            LeanTween.moveLocal(camera, m_CameraWork.position, 0.3f);
            // The category's guide appears only after the 0.3 s turn to the work pose completes.
            // Ending work just returns to the near pose and leaves the guides alone.
            LeanTween.rotate(camera, m_CameraWork.eulerAngles, 0.3f).setOnComplete(()=> {
                m_GuideControl.ShowGuide(category);
            });
        }
        else
        {
            LeanTween.moveLocal(camera, m_CameraNear.position, 0.3f);
            LeanTween.rotate(camera, m_CameraNear.eulerAngles, 0.3f);
        }
    }

    public void MoveCamera(NailCategory category, Action onFinish)
    {
        // Hand categories keep the state button. In Finger state the zoom is kept and nothing
        // moves; a shown Guide falls back to Hand, and its finger taps stop.
        if(category == NailCategory.Shape || category == NailCategory.Polish  || category == NailCategory.Sticker  ||  category == NailCategory.Rhinestone|| category == NailCategory.Pattern)
        {
            m_StateButton.gameObject.SetActive(true);
            if (m_State == NailButtonState.Guide)
            {
                m_State = NailButtonState.Hand;
                m_TapEnable = false;
            }
            if(m_State == NailButtonState.Finger)
            {
                return;
            }
        }
        else
        {
            // Ring and Bracelets have no finger mode, so the state is forced to Hand, finger taps
            // stop and the button is hidden.
            m_State = NailButtonState.Hand;
            m_TapEnable = false;
            m_StateButton.SetState(NailButtonState.Finger);
            m_StateButton.gameObject.SetActive(false);
        }
        // Set when an open hand is closed here; it forces the camera tween even when the target
        // pose is unchanged.
        bool closeHand = false;
        if (m_HandState == NailHandState.Open)
        {
            m_Role.Animation.Play("hand_close");
            m_HandState = NailHandState.Close;
            m_NailControl.SetHandState(m_HandState);
            closeHand = true;
        }

        // Shape markers are hidden on every call, whatever the category.
        m_GuideControl.HideGuide(NailCategory.Shape);

        Transform nextTrans;
        if (category == NailCategory.Bracelets)
        {
            nextTrans = m_CameraFar;
        }
        else
        {
            nextTrans = m_CameraNear;
        }

        // For example, going from Shape to Ring keeps the near pose, so unless the hand was just
        // closed, no tween runs and onFinish is called at once.
        if (nextTrans == m_CameraState && !closeHand)
        {
            if(onFinish != null)
            {
                onFinish();
            }
            return;
        }
        // Recorded before the tween, so a later call compares against the destination rather than
        // the pose still being left.
        m_CameraState = nextTrans;
        GameObject camera = Camera.main.gameObject;
        LeanTween.cancel(camera);
        m_CameraInMove = true;
        m_UICollider.SetActive(true);
        // Touch and the UI blocker stay off until the 1.2 s move completes; the 1 s rotation ends
        // earlier, so the move's callback comes last.
        CocoMainController.Instance.TouchEnable = false;
        LeanTween.moveLocal(camera, nextTrans.position, 1.2f).setEase(LeanTweenType.easeOutSine).setOnComplete(()=> {
            if (category == NailCategory.Bracelets)
            {
                // The accessory marker is repositioned each time the far pose is reached, before
                // touch comes back.
                m_GuideControl.InitAccessoryPosition();
            }
            m_CameraInMove = false;
            m_UICollider.SetActive(false);
            CocoMainController.Instance.TouchEnable = true;
            if (onFinish != null)
            {
                onFinish();
            }
        });
        LeanTween.rotate(camera, nextTrans.eulerAngles, 1f).setEase(LeanTweenType.easeOutSine);
    }

    void OnStateClick()
    {
        // Clicks made during any camera move are dropped.
        if (m_CameraInMove)
            return;
        if(m_State == NailButtonState.Hand)
        {
            // Hand to Guide: shape markers with arrows appear, and a tap on a nail can now zoom
            // in.
            m_State = NailButtonState.Guide;
            m_TapEnable = true;
            m_GuideControl.ShowStateGuide();
        }
        else if(m_State == NailButtonState.Guide)
        {
            m_GuideControl.HideGuide(NailCategory.Shape);
            m_State = NailButtonState.Hand;
            m_TapEnable = false;
        }
        else if (m_State == NailButtonState.Finger)
        {
            // Finger back to Hand: the camera returns to the near pose and the hand closes,
            // undoing what OnTapGesture opened.
            m_GuideControl.HideGuide(NailCategory.Shape);
            CameraMoveBack();
            m_State = NailButtonState.Hand;
            m_StateButton.SetState(NailButtonState.Finger);
            m_Role.Animation.Play("hand_close");
            m_NailControl.SetHandState(NailHandState.Close);
            m_HandState = NailHandState.Close;
        }
    }

    /// <summary>
    /// Leaves Guide for Hand, and shows the state button only for hand categories, hiding it for
    /// Ring and Bracelets.
    /// </summary>
    void HideHandGuide()
    {
        if(m_State == NailButtonState.Guide)
        {
            m_State = NailButtonState.Hand;
        }

        if(m_SelectedCategoryButton.category == NailCategory.Ring || m_SelectedCategoryButton.category == NailCategory.Bracelets)
        {
            m_StateButton.gameObject.SetActive(false);
        }
        else
        {
            m_StateButton.gameObject.SetActive(true);
        }
    }

    void OnTapGesture(TapGesture tap)
    {
        if (!m_TapEnable) return;
        // Only Shape colliders are hit-tested. A tap that misses leaves the mode and tap flag
        // unchanged.
        NailItemTag item = m_NailControl.ColliderControl.GetTouchCollider(NailCategory.Shape, tap.Position);
        if (item == null) return;
        CocoMainController.Instance.TouchEnable = false;
        m_CameraInMove = true;
        m_UICollider.SetActive(true);
        GameObject camera = Camera.main.gameObject;
        Debug.LogError(item.index);
        // Collider indices are one-based, so index 1 selects m_FingerNearTrans[0].
        Transform nextTrans = m_FingerNearTrans[item.index - 1];
        // The 3.3 s linear zoom turns touch back on when the move completes.
        LeanTween.moveLocal(camera, nextTrans.position, 3.3f).setEase(LeanTweenType.linear).setOnComplete(()=> {
            m_CameraInMove = false;
            m_UICollider.SetActive(false);
            CocoMainController.Instance.TouchEnable = true;
        });
        LeanTween.rotate(camera, nextTrans.eulerAngles, 3.3f).setEase(LeanTweenType.linear);


        // The mode switch happens at once, not when the tween completes, so taps stop and the
        // button reads Hand during the zoom.
        m_TapEnable = false;
        m_State = NailButtonState.Finger;
        m_StateButton.SetState(NailButtonState.Hand);
        m_GuideControl.HideGuide(NailCategory.Shape);
        m_Role.Animation.Play("hand_open");
        m_NailControl.SetHandState(NailHandState.Open);
        m_HandState = NailHandState.Open;
        // The counter is never reset here, so each event carries the running total.
        m_MoveInCount++;
        CocoFlurry.LogEvent("Nail_Salon_Finger_ZoomIn", "Count_per_Scene_Entry", m_MoveInCount);
    }

    void CameraMoveBack()
    {
        // Blocks input like the other moves; unblocking hangs on the 1 s rotation, which ends
        // together with the 1 s move.
        CocoMainController.Instance.TouchEnable = false;
        m_CameraInMove = true;
        m_UICollider.SetActive(true);
        GameObject camera = Camera.main.gameObject;
        Transform nextTrans = m_CameraNear;
        LeanTween.moveLocal(camera, nextTrans.position, 1f).setEase(LeanTweenType.linear);
        LeanTween.rotate(camera, nextTrans.eulerAngles, 1f).setEase(LeanTweenType.linear).setOnComplete(()=> {
            m_CameraInMove = false;
            m_UICollider.SetActive(false);
            CocoMainController.Instance.TouchEnable = true;
        });
    }

}

public static class NailCategoryExtensions
{
    public static string GetCategorySpritePath(this NailCategory category, bool pSelect)
    {
       // Adds the _focus suffix when selected and _normal otherwise, after ico_ and the category's
       // Get() name.
       return string.Format("UI/nail_category/ico_{0}{1}", category.Get(), pSelect ? "_focus" : "_normal");
    }

    public static string GetItemSpritePath(this NailCategory category, int pIndex)
    {
      // The category name fills both the folder and the file prefix, and the index is zero-padded
      // to three digits, so 5 gives _005.
      return string.Format("UI/nail_item/{0}/{0}_{1:D3}", category.Get(), pIndex);
    }

    public static string GetItemToolPath(this NailCategory category, int pIndex)
    {
        return string.Format("UI/nail_item/{0}/{0}_brush_{1:D3}", category.Get(), pIndex);
    }

    public static string GetTexturePath(this NailCategory category, int pIndex)
    {
        return string.Format("nail/{0}/{0}_{1:D3}",category.Get(), pIndex);
    }

    public static string GetName(this NailCategory pType)
    {
        // The whole string is lowercased, prefix included.
        return string.Format("NailSalon_{0}", pType.Get()).ToLower();
    }

    public static string GetItemButtonPrefabsName(this NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Shape:
                return "UI/button/NailShapeButton";
            case NailCategory.Polish:
            case NailCategory.Sticker:
                return "UI/button/NailPolishButton";
            case NailCategory.Pattern:
                return "UI/button/NailPatternButton";
            case NailCategory.Rhinestone:
                return "UI/button/NailRhinestoneButton";
            case NailCategory.Bracelets:
                return "UI/button/NailAccessoryButton";
            case NailCategory.Ring:
                return "UI/button/NailringButton";
            default:
                return "UI/button/NailItemButton";
        }
    }

    /// <summary>
    /// This is the last texture index, inclusive, and LoadItems pairs it with GetStartIndex.
    /// </summary>
    public static int GetCount(this NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Shape:
                return 6;
            case NailCategory.Pattern:
                return 16;
            default:
                return 12;
        }
    }

    /// <summary>
    /// Only Polish has an explicit order; null tells LoadItems to use the start-to-count range
    /// instead.
    /// </summary>
    public static int[] GetSortArray(this NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Polish:
                return new int[] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
        }
        return null;
    }
    public static int GetStartIndex(this NailCategory category)
    {
        switch (category)
        {
            case NailCategory.Shape:
                return 2;
        }
        return 1;
    }

    public static string GetRVKey(this NailCategory category, int pIndex)
    {
        // Built from Get(), unlike NailItemData.key, which uses the enum's ToString().
        return string.Format("{0}_{1}_{2:D3}", "nailsalon", category.Get(), pIndex);
    }

    public static GridInfo GetGridInfo(this NailCategory category)
    {
        GridInfo info = new GridInfo();
        // Top and bottom padding of 25 is the base. Ring raises the top to 32, and Shape adds 35
        // on the left and uses a narrow 79 by 148 cell.
        info.padding = new RectOffset(0, 0, 25, 25);
        switch (category)
        {
            case NailCategory.Ring:
                info.padding = new RectOffset(0, 0, 32, 25);
                info.cellSize = new Vector2(150, 60);
                info.spacing = new Vector2(0, 40);
                break;
            case NailCategory.Bracelets:
                info.cellSize = new Vector2(150, 90);
                info.spacing = new Vector2(0, 25);
                break;
            case NailCategory.Polish:
            case NailCategory.Sticker:
                info.padding = new RectOffset(0, 0, 25, 25);
                info.cellSize = new Vector2(150, 150);
                info.spacing = new Vector2(0, 15);
                break;
            case NailCategory.Pattern:
            case NailCategory.Rhinestone:
                info.cellSize = new Vector2(150, 150);
                info.spacing = new Vector2(0, 18);
                break;
            case NailCategory.Shape:
                info.padding = new RectOffset(35, 0, 25, 25);
                info.cellSize = new Vector2(79, 148);
                info.spacing = new Vector2(0, 15);
                break;
            default:
                info.cellSize = new Vector2(150, 150);
                info.spacing = new Vector2(0, 60);
                break;
        }
        return info;
    }

    public static string GetModelPath(this NailCategory category, int finger_index,int texture_index)
    {
        switch (category)
        {
            case NailCategory.Shape:
                // The texture index maps to a letter counted from a, so 1 gives a and 3 gives c.
                // Shape texture 3 on finger 4 therefore gives nail/shape/nail_c_04.
                string ascii = Chr(Asc("a") + (texture_index - 1));
                return string.Format("nail/shape/nail_{0}_{1:D2}",ascii, finger_index);
            case NailCategory.Ring:
                return string.Format("nail/ring/models/ring_{0:D3}", texture_index);
            case NailCategory.Bracelets:
                return string.Format("nail/bracelets/models/bracelets_{0:D3}", texture_index);
            default:
                // Categories without models return null.
                return null;
        }
    }

    public static string GetColliderPath(this NailCategory category, int finger_index, int texture_index)
    {
        // Only the texture letter and finger number shape the path, so every category yields the
        // same collider name for the same pair.
        string ascii = Chr(Asc("a") + (texture_index - 1));
        return string.Format("nail/collide/nail_{0}_{1:D2}", ascii, finger_index);
    }

    public static int Asc(string character)
    {
        // Accepts exactly one character and returns its ASCII byte value; any other length throws.
        if (character.Length == 1)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            int intAsciiCode = (int)encoding.GetBytes(character)[0];
            return (intAsciiCode);
        }
        else
        {
            throw new System.Exception("Character is not valid.");
        }
    }

    public static string Chr(int asciiCode)
    {
        // Codes outside 0 to 255 throw; codes inside are decoded as a single byte with
        // ASCIIEncoding.
        if (asciiCode >= 0 && asciiCode <= 255)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            byte[] byteArray = new byte[] { (byte)asciiCode };
            string strCharacter = encoding.GetString(byteArray);
            return (strCharacter);
        }
        else
        {
            throw new System.Exception("ASCII Code is not valid.");
        }
    }
}

/// <summary>
/// Describes one item: texture_index picks its assets, while sort_index gives its list position and
/// scoring key.
/// </summary>
public class NailItemData
{
    public NailCategory category;
    public int texture_index;
    public int sort_index;
    public string key;

    public NailItemData(NailCategory _category, int _texture_index, int _sort_index)
    {
        category = _category;
        texture_index = _texture_index;
        sort_index = _sort_index;
        // The key uses the enum name and sort index, so Ring with sort index 2 gives
        // nailsalon_Ring_002 for whatever texture fills that slot.
        key = string.Format("nailsalon_{0}_{1:D3}", _category.ToString(), _sort_index);
    }

    public string GetIconPath()
    {
        return category.GetItemSpritePath(texture_index);
    }

    public string GetToolPath()
    {
        return category.GetItemToolPath(texture_index);
    }

    public string GetKey(int index)
    {
        // Uses a different prefix and the caller's index instead of sort_index.
        return string.Format("Nail Salon_{0}_{1:D3}", category.ToString(), index);
    }
}

/// <summary>
/// Carries no data; NailSceneModule binds and unbinds it.
/// </summary>
public class NailHideStateGuideSingal : Signal
{

}
