/*
 * Lets the player pick a contest effect category and then an effect item, and spawns that effect
 * into the scene. Category buttons under the category root call OnCategoryClick, which marks the
 * button and has SetLayer slide the matching item layer in while the old layer slides out. The
 * item buttons of that layer then call OnItemClick, which instantiates the effect under
 * effectParent, keeps it in showEffectDic under a slot key, plays its particles and sound, and
 * raises OnSelectEffect. The guide hand sits on the body-effect button at start, moves to the
 * first child of each layer that slides in, and hides once an effect is picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using TabTale;
using Game;

public class ContestEffectControl : GameView
{
    [SerializeField]
    GameObject m_BodyEffect;

    [SerializeField]
    GameObject m_SceneEffect;

    [SerializeField]
    GameObject m_SceneLight;

    [SerializeField]
    GameObject m_Interactive;

    [SerializeField]
    GameObject m_CategoryRoot;

    [Inject]
    public CocoRoleControl roleControl { get; set; }

    GameObject m_SelectedLayer;
    Game.ContestCategoryButton m_SelectedCategoryButton;

    /// <summary>
    /// Spawned effects by slot key. Scene-effect and interactive items get one key per item, while
    /// body effects and scene lights share one key per category. The dictionary is created in
    /// AddListeners and emptied in RemoveListeners, so it exists only after listeners have been
    /// added.
    /// </summary>
    private Dictionary<string, GameObject> showEffectDic;

    [SerializeField]
    private Transform effectParent;

    /// <summary>
    /// Raised with the category and item index after an effect object was spawned. It is not raised
    /// when loading gives no object or when a duplicate click is ignored.
    /// </summary>
    public Action<ContestCategory, int> OnSelectEffect;

    #region Hand Guide

    [SerializeField]
    private GameObject GuideHand;

    Game.ContestCategoryButton danceeffectButton;
    #endregion

    private Coroutine m_MoveCoroutine;

    protected override void AddListeners()
    {
        showEffectDic = new Dictionary<string, GameObject>();
        base.AddListeners();
    }

    protected override void RemoveListeners()
    {
        // Destroys each effect that is still alive before clearing, so spawned effects don't
        // outlive this view. Entries whose object is already gone are skipped.
        foreach (var item in showEffectDic.Values)
        {
            if (item != null)
            {
                GameObject.Destroy(item);
            }
        }
        showEffectDic.Clear();
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        Init();
        // 300 is the same local x that ContestPlayDanceUIControl.HideProgress slides its effect
        // panel to.
        CCPosition.SetLocal_X(transform, 300);
    }

    public void Init()
    {
        InitCategories();
    }

    private void InitCategories()
    {
        var buttons = m_CategoryRoot.GetComponentsInChildren<Game.ContestCategoryButton>();
        foreach (var btn in buttons)
        {
            // Every category button reports to OnCategoryClick. The guide hand goes to the
            // BodyEffect button, or to the last one found if there are several.
            btn.onCategoryClick = OnCategoryClick;
            if (btn.category == ContestCategory.BodyEffect)
            {
                danceeffectButton = btn;
                ShowHandGuide(btn.transform);
            }
        }
    }

    private GameObject GetLayer(ContestCategory category)
    {
        // Maps each category to its serialized layer; any other value gives null.
        switch (category)
        {
            case ContestCategory.BodyEffect:
                return m_BodyEffect;
            case ContestCategory.SceneEffect:
                return m_SceneEffect;
            case ContestCategory.SceneLight:
                return m_SceneLight;
            case ContestCategory.Interactive:
                return m_Interactive;
            default:
                return null;
        }
    }

    private void OnCategoryClick(Game.ContestCategoryButton button)
    {
        // Clicking the button that is already selected does nothing. Otherwise the old button is
        // unselected before the new one is marked, so only one shows as selected.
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

        SetLayer(button.category);
    }

    private void SetLayer(ContestCategory category)
    {
        GameObject layer = GetLayer(category);
        // GetLayer returns null for an unknown category. If no layer is selected yet, the two
        // nulls compare equal and nothing happens. A selected layer still sliding out for another
        // switch is switched back to, which calls off that switch.
        if (layer == m_SelectedLayer && (layer == null || !LeanTween.isTweening(layer)))
        {
            return;
        }

        float totalTime = 0f;
        const float moveInTime = 0.3f;
        const float moveOutTime = 0.3f;

        if (m_SelectedLayer != null)
        {
            LeanTween.cancel(m_SelectedLayer);
            // Slide-out time scales with the distance left to x 131 over a full 130-unit trip. A
            // layer at x 0 takes 131/130 × 0.3 ≈ 0.30 s, and one already at x 65 takes about 0.15
            // s.
            float moveOutFrom = Mathf.Abs(m_SelectedLayer.transform.localPosition.x - 131) / 130.0f * moveOutTime;
            LeanTween.moveLocalX(m_SelectedLayer, 131, moveOutFrom).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
                {
                    m_SelectedLayer.gameObject.SetActive(false);
                    m_SelectedLayer = layer;
                    layer.transform.SetLocal_X(131);
                    layer.gameObject.SetActive(true);
                    LeanTween.moveLocalX(layer, 0f, moveInTime).setEase(LeanTweenType.easeInSine)
                        .onComplete = () =>
                    {
                        ShowHandGuide(layer.transform.GetChild(0));
                    };
                });
            totalTime += moveOutTime + 0.3f;
        }
        else
        {
            // With no layer shown yet there is nothing to slide out, so the new layer is selected
            // and slides in from x 131 straight away.
            m_SelectedLayer = layer;
            layer.transform.SetLocal_X(131);
            layer.gameObject.SetActive(true);
            LeanTween.moveLocalX(layer, 0f, moveInTime).setEase(LeanTweenType.easeInSine)
                .onComplete = () =>
                {
                    ShowHandGuide(layer.transform.GetChild(0));
                };
            totalTime += moveInTime;
        }

        totalTime += 0.1f;

        var buttons = layer.GetComponentsInChildren<ContestEffectButton>();
        // Each item button found under the new layer now reports its clicks to OnItemClick.
        foreach (var btn in buttons)
        {
            btn.onEffectClick = OnItemClick;
        }
    }

    private IEnumerator showGuide(float time)
    {
        yield return new WaitForSeconds(time);
    }

    /// <summary>
    /// 点击选中特效图标，展示特效
    /// </summary>
    /// <param name="category">类型</param>
    /// <param name="index">索引</param>
    private void OnItemClick(ContestCategory category, int index)
    {
        string itemName = string.Empty;
        //根据特效类型保存特效物体
        if (category != ContestCategory.SceneLight && category != ContestCategory.BodyEffect)
        {
            // Scene effects and interactive items are keyed per item: a category whose int value
            // is 2 with index 3 gives "effect_2_3". A key that still holds a live object makes the
            // click do nothing, so each such item is spawned once.
            itemName = string.Format("effect_{0}_{1}", (int)category, index);
            if (showEffectDic.ContainsKey(itemName) && showEffectDic[itemName] != null)
            {
                return;
            }
        }
        else
        {
            // Body effects and scene lights each have one slot, "handEffect" or "footEffect". The
            // object in that slot is destroyed before the new one is made, so only one of each is
            // shown at a time.
            itemName = category == ContestCategory.BodyEffect ? "handEffect" : "footEffect";
            if (showEffectDic.ContainsKey(itemName) && showEffectDic[itemName] != null)
            {
                Destroy(showEffectDic[itemName]);
            }
        }

        string effectPrefabsName = category.GetItemScenePrefabsName(index);
        // If the prefab gives no object, the method stops here: OnSelectEffect is not raised and
        // the guide hand stays.
        GameObject effectObject = CocoLoad.InstantiateOrCreate(effectPrefabsName, effectParent);
        if (effectObject == null)
            return;
        // Adds or overwrites, so the slot names the newest object.
        if (!showEffectDic.ContainsKey(itemName))
            showEffectDic.Add(itemName, effectObject);
        else showEffectDic[itemName] = effectObject;

        var effects = effectObject.GetComponentsInChildren<ParticleSystem>();
        if (effects != null)
        {
            foreach (var particleSys in effects)
            {
                // Every particle system in the new object is started, including nested ones.
                particleSys.Play();
            }
        }
        var audio = effectObject.GetComponent<AudioSource>();
        if (audio != null)
        {
            CocoAudio.PlayTargetSound(effectObject, false);
        }
        //身体特效跟随角色
        var contestEffect = effectObject.GetComponent<ContestEffect>();
        if (contestEffect != null && contestEffect.flowCharacter)
        {
            contestEffect.Follower = roleControl.CurRole.transform;
        }
        if (OnSelectEffect != null)
        {
            // Listeners such as ContestPlayDanceUIControl record the category and index together
            // with their own frame count.
            OnSelectEffect(category, index);
        }
        //关闭引导
        HideGuideHand();
    }

    #region Effect Guide

    private void ShowHandGuide(Transform target)
    {
        // The hand is reparented under the target and set to its local origin, so it moves along
        // with that target.
        GuideHand.SetActive(true);
        GuideHand.transform.SetParent(target);
        GuideHand.transform.localPosition = Vector3.zero;
    }

    public void HideGuideHand()
    {
        GuideHand.SetActive(false);
    }
    #endregion
}
