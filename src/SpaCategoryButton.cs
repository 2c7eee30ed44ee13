/*
 * A scroll-strip button for one spa category. Create instantiates the "spa_category" prefab under
 * a parent and loads the category icon from Resources. A click is logged as a UI button
 * interaction and then passed to onCategoryClick, and the button refuses touch while it is
 * selected. SetSelected and SetUnSelected swap the background objects and switch the icon between
 * the normal sprite and its "_xz" variant. SetFinished shows a finished marker and records the
 * state.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using ZenmeNia;

public class SpaCategoryButton : CocoScrollDragButton
{
	public bool InSelected = false;

	[SerializeField] private SpaCategory m_Category;

    [SerializeField] private GameObject m_SelectBgImage;
    [SerializeField] private GameObject m_UnSelectBgImage;
    [SerializeField] private GameObject m_FinishedObj;

	[SerializeField] private Image m_Icon;
    
    /// <summary>
    /// Starts as an empty delegate, so OnClick can invoke it even when no listener has been
    /// attached.
    /// </summary>
    public Action<SpaCategoryButton> onCategoryClick = (t) => { };

    private bool isFinished = false;

    public SpaCategory Category { get { return m_Category; } }

    public static SpaCategoryButton Create(SpaCategory category, Transform parent)
    {
        SpaCategoryButton button = CocoLoad.Instantiate<SpaCategoryButton>(
            "spa_category", parent, CocoLoad.TransStayOption.Non);
        button.InitInfo(category);
        return button;
    }

    public void InitInfo(SpaCategory category)
    {
        m_Category = category;
        string spriteName = category.GetSpriteName_Normal();
        m_Icon.sprite = Resources.Load<Sprite>(spriteName);
        m_Icon.SetNativeSize();        
    }

    /// <summary>
    /// While selected the button refuses touch, so clicking the current category fires nothing.
    /// </summary>
    protected override bool IsTouchEnabled {
        get {
            if (InSelected)
                return false;
            return base.IsTouchEnabled;
        }
    }

    protected override void OnClick()
    {
		base.OnClick();
		Game.GameFlurry.DeltaDNA_UIInteraction( Category.ToString(), Game.UIType.Button );        
        onCategoryClick(this);        
	}

    public void SetSelected()
    {
        InSelected = true;
        m_UnSelectBgImage.SetActive(false);
        m_SelectBgImage.SetActive(true);
        // The selected icon uses the normal sprite name with "_xz" appended. If that resource does
        // not exist, Resources.Load returns null.
        string spriteName = m_Category.GetSpriteName_Normal() + "_xz";
        m_Icon.sprite = Resources.Load<Sprite>(spriteName);
        m_Icon.SetNativeSize();
    }

    public void SetUnSelected()
    {
        InSelected = false;
        m_UnSelectBgImage.SetActive(true);
        m_SelectBgImage.SetActive(false);
        string spriteName = m_Category.GetSpriteName_Normal();
        m_Icon.sprite = Resources.Load<Sprite>(spriteName);
        m_Icon.SetNativeSize();
    }

    public bool IsFinished
    {
        get {
            return isFinished;
        }
    }

    /// <summary>
    /// m_FinishedObj is optional. isFinished is set whether or not it exists, and nothing in this
    /// class sets it back to false.
    /// </summary>
    public void SetFinished()
    {
        if (m_FinishedObj != null)
        {
            m_FinishedObj.SetActive(true);
        }
        isFinished = true;
    }
}
