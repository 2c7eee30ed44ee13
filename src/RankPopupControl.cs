/*
 * Runs the leaderboard popup with two tabs: one ranks the player among gymnasts by fans, the other
 * ranks the player's country by score. Init must run first. It fills the row items from VideoData
 * and the country score model, splicing the player's own entry in at its previous rank, and wires
 * the tab buttons. ShowRankPopup then scales the popup in and selects the gym tab. Selecting a tab
 * points the shared scroll, content, grid and index fields at that tab and scrolls to the player's
 * row. If the rank changed, a coroutine slides that row to its new slot while the rows in between
 * shift one cell, then relabels them and stores the new rank as the last one.
 */
using ZenmeNia;
using Game;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

using TabTale;

public class RankPopupControl : GameView,IBackButtonListener
{
    [Inject]
    public Game.GameGlobalData globalData { get; set; }

    [Inject]
    public Game.GameRecordStateModel recordStateModel { get; set; }

    [Inject]
    public GameCountryScoreStateModel countryScoreStateModel { get; set; }

    [Inject]
    public GuideToEnterSceneSignal GuideToEnterSceneSignal { get; set; }

    [Inject]
    public RankPopupCloseSignal rankCloseSignal{ get; set; }

    [Inject]
    public CocoPopupClosedSignal closeSignal { get; set; }

    [SerializeField]
    private float m_AnimDuration = 0.8f;
    [SerializeField]
    Transform m_ScaleParent;
    [SerializeField]
    Transform m_Origin;
    [SerializeField]
    RectTransform m_GymContent;
    [SerializeField]
    RectTransform m_CountryContent;
    [SerializeField]
    RankCategoryButton m_GymCategoryBtn;
    [SerializeField]
    RankCategoryButton m_CountryCategoryBtn;
    [SerializeField]
    GameObject m_GymParent;
    [SerializeField]
    GameObject m_CountryParent;
    [SerializeField]
    ParticleSystem m_LevelupPar;
    [SerializeField]
    GameObject m_Mask;
    [SerializeField]
    ParticleSystem m_CountryBtnPar;

    private Vector3 recordPos;
    /// <summary>
    /// Tab currently selected. OnCategoryBtnClick ignores a click on this category. ClosePopup
    /// clears it, and ShowRankPopup sets it again before any tab switch.
    /// </summary>
    private RankCategoryButton m_LastCategoryBtn;
    private VideoData videoData;
    private RankData rankData;

    private ScrollRect m_ScrollRect;
    private RectTransform content;
    private GridLayoutGroup m_GridLayout;
    /// <summary>
    /// The player's own entry, built by SetPlayerData and spliced into the gym list at the previous
    /// rank.
    /// </summary>
    private RecordVideoData data;
    private CountryItemButtton recordButton;
    private float scroll_Height;
    private float content_Height;
    private float cellsizeY;
    private float spacingY;
    private float minY;
    private float maxY;
    /// <summary>
    /// Current and previous rank of whichever tab is animating. InitAction or InitCountryAction
    /// sets them, and the animation coroutines and RankInRange read them.
    /// </summary>
    private int curIndex;
    private int lastIndex;
    private GameObject par;
    private ParticleSystem ps;
    /// <summary>
    /// Player's row in the country list, kept after ShowCountryAnim so ClosePopup can hide its
    /// score text. ShowRankAnim uses a local of the same name instead.
    /// </summary>
    private CountryItemButtton myRank;
    public GameObject handTip;
    public GameObject bgButton;
    /// <summary>
    /// Set by the invitation button in the fourth story; it makes ClosePopup send the player on to
    /// the dress-up scene.
    /// </summary>
    private bool isStoryToClose;

	protected override void Start ()
	{
        
        base.Start ();
    }

    protected override void RemoveListeners()
    {
        closeSignal.RemoveListener(OnCountryChanged);
        base.RemoveListeners();
    }

    protected override void AddListeners()
    {
        // Listens for any popup closing so a change made in the country picker shows up in both
        // lists.
        closeSignal.AddListener(OnCountryChanged);
        base.AddListeners();
    }

    public void ShowRankPopup()
    {
        // Expects Init to have filled the rows already, since the gym tab selection below animates
        // over them.
        if(!globalData.FirstTimeFlowFinished){
            CocoFlurry.LogEvent("FirstTimeFlow_18_Rank_PopUp_Open");
        }
        SubscribeToBackButtonEvent();
        CocoFlurry.TimeStart("Leaderboard_duration_unlocked");
        PopupEntryEvent();
        m_Mask.SetActive(true);
        globalData.curMapPopupStatus = IsPopUpEnum.RankPop;
        // Each story starts as a coroutine that waits before its dialog, so the gym tab below is
        // selected before any dialog appears.
        if(!globalData.isSkipStory)
            ShowRankStory();
        m_Origin.transform.localScale = Vector3.zero;
        CocoAudio.PlaySound("sound_effect/burst");
        // Pretends the country tab was selected so the gym click below is not discarded as a
        // repeat; its SetSelect(false) also clears the country button's highlight.
        m_LastCategoryBtn = m_CountryCategoryBtn;
        OnCategoryBtnClick(m_GymCategoryBtn);
        LeanTween.scale(m_Origin.gameObject, Vector3.one, 0.8f).
			setEase(LeanTweenType.easeInOutSine).
            setOnComplete(() =>
        {
        });
    }

    IEnumerator Show()
    {		
        yield return new WaitForEndOfFrame();
    }

    public void CloseBtnClick()
    {
        // Hides the country-tab hint particle started by the first story if it is still playing.
        if(m_CountryBtnPar.isPlaying)
            m_CountryBtnPar.gameObject.SetActive(false);
        handTip.SetActive(false);
        // ClosePopup runs only when this tween completes, so popup state is cleared after the
        // closing animation ends.
        LeanTween.scale(m_Origin.gameObject, Vector3.zero, m_AnimDuration).
            setEase(LeanTweenType.easeInOutSine).setOnComplete(()=>{
                ClosePopup();
            });
    }
       
    private void InitCategoryButton()
    {
        // Both tab buttons report through the same handler, which tells them apart by their
        // category.
        m_GymCategoryBtn.onButtonClick = OnCategoryBtnClick;
        m_CountryCategoryBtn.onButtonClick = OnCategoryBtnClick;
    }

    private void OnCategoryBtnClick(RankCategoryButton button)
    {
        // Clicking the already selected tab does nothing, so its scroll and rank animation are not
        // replayed.
        if(m_LastCategoryBtn.m_category == button.m_category)
        {
            return;
        }
        switch (button.m_category)
        {
            case RankButtonCategory.Gymnast:
                // Gym resets the scroll to the top before animating; Country keeps whatever offset
                // its content already has. Each tab cancels the other tab's scroll if it is still
                // under way, so that tab's rank animation does not start on these rows; it runs
                // when that tab is clicked again.
                m_GymContent.SetLocal_Y(0);
                LeanTween.cancel(m_CountryContent.gameObject);
                // The ScrollRect sits two levels above the content transform in the hierarchy.
                m_ScrollRect = m_GymContent.parent.parent.GetComponent<ScrollRect>();
                content = m_GymContent;
                m_GridLayout = content.GetComponent<GridLayoutGroup>();
                m_GymParent.SetActive(true);
                m_CountryParent.SetActive(false);
                InitAction();
                break;
            case RankButtonCategory.Country:
                LeanTween.cancel(m_GymContent.gameObject);
                m_ScrollRect = m_CountryContent.parent.parent.GetComponent<ScrollRect>();
                m_GymParent.SetActive(false);
                content = m_CountryContent;
                m_GridLayout = content.GetComponent<GridLayoutGroup>();
                m_CountryParent.SetActive(true);
                InitCountryAction();
                break;
        }
        // The new tab is highlighted before the old one is cleared, and it then becomes the one
        // compared against on the next click.
        button.SetSelect(true);
        m_LastCategoryBtn.SetSelect(false);
        m_LastCategoryBtn = button;
    }
  
    public void Init()
    {
        // Reports the current fan count to the leaderboard, then hides the popup at zero scale and
        // fills both lists. The player entry from SetPlayerData must exist before InitRankDatas
        // splices it in.
        GameCenterData.Instance.SendLeaderBoard(recordStateModel.CharacterFans);

        // Reparents the scaled content under m_Origin so the open and close tweens on m_Origin
        // scale it too.
        m_ScaleParent.transform.SetParent(m_Origin);

        m_Origin.transform.localScale = Vector3.zero;

        m_GymContent.SetLocal_Y(0);
        SetPlayerData();

        videoData = VideoData.Instance;
        rankData = RankData.Instance;

        InitCountryDatas();
        InitRankDatas();
        InitCategoryButton();
    }

    private void SetPlayerData()
    {
        data = new RecordVideoData();
        data.fansNum = recordStateModel.CharacterFans;
        data.isMy = true;
        data.showName = globalData.curRoleInfos.name;
    }
   
    private void InitRankDatas()
    {
        // Copies the stored ranking into a new list so the insertion below leaves VideoData's list
        // untouched. It puts the player entry at its previous rank and shows the first 100.
        // Example: CharacterLastIndex 7 puts the player at slot 6 and pushes the entry there to
        // slot 7. The combined list needs at least 100 entries and the scene at most 100 row
        // items, or GetRange or the indexing fails.
        var items = m_GymParent.GetComponentsInChildren<RankItemButton>();
        var oldData = videoData.AllVideosData.rankVideoData;
        var newData = new List<RecordVideoData>();
        for (int i = 0; i < oldData.Count; i++)
        {
            newData.Add(oldData[i]);
        }
            newData.Insert (recordStateModel.CharacterLastIndex - 1, data);
        var showData = newData.GetRange(0, 100);
        for (int i = 0; i < items.Length; i++)
        {
            // Every row, the one at the new rank's slot included, shows its position plus one
            // until ShowRankAnim moves and relabels the rows.
            if ((VideoData.Instance.CharacterCurIndex-1) == i) {
                items[i].Index = VideoData.Instance.CharacterCurIndex;
                items [i].SetData (showData [i]);
            } else {
                items[i].Index = i + 1;
                items[i].SetData(showData[i]);
            }
        }
    }

    private void OnCountryChanged(string key)
    {
        // Runs for every closed popup but acts only for the country picker. It swaps the flag on
        // the player's gym row and rebuilds the country rows so the new country name and icon
        // appear.
        if(key == "SelectCountryPopup")
        {
            var items = m_GymParent.GetComponentsInChildren<RankItemButton>();
            for (int i = 0; i < items.Length; i++) {
                if (items [i].ItemData.isMy) {
                    CocoSprite.SetSprite(items [i].flagImage, CountryJsonData.Instance.GetRecordCountryIcon());
                    break;
                }
            }
            InitCountryDatas();
        }
    }

    private void InitCountryDatas()
    {
        // Builds the country rows the way InitRankDatas builds the gym rows: it copies the saved
        // list, inserts the player's country at CountryLastIndex and labels rows by position.
        // CheckLevel runs before curCountryIndex is read. No cap is taken, so the combined list
        // needs at least as many entries as there are row items.
        CountryScoreData.Instance.CheckLevel();
        var items = m_CountryParent.GetComponentsInChildren<CountryItemButtton>();
        var oldData = countryScoreStateModel.CountryDataList;
        var newData = new List<CountryData>();
        for (int i = 0; i < countryScoreStateModel.CountryDataList.Count; i++)
        {
            newData.Add(countryScoreStateModel.CountryDataList[i]);
        }
        CountryData data = new CountryData(CountryJsonData.Instance.GetRecordCountryName(),CountryJsonData.Instance.GetRecordCountryIcon(),recordStateModel.CountryScore,true);
        newData.Insert(recordStateModel.CountryLastIndex - 1, data);
        for (int i = 0; i < items.Length; i++)
        {
            if ((CountryScoreData.Instance.curCountryIndex - 1) == i) {
                items[i].Index = CountryScoreData.Instance.curCountryIndex;
                items[i].SetData(newData[i]);
                // The row at the current country rank is kept in recordButton.
                recordButton = items[i];
            } else {
                items[i].Index = i + 1;
                items[i].SetData(newData[i]);
            }
        }
    }

    private void InitAction()
    {
        // 100 is VideoData's starting rank and the last shown row. In that case the list stays
        // where the Gymnast case reset it, and no animation runs.
        if(VideoData.Instance.CharacterCurIndex == 100)
            return;
        // On a rise the view jumps to the old rank so the climb can be watched; otherwise it jumps
        // straight to the current rank.
        var jumpIndex = VideoData.Instance.isLevelup ? recordStateModel.CharacterLastIndex : VideoData.Instance.CharacterCurIndex;
        curIndex = VideoData.Instance.CharacterCurIndex;
        lastIndex = recordStateModel.CharacterLastIndex;
        // The ScrollRect is off while the tween drives the content, so drag and inertia do not
        // fight it; the completion handler turns it back on.
        m_ScrollRect.enabled = false;
        scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
        content_Height = content.rect.height;
        cellsizeY = m_GridLayout.cellSize.y;
        spacingY = m_GridLayout.spacing.y;
        minY = 0;
        maxY = content_Height - scroll_Height;
        content.SetLocal_Y(-content_Height / 2);

        // Example: cellsizeY 100 and jumpIndex 10 give 100 * 9 + 50 = 950, which is then clamped
        // between 0 and the content height minus the view height.
        float moveValue = cellsizeY * (jumpIndex - 1) + cellsizeY / 2;
        moveValue = Mathf.Clamp(moveValue, minY, maxY);
        LeanTween.moveLocalY(content.gameObject, moveValue, 1.0f).setOnComplete(()=>{
            m_ScrollRect.enabled = true;
            // Only a changed rank animates; on a rise the level-up particles and firework sound
            // play first.
            if(curIndex != lastIndex){
                if(VideoData.Instance.isLevelup){
                    m_LevelupPar.Play();
                    CocoAudio.PlaySound("sound_effect/firework");
                }
                StartCoroutine(ShowRankAnim());
            }
        });
    }

    IEnumerator ShowRankAnim()
    {
        // Slides the player's row from the old rank to the new one and shifts each row in between
        // one cell the other way, with touch input off. Example of a rise from 10 to 5: the player
        // row moves up 5 cells in 0.5 s, rows 5 to 9 each move down one cell and become 6 to 10,
        // and the player row becomes 5. Labels change only after the tweens end.
        CocoMainController.Instance.TouchEnable = false;
        scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
        content_Height = content.rect.height;
        cellsizeY = m_GridLayout.cellSize.y;
        spacingY = m_GridLayout.spacing.y;
        minY = 0;
        maxY = content_Height - scroll_Height;
        Dictionary<int,RankItemButton> needUpdateIndexItems = new Dictionary<int,RankItemButton>();
        // The player's entry was inserted at the old rank, so its row is the child at that index.
        var myRank = content.GetChild(recordStateModel.CharacterLastIndex - 1).GetComponent<RankItemButton>();
        // Higher Y is higher on screen, so a rise (old index above new) adds cells and a fall
        // subtracts them.
        float mposy = myRank.transform.localPosition.y + 
            (recordStateModel.CharacterLastIndex - VideoData.Instance.CharacterCurIndex) * cellsizeY;
        // Keyed by the label each row ends with; the keys stay distinct because RankInRange leaves
        // out the player's old slot.
        needUpdateIndexItems.Add(VideoData.Instance.CharacterCurIndex, myRank);
        // 0.1 seconds per rank crossed.
        var animtime = Mathf.Abs(recordStateModel.CharacterLastIndex - VideoData.Instance.CharacterCurIndex) * 0.1f;

        // The row swells to 1.05 for 0.3 seconds before it moves, and shrinks back when its move
        // ends.
        LeanTween.scale(myRank.gameObject, Vector3.one * 1.05f, 0.3f);
        yield return new WaitForSeconds(0.3f);

        LeanTween.moveLocalY(myRank.gameObject, mposy, animtime).setEase(LeanTweenType.easeInOutQuart).onComplete = () =>
        {
            LeanTween.scale(myRank.gameObject, Vector3.one, 0.06f);
        };
        for (int i = 0; i < 100; i++)
        {
            int showIndex = i + 1;
            if (RankInRange(showIndex))
            {
                RankItemButton rankItem = content.GetChild(i).GetComponent<RankItemButton>();
                // On a rise the rows in between drop one cell and their rank grows by one; on a
                // fall they rise one cell and their rank shrinks by one. Example of a fall from 5
                // to 8: rows 6, 7 and 8 become 5, 6 and 7.
                int repair = (recordStateModel.CharacterLastIndex > VideoData.Instance.CharacterCurIndex) ? 1 : -1;
                float posy = rankItem.transform.localPosition.y - repair * cellsizeY;
                int index = showIndex + repair;
                needUpdateIndexItems.Add(index, rankItem);
                LeanTween.moveLocalY(rankItem.gameObject, posy, animtime);
            }
        }
        // Scrolls the view to the new rank with the same formula and clamp as InitAction, timed
        // with the row moves.
        var needMoveY = cellsizeY * (VideoData.Instance.CharacterCurIndex - 1) + cellsizeY / 2;
        needMoveY = Mathf.Clamp(needMoveY, minY, maxY);
        LeanTween.moveLocalY(content.gameObject, needMoveY, animtime).setEase(LeanTweenType.easeInOutQuart);
        yield return new WaitForSeconds(animtime);
        // 延迟操作不可能变化了的item.
        foreach (int key in needUpdateIndexItems.Keys)
        {
            needUpdateIndexItems[key].Index = key;
            needUpdateIndexItems[key].SetNumber();
        }
        // Input returns and the new rank becomes the last one, so reopening the popup does not
        // replay this climb.
        CocoMainController.Instance.TouchEnable = true;
        VideoData.Instance.isLevelup = false;
        recordStateModel.CharacterLastIndex = VideoData.Instance.CharacterCurIndex;
        GameCenterData.Instance.SetLeagueAchievements(VideoData.Instance.CharacterCurIndex);
    }

    /// <summary>
    /// Country version of ShowRankAnim using curIndex and lastIndex set in InitCountryAction. A rise also
    /// shows the contest score gain and a particle on the player's row.
    /// </summary>
    IEnumerator ShowCountryAnim()
    {
        CocoMainController.Instance.TouchEnable = false;
        scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
        content_Height = content.rect.height;
        cellsizeY = m_GridLayout.cellSize.y;
        spacingY = m_GridLayout.spacing.y;
        minY = 0;
        maxY = content_Height - scroll_Height;
        Dictionary<int,CountryItemButtton> needUpdateIndexItems = new Dictionary<int,CountryItemButtton>();
        // Found by the old rank; this relies on the sibling order that the SetSiblingIndex call
        // below keeps in step with the ranks.
        myRank = content.GetChild(lastIndex - 1).GetComponent<CountryItemButtton>();
        // Only a rise shows the score gain and spawns a particle parented to the player's row.
        if (lastIndex > curIndex) {
            myRank.m_UpScore.gameObject.SetActive(true);
            myRank.m_UpScore.text = "+" + globalData.CurContestScore;
            par = CocoLoad.Instantiate ("CountryUpParicle", myRank.transform);
            ps = par.GetComponent<ParticleSystem> ();
            ps.Play ();
        }

        float mposy = myRank.transform.localPosition.y + (lastIndex - curIndex) * cellsizeY;
        needUpdateIndexItems.Add(curIndex, myRank);
        var animtime = Mathf.Abs(lastIndex - curIndex) * 0.1f;

        LeanTween.scale(myRank.gameObject, Vector3.one * 1.05f, 0.3f);
        yield return new WaitForSeconds(0.3f);

        LeanTween.moveLocalY(myRank.gameObject, mposy, animtime).setEase(LeanTweenType.easeInOutQuart).onComplete = () =>
        {
            LeanTween.scale(myRank.gameObject, Vector3.one, 0.06f);
        };
        for (int i = 0; i < 194; i++)
        {
            int showIndex = i + 1;
            if (RankInRange(showIndex))
            {
                CountryItemButtton rankItem = content.GetChild(i).GetComponent<CountryItemButtton>();
                int repair = (lastIndex > curIndex) ? 1 : -1;
                float posy = rankItem.transform.localPosition.y - repair * cellsizeY;
                int index = showIndex + repair;
                needUpdateIndexItems.Add(index, rankItem);
                LeanTween.moveLocalY(rankItem.gameObject, posy, animtime);
            }
        }
        var needMoveY = cellsizeY * (curIndex - 1) + cellsizeY / 2;
        needMoveY = Mathf.Clamp(needMoveY, minY, maxY);
        LeanTween.moveLocalY(content.gameObject, needMoveY, animtime).setEase(LeanTweenType.easeInOutQuart);
        yield return new WaitForSeconds(animtime);
        foreach (int key in needUpdateIndexItems.Keys)
        {
            needUpdateIndexItems[key].Index = key;
            needUpdateIndexItems[key].SetNumber();
        }
        CocoMainController.Instance.TouchEnable = true;
        // Blinks the score text by ping-ponging its alpha between 0 and 1 in 0.5-second legs for
        // five loops, then leaves it opaque.
        LeanTween.value(myRank.m_UpScore.gameObject, t => { myRank.m_UpScore.color = new Color(1.0f, 1.0f, 1.0f, t); }, 0.0f, 1.0f, 0.5f)
            .setLoopCount(5)
            .setLoopPingPong()
            .setOnComplete(() => { myRank.m_UpScore.color = new Color(1.0f, 1.0f, 1.0f, 1.0f); });
        // Moves the player's row to its new child position so the next run finds it by rank.
        myRank.transform.SetSiblingIndex(CountryScoreData.Instance.curCountryIndex - 1);
        recordStateModel.CountryLastIndex = CountryScoreData.Instance.curCountryIndex;
        // On the first completed show, the hand hint appears 1.5 seconds after the animation.
        if(recordStateModel.ShowCompleteTimes == 1)
        {
            yield return new WaitForSeconds(1.5f);
            handTip.SetActive(true);
        }
    }

    private bool RankInRange(int rank)
    {
        // True for ranks from the lower to the higher of curIndex and lastIndex, inclusive, except
        // lastIndex itself, which is the player's own row. Example: curIndex 5 and lastIndex 10
        // give 5 to 9; curIndex 8 and lastIndex 5 give 6 to 8. Equal indices match no rank.
        var toValue = Mathf.Max(curIndex, lastIndex);
        var fromValue = Mathf.Min(curIndex, lastIndex);
        return rank != lastIndex && (rank <= toValue && rank >= fromValue);
    }

    private void InitCountryAction()
    {
        // Country counterpart of InitAction: it always jumps to the old rank, has no early return,
        // and reads the ranks from CountryScoreData and the record model.
        curIndex = CountryScoreData.Instance.curCountryIndex;
        lastIndex = recordStateModel.CountryLastIndex;
        m_ScrollRect.enabled = false;
        scroll_Height = m_ScrollRect.GetComponent<RectTransform>().rect.height;
        content_Height = content.rect.height;
        cellsizeY = m_GridLayout.cellSize.y;
        spacingY = m_GridLayout.spacing.y;
        minY = 0;
        maxY = content_Height - scroll_Height;
        content.SetLocal_Y(-content_Height / 2);

        float moveValue = cellsizeY * (lastIndex - 1) + cellsizeY / 2;
        moveValue = Mathf.Clamp(moveValue, minY, maxY);
        LeanTween.moveLocalY(content.gameObject, moveValue, 1.0f).setOnComplete(()=>{
            m_ScrollRect.enabled = true;

            if(curIndex != lastIndex){
                StartCoroutine(ShowCountryAnim());
            }
        });
    }

    protected void ClosePopup()
    {
        // Final step of closing, normally reached from CloseBtnClick's tween. The dress-up guide
        // signal, when requested, is dispatched before the close signal.
        globalData.curMapPopupStatus = IsPopUpEnum.UnPop;
        m_Mask.SetActive(false);
        m_LastCategoryBtn = null;
        UnSubscribeFromBackButtonEvent();
        // myRank is set only once a country animation has run.
        if(myRank != null) {
            myRank.m_UpScore.gameObject.SetActive (false);  
        }

        CocoFlurry.TimeEnd("Leaderboard_duration_unlocked");
        if(isStoryToClose)
            this.GuideToEnterSceneSignal.Dispatch(CocoSceneID.Dressup);
        rankCloseSignal.Dispatch();
    }

    private void ShowRankStory()
    {
        // Plays a story at most once each for completed-show counts 1, 3 and 4. The persisted flag
        // is written before the coroutine starts, so closing the popup midway does not replay it.
        switch (recordStateModel.ShowCompleteTimes)
        {
            case 1:
                if(!recordStateModel.HasKey("RankStoryFirst")){
                    recordStateModel.SetData("RankStoryFirst", 1);
                    StartCoroutine(StartStoryFirst());
                }
                break;
            case 3:
			if(!recordStateModel.HasKey("RankStoryThree"))
			{
				recordStateModel.SetData("RankStoryThree", 1);
				StartCoroutine(StartStoryThree());
			}
                break;
            case 4:
                if(!recordStateModel.HasKey("RankStoryFour")){
                    recordStateModel.SetData("RankStoryFour", 1);
                    StartCoroutine(StartStoryFour());
                }
                break;
        }
    }

    private IEnumerator StartStoryFirst()
    {
        // bgButton is shown at full scale during the dialog and hidden after it. The story then
        // switches to the country tab and plays the hint particle on its button, which
        // CloseBtnClick hides.
        bgButton.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(1f);
        string tHead = "judge_02";
        string[] tTexts = new string[] { GameLocalization.Get("txt_tutorial_1_24_mentor"),GameLocalization.Get("txt_tutorial_1_25_mentor")};
        CocoStoryDialogDataModel tDialog = CocoStoryDialogDB.GeneralLeft(tHead, tTexts);
        tDialog.buttonEnable = false;
        tDialog.tipEnable = true;
        tDialog.hasMask = true;
        tDialog.backEvent = true;
        tDialog.autoClose = true;
        yield return StartCoroutine(CocoStoryDialogManager.Instance.ShowDialog(tDialog));
        bgButton.transform.localScale = Vector3.zero;
        OnCategoryBtnClick(m_CountryCategoryBtn);
        m_CountryBtnPar.Play();
    }

    private IEnumerator StartStoryThree()
    {
        bgButton.transform.localScale = Vector3.one;
        yield return new WaitForSeconds (2f);
        CocoFlurry.LogEvent("Story_3_Start");
        string tHead = globalData.GetRoleName();
        string[] tTexts = new string[] { GameLocalization.Get("txt_story_3_1_player")};
        CocoStoryDialogDataModel tDialog = CocoStoryDialogDB.GeneralRight(tHead, tTexts);
        tDialog.buttonEnable = false;
        tDialog.tipEnable = true;
        tDialog.hasMask = true;
        tDialog.backEvent = true;
        tDialog.autoClose = true;
        yield return StartCoroutine(CocoStoryDialogManager.Instance.ShowDialog(tDialog));

        tHead = "judge_02";
        tTexts = new string[] {GameLocalization.Get("txt_story_3_2_mentor") };
        tDialog = CocoStoryDialogDB.GeneralLeft(tHead, tTexts);
        tDialog.buttonEnable = false;
        tDialog.tipEnable = true;
        tDialog.hasMask = true;
        tDialog.backEvent = true;
        tDialog.autoClose = true;

        yield return StartCoroutine(CocoStoryDialogManager.Instance.ShowDialog(tDialog));
        bgButton.transform.localScale = Vector3.zero;

    }

    private IEnumerator StartStoryFour()
    {
        // Plays a two-sided chat. When the callback reports index 1 of tDialog2, that line's
        // button is enabled and hooked to the ClosePopup overload below, and the listener is
        // removed once the chat ends.
        bgButton.transform.localScale = Vector3.one;
        yield return new WaitForSeconds(2f);
        CocoFlurry.LogEvent("Story_4_Start");
        string tHead = "judge_02";
        string[] tTexts = new string[] {GameLocalization.Get("txt_story_4_1_mentor"),GameLocalization.Get("txt_story_4_3_mentor") };
        CocoStoryDialogDataModel tDialog1 = CocoStoryDialogDB.GeneralRight(tHead, tTexts);
        tDialog1.buttonEnable = false;
        tDialog1.tipEnable = true;
        tDialog1.hasMask = true;
        tDialog1.backEvent = true;
        tDialog1.autoClose = true;
        tHead = globalData.GetRoleName();
        tTexts = new string[] {GameLocalization.Get("txt_story_4_2_player"), GameLocalization.Get("txt_story_4_4_player") };
        CocoStoryDialogDataModel tDialog2 = CocoStoryDialogDB.GeneralLeft(tHead, tTexts);
        tDialog2.buttonEnable = false;
        tDialog2.tipEnable = true;
        tDialog2.hasMask = true;
        tDialog2.backEvent = true;
        tDialog2.autoClose = true;
        //Invitation
        CocoUINormalButton btn = null;
        yield return StartCoroutine(CocoStoryDialogManager.Instance.ShowChatDialog(tDialog1, tDialog2, (pIndex, pDialogButtonData, pItemControl) => {
            if (pIndex == 1 && pDialogButtonData == tDialog2)
            {
                pItemControl.button.enabled = true;
                btn = pItemControl.button.gameObject.GetComponent<CocoUINormalButton>();
                btn.uiButtonClickSignal.AddListener(ClosePopup);
            }
        }));
        if (btn != null) {
            btn.uiButtonClickSignal.RemoveListener(ClosePopup);
        }
        bgButton.transform.localScale = Vector3.zero;
    }

    private void ClosePopup(CocoUINormalButton pBtn) {
        // Reacts only to the button named StoryButton. isStoryToClose is set after CloseBtnClick,
        // which still works because ClosePopup reads it only when the closing tween completes.
        if (pBtn.gameObject.name == "StoryButton") {
            GameFlurry.m_SpecialSceneEntryFrom = SceneEntryFrom.From_Invite_Click;
            CloseBtnClick();
            isStoryToClose = true;
        }
    }
     

    #region 对战排名 PopEntry 与 PopAction
    [Inject]
    public ZenmeNia.CocoGlobalRecordModel GlobalRecordModel { get; set; }

    private void PopupEntryEvent()
    {
        // Logs the analytics event with the session's play duration and session number.
        Dictionary<string, object> tDict = new Dictionary<string, object>();
        tDict.Add("Game_Duration", GlobalRecordModel.GameDuration);
        tDict.Add("Session_Number", GlobalRecordModel.SessionNumber);
        CocoFlurry.LogEvent("Leaderboard_duration_unlocked", tDict);
    }
    #endregion

    [Inject]
    public BackButtonService backButtonService{ get; set; }
    
    #region IBackButtonListener implementation
    public void SubscribeToBackButtonEvent()
    {
        backButtonService.AddListener(this);
    }
    
    public void UnSubscribeFromBackButtonEvent()
    {
        backButtonService.RemoveListener(this);
    }
    
    public bool HandleBackButtonPress()
    {
        return this.OnBackButtonPress();
    }
    
    protected virtual bool OnBackButtonPress()
    {
        // Touch is off during rank animations, so a back press then is swallowed without closing.
        // Returning true in both cases marks the press as handled.
        if (!CocoMainController.Instance.TouchEnable)
        {
            return true;
        }
        CloseBtnClick();
        return true;
    }
    #endregion
}
