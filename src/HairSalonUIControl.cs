/*
 * Runs the hair salon's item panel. Show slides the panel in and opens the first category. Each
 * category click moves the cameras, reshapes the rotate collider and brush, plays a pose animation
 * and rebuilds the scrolling list through UpdateList. Picking a hairstyle swaps the hair and
 * reapplies the saved color. Picking a brush color hands its paint data to the paint control for
 * manual painting, and picking an auto color recolors the whole hair at once. StarScore grants
 * each category's reward only once, and both coloring modes share one entry.
 */
using ZenmeNia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Game;


public class HairSalonUIControl : TabTale.GameView
{

    #region Property

    [SerializeField]
    private CocoScrollControl m_ItemScroll;

    [SerializeField]
    private HairSalonRoleControl m_RoleControl;

    [SerializeField]
    private HairPaintColorControl m_PaintColorControl;

    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }

    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }

    [SerializeField]
    private HairSalonRotateControl m_RotateControl;

    [SerializeField]
    private HairPaintGuide m_PaintGuide;

    [SerializeField]
    private GameObject m_MainCamera;

    [SerializeField]
    private GameObject m_MirroCamera;

    [SerializeField]
    private GameObject m_ColorShower;


    private HairSalonCategoryButton m_SelectedCategoryButton;

    private HairSalonItemButton m_SelectedItemButton;

    private HairSalonColorButton m_SelectedColorButton;

    private HairSalonColorAutoButton m_SelectedColorAutoButton;

    private int m_HairIndex = 10;

    private List<HairSalonItemButton> m_ButtonList = new List<HairSalonItemButton>();

    private HairPaintingData m_PaintData;

    private int m_PaintGuideCount;

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    public HairPaintingData PaintData
    {
        get { return m_PaintData; }
    }

    #endregion Property


    #region Creation
    protected override void Start()
    {
       base.Start();
       InitCategory();
    }

    public List<HairsalonCategory> userItemList = new List<HairsalonCategory>();
    /// <summary>
    /// Category buttons are collected once, at Start, so buttons added later get no handler.
    /// </summary>
    public void InitCategory()
    {
        HairSalonCategoryButton[] buttons = GetComponentsInChildren<HairSalonCategoryButton>();

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].onCategoryClick = OnCategoryClick;
        }
    }

    /// <summary>
    /// clickedcolor records that the brush-color category has been opened; nothing clears it. It
    /// decides whether going back to hairstyles moves the cameras back out.
    /// </summary>
    private bool clickedcolor;
    bool isClickAutoColor;
    private void OnCategoryClick(HairSalonCategoryButton button)
    {
         if (m_SelectedCategoryButton != null)
        {
            m_SelectedCategoryButton.SetUnSeclected();
        }

        button.SetSelected();
        m_SelectedCategoryButton = button;

        
        if (button.category == HairsalonCategory.HairDress)
        {
            // A tall box, 712 by 700 around y 280, makes most drags in this category rotate the
            // character; painting is off here anyway.
            m_RotateControl.m_RotateCollider.center = new Vector3(0, 280, 0);
            m_RotateControl.m_RotateCollider.size = new Vector3(712, 700, 0);

            if (clickedcolor)
            {              
                LeanTween.moveLocal(m_MainCamera, new Vector3(0.07f, 1.164f, -0.783f), 0.4f);
                LeanTween.moveLocal(m_MirroCamera, new Vector3(-0.309f, 1.157f, 1.022f), 0.4f);
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop, true);

            }
            LeanTween.cancel(m_ColorShower);
            LeanTween.moveLocalY(m_ColorShower, 190, 0.4f);
        }
        else if (button.category == HairsalonCategory.HairColor)
        {
            // The collider shrinks to a band 160 high around y -26, so drags that start outside
            // the band paint instead of rotating.
            m_PaintColorControl.BrushSize = 100;
            m_RotateControl.m_RotateCollider.center = new Vector3(0, -26, 0);
            m_RotateControl.m_RotateCollider.size = new Vector3(712, 160, 0);

            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01, false);

            // The close-up is skipped while the default hair is still shown, which means no
            // hairstyle has been picked yet.
            if (!m_RoleControl.defaultHairIsActive)
            {
                LeanTween.moveLocal(m_MainCamera, new Vector3(0.03f, 1.183f, -0.421f), 0.4f);
                LeanTween.moveLocal(m_MirroCamera, new Vector3(-0.21f, 1.153f, 0.739f), 0.4f);
            }
            LeanTween.cancel(m_ColorShower);
            LeanTween.moveLocalY(m_ColorShower, 190, 0.4f);
            clickedcolor = true;
        }
        else if (button.category == HairsalonCategory.HairColorAuto)
        {
            m_PaintColorControl.BrushSize = 2048;
            switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Standby01_Noloop,true);
            LeanTween.moveLocal(m_MainCamera, new Vector3(0.07f, 1.164f, -0.783f), 0.4f);
            LeanTween.moveLocal(m_MirroCamera, new Vector3(-0.309f, 1.157f, 1.022f), 0.4f);

            LeanTween.cancel(m_ColorShower);
            // Only auto coloring lowers the color shower to y 5; the other two categories send it
            // back to 190.
            LeanTween.moveLocalY(m_ColorShower, 5, 0.4f);
        }


        StartCoroutine(UpdateList());

        // Manual painting is enabled only in the brush-color category. Auto coloring paints from
        // code instead.
        m_RotateControl.SetPaintEnable(button.category == HairsalonCategory.HairColor);

    }

    /// <summary>
    /// Scrolling stays off while the grid slides down to y -1675 for 0.3 seconds. The grid is then
    /// cleared and refilled, and scrolling returns. The end-of-frame waits put the clearing, the
    /// loading and the re-enabling on separate frames.
    /// </summary>
    IEnumerator UpdateList()
    {
        m_ItemScroll.ScrollRect.enabled = false;
        var rectTrans = m_ItemScroll.GridGroup.GetComponent<RectTransform>();
        CCAction.MoveLocalY(m_ItemScroll.GridGroup.gameObject, -1675, 0.3f, LeanTweenType.linear);
        yield return new WaitForSeconds(0.3f);
        m_ItemScroll.Clear();
        yield return new WaitForEndOfFrame();

        LoadtemList();

        yield return new WaitForEndOfFrame();
        m_ItemScroll.ScrollRect.enabled = true;
    }

    private void LoadtemList()
    {
        var currCategory = m_SelectedCategoryButton.category;

        m_ButtonList.Clear();

        m_ItemScroll.GridGroup.SetInfo(currCategory.GetGridInfo());

        if (currCategory == HairsalonCategory.HairDress)
        {
            int count = currCategory.GetItemCount();
            // Hairstyles start at index 3 and include the count, so a count of 12 builds buttons 3
            // through 12. The one matching m_HairIndex, which is 10 until the player picks, starts
            // selected.
            for (int i = 3; i <= count; i++)
            {
                HairSalonItemButton btn = CreateItemButton(currCategory, i);
                m_ButtonList.Add(btn);
            }

        }
        else if (currCategory == HairsalonCategory.HairColor)
        {
            int[] sorts = HairsalonCategory.HairColor.GetSortArray();
            int count = sorts.Length;
            // sort_index is the 1-based list position and sets the lock cycle, while the sorted
            // value picks the texture. So the first color button is always free, whatever color it
            // shows.
            for (int i = 0; i < count; ++i)
            {
                var index = sorts[i];
                CreateColorButton(index, i + 1);
            }
        }else if (currCategory == HairsalonCategory.HairColorAuto)
        {
            int[] sorts = HairsalonCategory.HairColor.GetSortArray();
            int count = sorts.Length;
            for (int i = 0; i < count; ++i)
            {
                var index = sorts[i];
                CreateAutoColorButton(index, i + 1);
            }
        }
        
        m_ItemScroll.InitSize();

        m_ItemScroll.SetGridEnable(true);
    }

    private HairSalonItemButton CreateItemButton(HairsalonCategory category, int pIconIndex)
    {
        HairSalonItemButton button = HairSalonItemButton.Create(m_ItemScroll.GridGroup.transform);
        button.InitInfo(pIconIndex);
        button.SetUnSelected();
        button.onHairItemClick = OnItemButtonClick;
        if (m_HairIndex == pIconIndex)
        {
            button.SetSelected();
            m_SelectedItemButton = button;
        }
        return button;
    }

    private HairSalonColorButton CreateColorButton(int texture_index, int sort_index)
    {
        HairSalonColorButton button = HairSalonColorButton.Create(m_ItemScroll.GridGroup.transform);
        button.InitInfo(m_PaintColorControl, texture_index, sort_index);
        button.SetUnSelected();
        button.onHairColorClick = OnColorButtonClick;
        return button;
    }
    #endregion Creation

    #region EventHandling

    private bool sendShapeGold;

    private void OnItemButtonClick(HairSalonItemButton button)
    {
        if (button == m_SelectedItemButton)
        {
            return;
        }
        if (m_SelectedItemButton != null)
        {
            m_SelectedItemButton.SetUnSelected();
        }

        button.SetSelected();
        m_SelectedItemButton = button;

        // The first style pick hides the default hair. After that, defaultHairIsActive being false
        // means a real style is on, which allows the camera close-up and saving the color.
        if (m_RoleControl.defaultHairIsActive)
        {
            m_RoleControl.defaultHairIsActive = false;
            m_RoleControl.defaultHair.SetActive(false);
        }
        m_HairIndex = button.texture_index;
        // The look and mirror animations are each chosen about half the time.
        var anim = UnityEngine.Random.value > 0.5f ? HairSalonData.Instance.CA_Salon_Look : HairSalonData.Instance.CA_Salon_Mirror01;
        switchAnimation.Dispatch(anim, true);
        m_RoleControl.SetHair(button.texture_index, true);
        m_RoleControl.PlayFinishedEffect();

        // The saved color index is looked up so that a new style keeps the last color. If it is
        // found, the paint control is rebound to the new renderer with that data. A 512 by 512
        // gray stamp is then painted at the texture center, and the previous brush is restored so
        // manual painting is unaffected.
        var data = HairColorData.Instance.GetPaintData(gameGlobalData.curRoleInfos.hairColorIndex);
        if (data != null)
        {
            m_PaintColorControl.SetPaintData(data);
            m_PaintColorControl.Init(m_RoleControl.HairRenderer, button.texture_index);
            tempBrush = m_PaintColorControl.PaintKit.CurrentBrush;
            m_PaintColorControl.PaintKit.CurrentBrush = new CocoMakeupBrush(Texture2D.whiteTexture, new Vector2(512, 512), Color.gray);
            m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f, 0.5f));
            m_PaintColorControl.PaintKit.CurrentBrush = null;
            m_PaintColorControl.PaintKit.CurrentBrush = tempBrush;


        }
        else
        {
            // With no saved color, the paint control is still bound to the new hair renderer, but
            // nothing is stamped.
            m_PaintColorControl.Init(m_RoleControl.HairRenderer, button.texture_index);
        }

        if (!sendShapeGold)
        {
            sendShapeGold = true;
            StarScore(HairsalonCategory.HairDress);
        }

    }

    private void OnColorButtonClick(HairSalonColorButton button)
    {
        if (button == m_SelectedColorButton)
        {
            return;
        }
        if (m_SelectedColorButton != null)
        {
            m_SelectedColorButton.SetUnSelected();
        }

        button.SetSelected();
        m_SelectedColorButton = button;

        // Only the data is kept here. The index is saved later by RecordPaintColorIndex, once a
        // drag actually paints.
        m_PaintData = button.PaintData;
        m_PaintColorControl.SetPaintData(button.PaintData);

        // The count is checked before it is incremented, so the guide plays on the second, third
        // and fourth picks, never on the first or any after the fourth.
        if (m_PaintGuideCount > 0&&m_PaintGuideCount<4)
        {
            m_PaintGuide.PlayGuide();
        }
        m_PaintGuideCount++;
    }

    private HairSalonColorAutoButton CreateAutoColorButton(int texture_index, int sort_index)
    {
        HairSalonColorAutoButton button = HairSalonColorAutoButton.Create(m_ItemScroll.GridGroup.transform);
        button.InitInfo(texture_index, sort_index);
        button.SetUnSelected();
        button.onHairColorClick = OnColorButtonAutoClick;
        return button;
    }

    private void OnColorButtonAutoClick(HairSalonColorAutoButton button)
    {
        if (button == m_SelectedColorAutoButton)
        {
            return;
        }
        if (m_SelectedColorAutoButton != null)
        {
            m_SelectedColorAutoButton.SetUnSelected();
        }

        button.SetSelected();
        m_SelectedColorAutoButton = button;
        // Stopping the running coroutine makes a new pick restart the coloring, so two runs never
        // overlap.
        if (autoColorCor != null)
        {
            StopCoroutine(autoColorCor);
        }
        autoColorCor = StartCoroutine(HairAutoColor(button));
    }

    private CocoMakeupBrush tempBrush;
    [SerializeField]
    GameObject progressBar;
    private Coroutine autoColorCor;
    private IEnumerator HairAutoColor(HairSalonColorAutoButton button)
    {
        Color color = Color.white;
        // Texture indexes are 1-based here, so index 1 reads ParticleColors[0]. The stored text
        // gets a # prefix before it is parsed as an HTML color.
        ColorUtility.TryParseHtmlString("#" + HairColorData.Instance.ParticleColors[button.texture_index - 1], out color);
        LeanTween.scaleX(m_ColorShower, 1.2f, 0.1f);
        // The shower widens and drops to y -5. When that finishes it plays the paint effect in the
        // parsed color and returns to y 12 at normal width.
        LeanTween.moveLocalY(m_ColorShower, -5, 0.1f).setEase(LeanTweenType.easeOutBack).setOnComplete(() =>
        {
            m_RoleControl.PlayPaintHairEffect(color);
            LeanTween.moveLocalY(m_ColorShower, 12, 0.1f);
            LeanTween.scaleX(m_ColorShower, 1, 0.1f);
        });
        yield return new WaitForSeconds(0.2f);
        m_PaintColorControl.SetPaintData(button.PaintData);
        tempBrush = m_PaintColorControl.PaintKit.CurrentBrush;
        // This is the same full-texture stamp as after a style change: a gray 512 by 512 brush
        // painted at the UV center, after which the previous brush is put back.
        m_PaintColorControl.PaintKit.CurrentBrush = new CocoMakeupBrush(Texture2D.whiteTexture, new Vector2(512, 512), Color.gray);
        m_PaintColorControl.PaintKit.Paint(new Vector2(0.5f, 0.5f));
        m_PaintColorControl.PaintKit.CurrentBrush = null;
        m_PaintColorControl.PaintKit.CurrentBrush = tempBrush;

        m_RoleControl.PlayFinishedEffect();

        // The color is saved only when a real style is on. With the default hair the change is
        // shown but not stored.
        if (!m_RoleControl.defaultHairIsActive)
        {
            gameGlobalData.curRoleInfos.hairColorIndex = button.texture_index;
            gameGlobalData.SaveRoleInfos();
        }
        switchAnimation.Dispatch(HairSalonData.Instance.CA_Salon_Mirror01, true);
        if (!isClickAutoColor)
        {
            StarScore(HairsalonCategory.HairColorAuto);
            isClickAutoColor = true;
        }
    }
    /// <summary>
    /// Resets the category highlight and the list, then slides the panel to x 0 over 0.5 seconds.
    /// Only when the slide ends is dragging enabled, the first category opened and the color plate
    /// shown, so at least one category button must exist. The progress bar moves 150 left of
    /// wherever it currently is, so every call moves it further.
    /// </summary>
    public void Show()
    {
        m_ItemScroll.Clear();
        m_SelectedCategoryButton = null;
        HairSalonCategoryButton[] buttons = GetComponentsInChildren<HairSalonCategoryButton>();
        foreach (var b in buttons)
        {
            b.SetUnSeclected();
        }
        LeanTween.cancel(this.gameObject);
        LeanTween.moveLocalX(progressBar, progressBar.transform.localPosition.x - 150f, 0.5f);
        LeanTween.moveLocalX(gameObject, 0, 0.5f).setOnComplete(delegate
        {
            HairSalonData.Instance.canDrag = true;
            OnCategoryClick(buttons[0]);
            
            m_RotateControl.Show();
        });
        // Character poses are turned off and the gestures are connected at once, before the slide
        // finishes.
        var animData = m_RoleControl.Role.Animation.SceneAnimData as HairSalonAnimationData;
        animData.SetPoseEnable(false);
        m_RotateControl.SetRotateEnable(true);
    }

    [Inject]
    public GenerateStarSingal generateStarSingal { get; set; }
    public void StarScore(HairsalonCategory key)
    {
      // Both coloring modes count as HairColorAuto, so they share one reward: once either has
      // earned it, the other adds nothing to userItemList and dispatches nothing.
      if(key== HairsalonCategory.HairColor || key == HairsalonCategory.HairColorAuto)
        {
            key = HairsalonCategory.HairColorAuto;
        }
        if (userItemList.Contains(key))
            return;
        userItemList.Add(key);
        generateStarSingal.Dispatch(5, 20);
    }
    /// <summary>
    /// The rotate control calls this after a drag that painted. By then a color pick has already
    /// set m_PaintData. Nothing is saved while the default hair is shown.
    /// </summary>
    public void RecordPaintColorIndex()
    {
        if (!m_RoleControl.defaultHairIsActive)
        {
            gameGlobalData.curRoleInfos.hairColorIndex = m_PaintData.index;
            gameGlobalData.SaveRoleInfos();
        }
    }



    #endregion
}
