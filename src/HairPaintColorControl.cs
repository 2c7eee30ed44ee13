using UnityEngine;
using ZenmeNia;
using Game;

/// <summary>
/// Dyes the hair: a paint kit draws the dye mask (_MaskTex) of the hair's material, and the
/// picked dye's hue and fixes are set on that material. A dye that keeps the hair's own hue
/// (replaceHue false) erases the mask instead.
/// </summary>
public class HairPaintColorControl : MonoBehaviour
{
    public const string MaskProperty = "_MaskTex";
    private const int c_MaskSize = 512;

    [SerializeField]
    private HairSalonRoleControl m_RoleControl;

    private readonly CocoMakeupBrush m_Brush = new CocoMakeupBrush(Texture2D.whiteTexture, new Vector2(100, 100), Color.white);
    private CocoMakeupPaintKit m_PaintKit;
    private SkinnedMeshRenderer m_HairRenderer;
    private Collider m_HairCollider;
    private HairPaintingData m_PaintData;

    /// <summary>The kit of the hair set by Init, else of the hair the role wears now.</summary>
    public CocoMakeupPaintKit PaintKit
    {
        get
        {
            if (m_PaintKit == null)
            {
                Init(m_RoleControl.HairRenderer, 0);
            }
            return m_PaintKit;
        }
    }

    /// <summary>The brush's width in mask pixels; the mask is 512 wide, so 2048 covers it all.</summary>
    public float BrushSize
    {
        get { return m_Brush.Size.x; }
        set { m_Brush.SetSize(value); }
    }

    /// <summary>
    /// Starts a fresh mask on the renderer's material (a new hair starts undyed) and sets the
    /// current dye on it. texture_index is the hairstyle, 0 for the hair the role came with.
    /// </summary>
    public void Init(SkinnedMeshRenderer hairRenderer, int texture_index)
    {
        m_HairRenderer = hairRenderer;
        m_HairCollider = hairRenderer.GetComponent<Collider>();
        if (m_HairCollider == null)
        {
            m_HairCollider = hairRenderer.gameObject.AddComponent<MeshCollider>();
        }
        m_PaintKit = new CocoMakeupPaintKit(hairRenderer.material, MaskProperty, c_MaskSize, c_MaskSize, Color.clear);
        m_PaintKit.CurrentBrush = m_Brush;
        if (m_PaintData != null)
        {
            SetPaintData(m_PaintData);
        }
    }

    public void SetPaintData(HairPaintingData data)
    {
        m_PaintData = data;
        HairSalonData.Instance.currentHairColor = Color.HSVToRGB(data.hue / 359f, 1, 1);
        if (m_PaintKit != null)
        {
            m_PaintKit.IsEraseMode = !data.replaceHue;
            HairColorData.Instance.SetHairMaterial(m_HairRenderer, data);
        }
    }

    /// <summary>Paints at the hair's point under the screen position; false when it misses the hair.</summary>
    public bool Paint(Vector3 screenPos)
    {
        CocoMakeupPaintKit kit = PaintKit;
        RaycastHit hit = m_HairCollider.GetColliderHit(screenPos);
        if (hit.collider == null)
        {
            return false;
        }
        kit.Paint(hit.textureCoord);
        return true;
    }

    public void PaintEnd()
    {
        if (m_PaintKit != null)
        {
            m_PaintKit.PaintEnd();
        }
    }
}
