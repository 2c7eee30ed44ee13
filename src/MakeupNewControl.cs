/*
 * Extends CocoMakeupControl so item buttons drive painting. A click paints the item at once, and a
 * drag records the button so the painting callbacks can apply it. Each application updates
 * MakeupRoleData, the button selection and a category effect. A paint end rewards the first use of
 * each item with a star signal and records achievements in the makeup scene. Static helpers swap
 * eye and eyebrow textures loaded from Resources.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

public class MakeupNewControl : CocoMakeupControl
{
    [Inject]
    public Game.MakeupItemClickSignal makeupItemClickSignal { set; get; }

    [Inject]
    public Game.MakeupItemDragStartSignal itemDragStartSignal { set; get; }

    [Inject]
    public Game.GameRecordStateModel recordStateModel { set; get; }

    [Inject]
    public GenerateStarSingal generateStarSingal { set; get; }

    [Inject]
    public Game.GameGlobalData gameGlobalData { set; get; }

    private Game.MakeupItemButton m_SelectedButton = null;
    private Game.MakeupItemButton m_CurDragButton = null;

    [SerializeField]
    private Game.MakeupEffectControl m_EffectControl = null;
    [SerializeField]
    private Game.GameMakeupUIControl m_UIControl = null;

    #region Override

    protected override void AddListeners()
    {
        base.AddListeners();
        makeupItemClickSignal.AddListener(OnMakeupItemClick);
        itemDragStartSignal.AddListener(OnItemDragStart);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        makeupItemClickSignal.RemoveListener(OnMakeupItemClick);
        itemDragStartSignal.RemoveListener(OnItemDragStart);
    }

    #endregion
    public void OnMakeupItemClick(Game.MakeupItemButton button)
    {
        SetItemData(button.MakeupItemData);
        // SetItemData runs before this check, so the current item data is updated even when no
        // executor exists.
        if (m_CurrControlExecutor == null)
            return;
        // An item already applied to the role is not painted again.
        if (Game.MakeupRoleData.Instance.ContainsData(button.MakeupItemData))
            return;
        m_CurrControlExecutor.PaintDirectly();
        PlayPaintEndEffect();
        OnItemButtonWork(button);

    }

    private void OnItemDragStart(Game.MakeupItemButton button)
    {
        m_CurDragButton = button;
        SetItemData(button.MakeupItemData);
    }

    public override void PlayPaintEffect()
    {
        base.PlayPaintEffect();
        GetComponentInChildren<MakeupGuideControl>().StopFinger();
        // For ChangeTexture the dragged item counts as applied as soon as painting starts, not when
        // it ends.
        if (m_CurrCategoryData.PaintData.paintType == CocoMakeupPaintType.ChangeTexture)
        {
            // For ChangeTexture, the button recorded at drag start is applied as painting begins.
            OnItemButtonWork(m_CurDragButton);
        }
    }

    public override void PlayPaintEndEffect()
    {
        base.PlayPaintEndEffect();
        if (m_CurrCategoryData.PaintData.paintType == CocoMakeupPaintType.PaintTexture)
        {
        }
        // The history key joins category and index; for example, Lipstick index 4 gives
        // "Lipstick_4", and only its first paint end sends a reward.
        string key = m_CurrItemData.Category.ToString() + "_" + m_CurrItemData.m_Index;

        if (!MakeupHistory.Contains(key))
        {
            MakeupHistory.Add(key);

            int starNum = 3;
            int txtNum = 35;

            // For indexes that are multiples of 3, the stored difficulty value is read: 0 keeps
            // txtNum 35, and any other value sets it to 25. starNum stays 3 in both branches.
            if (m_CurrItemData.m_Index % 3 == 0)
            {
                int isHard = recordStateModel.GetInt(Game.CocoSceneID.Makeup.ToString());
                if (isHard == 0)
                {
                    txtNum = 35;
                    starNum = 3;
                }
                else
                {
                    txtNum = 25;
                    starNum = 3;
                }
            }

            generateStarSingal.Dispatch(starNum, txtNum);
        }
        // Achievements are reported on every paint end in the Makeup scene, including repeated
        // keys.
        if (gameGlobalData.CurSceneID == Game.CocoSceneID.Makeup)
            GameCenterData.Instance.SetMakeUpAchievements(key);
    }

    protected override void PlayFaceEffect()
    {
        base.PlayFaceEffect();
        if (one)
        {
            one = false;
        }
    }

    protected List<string> MakeupHistory = new List<string>();
    public bool one = true;

    public static void SetRandomEye(CocoRoleEntity role)
    {
        var c = role.Body.GetRenderer(Game.CocoRoleRendererID.EyeBall);
        var m = c.material;

        // Random.Range with ints excludes the upper bound, giving 0 to 9; adding 1 gives 1 to 10,
        // padded to three digits, so 7 becomes "eyecolor_007".
        string path = string.Format("texture/eye/eyecolor_{0:d3}", Random.Range(0, 10) + 1);

        m.mainTexture = Resources.Load<Texture2D>(path);
    }

    /// <summary>
    /// True once any item has reached a paint end on this control.
    /// </summary>
    public bool IsRoleMakeuped()
    {
        return MakeupHistory.Count != 0;
    }

    public void SetCurDragButton(Game.MakeupItemButton button)
    {
        m_CurDragButton =button;
        SetItemData(button.MakeupItemData);
    }

    private void OnItemButtonWork(Game.MakeupItemButton button)
    {
        if (Game.MakeupRoleData.Instance.ContainsData(button.MakeupItemData))
            return;
        // Stores the applied item in the shared role data, which the duplicate checks above
        // consult.
        Game.MakeupRoleData.Instance.SetData(button.MakeupItemData);
        SetSelectButton(button);

        m_EffectControl.Play(button.MakeupItemData.Category);
    }

    public void SetSelectButton(Game.MakeupItemButton button)
    {
        button.SetSelected();
        // The previous selection is cleared unless the same button is being selected again.
        if (m_SelectedButton != null&& m_SelectedButton != button)
            m_SelectedButton.SetUnselected();
        m_SelectedButton = button;
    }

    /// <summary>
    /// Without a UI control, clearing does nothing. Otherwise the category is reset to index 0 and
    /// that item's button becomes selected.
    /// </summary>
    protected override void OnClear(CocoMakeupCategory _category)
    {
        if (m_UIControl == null)
            return;
        base.OnClear(_category);
        Game.MakeupRoleData.Instance.SetData(_category, 0);
        Game.MakeupItemButton button = m_UIControl.GetItemButton(_category, 0);
        SetSelectButton(button);
    }

    public static void ChangeMakeupTexture(CocoRoleEntity pRole, CocoMakeupCategory category, int pIndx)
    {
        Material material = null;
        Texture texture = null;

        // Eyebrow uses the eyebrow renderer; every other category uses the eyeball renderer. pIndx
        // 0 loads "_001", and the loaded texture is instantiated as a copy before assignment.
        if (category == CocoMakeupCategory.Eyebrow)
        {
            var r = pRole.Body.GetRenderer(Game.CocoRoleRendererID.EyeBrow);
            material = r.material;
            texture = Texture.Instantiate(Resources.Load<Texture>(string.Format("texture/eyebrow/eyebrow_{0:d3}", pIndx + 1)));
        }
        else
        {
            var r = pRole.Body.GetRenderer(Game.CocoRoleRendererID.EyeBall);
            material = r.material;
            texture = Texture.Instantiate(Resources.Load<Texture>(string.Format("texture/eye/eye_{0:d3}", pIndx + 1)));
        }
        material.mainTexture = texture;
    }
}
