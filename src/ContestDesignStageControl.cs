/*
 * The stage-design screen, with a tab strip for five categories (Music, Decorate, Floor, Wall,
 * Roof) and an item list whose clicks swap the matching prefab under m_SceneRoot. Start calls
 * Init, which gives each category item 1 in m_PartyDict, writes the prefab names to
 * contestData.m_CurDanceStageData, builds the tabs and selects Music in code, which loads its
 * items through the UpdateItemList coroutine. Each item change updates m_PartyDict and saves the
 * stage data again, so the shared ContestData keeps the prefab names of the current picks. The
 * step signal shows this screen's UI only for the DesignStage step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using System;
using TabTale;
using Game;


public class ContestDesignStageControl : GameView
{
    [SerializeField]
    private CocoScrollControl m_ScrollCategory;
    [SerializeField]
    private CocoScrollControl m_ScrollItem;

    [SerializeField]
    private Transform m_SceneRoot;

    [SerializeField]
    private GameObject m_SceneDecorate;
    [SerializeField]
    private GameObject m_wall;
    [SerializeField]
    private GameObject m_SceneFloor;
    [SerializeField]
    private GameObject m_SceneRoof;
    public GameObject m_Scene_music;

    private Game.ContestCategoryButton m_SelectedCategoryButton;
    private ContestItemButton m_SelectedItemButton;

    public System.Action<Game.ContestCategoryButton> OnSelectCategory;
    /// <summary>
    /// Starts as an empty lambda, so OnItemClick can invoke it without a null check.
    /// </summary>
    public Action<ContestItemButton> onItemClick = (t) =>
    {

    };

    /// <summary>
    /// The picked item index per category, counted from 1. InitScene adds a key for each category
    /// that InitCategories shows, and LoadItems reads it with the indexer, so a shown category
    /// without a key would throw.
    /// </summary>
    private Dictionary<ContestCategory, int> m_PartyDict;
    public Dictionary<ContestCategory, int> PartyDict
    {
        get
        {
            return m_PartyDict;
        }
    }

    //抽出的物体
    [SerializeField]
    private GameObject environmentParent;  
    [SerializeField]
    private GameObject homeButton;
    [SerializeField]
    private GameObject nextStepButton;
    [SerializeField]
    private GameObject designStageMainUIPanel;

    [Inject]
    public ContestStepControlSignal stepSignal { get; set; }
    [Inject]
    public ContestData contestData { get; set; }

    [Inject]
    public GameGlobalData globalData { get; set; }

    /// <summary>
    /// The next button stays at scale zero until the first item click. After that, PartyStepCommond
    /// uses this flag to restart its pulse.
    /// </summary>
    private bool haveShowNextButton = false;

    protected override void AddListeners()
    {
        stepSignal.AddListener(PartyStepCommond);
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        stepSignal.RemoveListener(PartyStepCommond);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        this.Init();
    }

    public void Init()
    {
        // InitScene has to run first: selecting Music in InitCategories leads to LoadItems, which
        // reads m_PartyDict.
        InitScene();
        InitCategories();
        if(m_Scene_music != null)
        {
            CocoAudio.PlayTargetSound(m_Scene_music,true);
        }   
        haveShowNextButton = false;
        nextStepButton.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// 保存整个场景的状态
    /// </summary>
    private void InitScene()
    {
        m_PartyDict = new Dictionary<ContestCategory, int>();
        m_PartyDict.Add(ContestCategory.Floor, 1);
        m_PartyDict.Add(ContestCategory.Decorate, 1);
        m_PartyDict.Add(ContestCategory.Wall, 1);
        m_PartyDict.Add(ContestCategory.Roof, 1);
        m_PartyDict.Add(ContestCategory.Music, 1);

        // The stage data is saved here too, so contestData holds the default picks even if the
        // player changes nothing.
        contestData.m_CurDanceStageData = SaveSceneData();
        // Later contest steps reach the stage through this root.
        contestData.StageParent = m_SceneRoot.gameObject;
    }

    private void InitCategories()
    {
        List<ContestCategory> categorys = new List<ContestCategory>() {
            ContestCategory.Music,//music
            ContestCategory.Decorate,//environment
            ContestCategory.Floor,//stage
            ContestCategory.Wall,//_cabinet
            ContestCategory.Roof,//light
        };

        foreach (ContestCategory item in categorys)
        {
            Game.ContestCategoryButton ccb = Game.ContestCategoryButton.Create(item, m_ScrollCategory.GridGroup.transform);
            ccb.onCategoryClick = this.OnCategoryClick;
            ccb.flurryKey = item.ToString();
            if (ccb.category == ContestCategory.Music)
            {
                // Only Music is selected in code, so its items are listed as soon as the screen
                // opens.
                OnAutoCategoryClick(ccb);
            }

        }
        m_ScrollCategory.InitSize();
    }

    /// <summary>
    /// 更新 商品栏 物品的列表
    /// </summary>
    private IEnumerator UpdateItemList(ContestCategory category)
    {
        // Touch and scrolling stay off while the list is swapped and come back on after the new
        // items have had a frame to lay out.
        CocoMainController.Instance.TouchEnable = false;
        m_ScrollItem.ScrollRect.enabled = false;
        //if they isn't first
        if (m_SelectedCategoryButton != null)
        {
            // The caller sets m_SelectedCategoryButton before starting this coroutine, so this
            // branch runs on each call. The grid slides down 768 units over 0.3 s, the coroutine
            // waits out the same 0.3 s, and then the old buttons are cleared.
            CCAction.MoveLocalY(m_ScrollItem.GridGroup.gameObject, -768f, 0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            m_ScrollItem.Clear();
            yield return new WaitForEndOfFrame();
        }



        LoadItems(category);

        yield return new WaitForEndOfFrame();
        m_ScrollItem.ScrollRect.enabled = true;
        CocoMainController.Instance.TouchEnable = true;
    }

    private void LoadItems(ContestCategory category)
    {
        m_ScrollItem.GridGroup.SetInfo(category.GetGridInfo());
        int count = category.GetCount();

        // Items are numbered from 1 to count. For Music that is 1 to 5, and for the other four
        // categories 1 to 4.
        for (int i = 1; i <= count; i++)
        {
            int index = i;
            ContestItemButton cib = ContestItemButton.Create(category, index, m_ScrollItem.GridGroup.transform);
            cib.onItemClick = this.OnItemClick;

            // The key has an empty first field, so Floor item 2 gives "_Floor_002". It names the
            // button and serves as its lock key.
            string RVKey = category.GetRVKey(index);
            cib.name = RVKey;
            cib.flurryKey = RVKey;
            // The same pattern holds in every category: item 2 is locked behind a rewarded video,
            // item 4 behind a purchase, and the rest are open.
            CocoLockType cocoLockType = index == 2 ? CocoLockType.RV : index == 4 ? CocoLockType.IAP : CocoLockType.Non;
            cib.SetLockState(cocoLockType, RVKey);


            // The button whose index matches the saved pick starts selected and becomes the
            // current item button.
            if (index == m_PartyDict[category])
            {
                cib.Selected = true;
                m_SelectedItemButton = cib;
            }
        }

        m_ScrollItem.InitSize();
        m_ScrollItem.SetGridEnable(true);
    }

    /// <summary>
    /// Clicking the tab that is already selected does nothing. Otherwise the old tab is deselected,
    /// listeners are told, and the item list reloads.
    /// </summary>
    private void OnCategoryClick(Game.ContestCategoryButton button)
    {
        if (button == m_SelectedCategoryButton)
            return;
        if (m_SelectedCategoryButton != null)
        {
            m_SelectedCategoryButton.Selected = false;

        }
        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;
        if (OnSelectCategory != null)
            OnSelectCategory(button); //通知ScenePicking

        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
    }

    /// <summary>
    /// Has the same steps as OnCategoryClick, but InitCategories calls it in code rather than on a
    /// tap.
    /// </summary>
    private void OnAutoCategoryClick(Game.ContestCategoryButton button)
    {
        if (button == m_SelectedCategoryButton)
            return;
        if (m_SelectedCategoryButton != null)
        {
            m_SelectedCategoryButton.Selected = false;

        }
        m_SelectedCategoryButton = button;
        m_SelectedCategoryButton.Selected = true;

        if (OnSelectCategory != null)
            OnSelectCategory(button); //通知ScenePicking

        StartCoroutine(UpdateItemList(m_SelectedCategoryButton.category));
    }

    private void OnItemClick(ContestItemButton button)
    {
        //显示下一步按钮
        if(!haveShowNextButton)
        {
            haveShowNextButton = true;
            // The first item click pops the button in over 0.3 s with an elastic ease. It then
            // pulses between scale 1 and 1.1, once per second, as a ping-pong loop.
            LeanTween.scale(nextStepButton, Vector3.one, 0.3f).setEase(LeanTweenType.easeOutElastic).onComplete = ()=>{
                LeanTween.scale(nextStepButton, Vector3.one * 1.1f, 1).setLoopPingPong().setDelay(0.3f);
            };
        }
        
        // Clicking the item that is already picked still reveals the next button above, but
        // changes nothing else.
        if (m_SelectedItemButton == button)
        {
            return;
        }
        if (m_SelectedItemButton != null)
            m_SelectedItemButton.Selected = false;
        m_SelectedItemButton = button;
        m_SelectedItemButton.Selected = true;
        // SetScene runs before onItemClick, so listeners see the new prefab and the saved stage
        // data.
        SetScene(button.m_Category, button.m_index);

        onItemClick(button);
        // Items 2 and 4 are the locked slots from LoadItems. Picking either one, in any category,
        // sets its floorRvUse flag.
        if(button.m_index == 2)
        {
            globalData.floorRvUse[0] = true;
        }
        if(button.m_index == 4)
        {
            globalData.floorRvUse[1] = true;
        }
    }

    private void SetScene(ContestCategory category, int index)
    {
        // For example, Floor with index 3 gives "Contest_Scene/gym_stage_003".
        string resPath = category.GetItemScenePrefabsName(index);

        switch (category)
        {
           
            case ContestCategory.Decorate:
                Replace(ref m_SceneDecorate, resPath);
                break;
            case ContestCategory.Wall:
                Replace(ref m_wall, resPath);
                break;
            case ContestCategory.Floor:
                Replace(ref m_SceneFloor, resPath);
                break;
            case ContestCategory.Roof:
                Replace(ref m_SceneRoof, resPath);
                break;
            case ContestCategory.Music:
                Replace(ref m_Scene_music, resPath);
                // Replace destroyed the old music object, so the new one is started here on a
                // loop.
                CocoAudio.PlayTargetSound(m_Scene_music, true);
                break;
        }

        if (m_PartyDict.ContainsKey(category))
            m_PartyDict[category] = index;


        contestData.m_CurDanceStageData = SaveSceneData();

        // Non-music changes block touch for 1 second, the same time Replace keeps the old prefab
        // alive while it fades out.
        if (category != ContestCategory.Music)
        {
            CocoMainController.Instance.TouchEnable = false;
            StartCoroutine(CocoWait.WaitForTime(1f, () =>
            {
                CocoMainController.Instance.TouchEnable = true;
            }));
        }
    }



    /// <summary>
    /// Takes the field by ref so that the field itself ends up pointing at the new instance. The
    /// old object's fade is closed, the object is destroyed, and the new prefab is loaded under
    /// m_SceneRoot, named after its path, and faded in.
    /// </summary>
    private void Replace(ref GameObject obj, string path)
    {
        
        if (obj != null)
        {
            var oldFade = obj.GetComponentInChildren<ShowModelFadeView>();
            if(oldFade!= null)
            {
                oldFade.Close();
            }
            
            // The ref parameter is the field, so this is true only for the music slot. Music is
            // destroyed at once so two tracks never overlap; other props live one more second to
            // finish fading.
            if(obj == m_Scene_music)
                Destroy(obj);
            else 
                Destroy(obj, 1);
        }

        obj = CocoLoad.Instantiate(path, m_SceneRoot, CocoLoad.TransStayOption.Non);
        obj.name = path;
        var newFade = obj.GetComponentInChildren<ShowModelFadeView>();
        if(newFade != null)
        {
            newFade.Open();
        }
    }

    private void PartyStepCommond(ContestStep step)
    {
        bool have = step == ContestStep.DesignStage;
        homeButton.SetActive(have);
        nextStepButton.transform.parent.gameObject.SetActive(have);
        // The panel is scaled to zero rather than deactivated when another step is active.
        designStageMainUIPanel.transform.localScale = have ? Vector3.one : Vector3.zero;

        if(have && haveShowNextButton)
        {
            // Returning to this step after the button was revealed cancels its tweens and restarts
            // the pulse from scale 1, without the pop-in.
            LeanTween.cancel(nextStepButton);
            nextStepButton.transform.localScale = Vector3.one;
            LeanTween.scale(nextStepButton, Vector3.one * 1.1f, 1).setLoopPingPong();
        }
    }

    /// <summary>
    /// Builds one prefab name per key of m_PartyDict, in the dictionary's enumeration order. With
    /// the defaults it holds five names ending in "_001", such as "Contest_Scene/gym_stage_001" and
    /// "Contest_Scene/audio_001".
    /// </summary>
    private string[] SaveSceneData()
    {
        string[] sceneData = new string[m_PartyDict.Count];
        int i = 0;
        foreach(var item in m_PartyDict.Keys)
        {
            sceneData[i] = item.GetItemScenePrefabsName(m_PartyDict[item]);
            i++;
        }
        return sceneData;
    }

   
    
}
