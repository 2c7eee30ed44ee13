/*
 * Builds and owns the temporary spa character. It creates the role, hides its hair, adds a towel,
 * swaps the head shader, sets up the animation and creates two paint kits on the head. The main
 * kit is pre-painted with pimple stamps and one full-canvas texture per category layer, which
 * later steps erase. The detail kit paints into the material's _DetailTex1. Init must run first:
 * it sets m_SpaData and the round brush that the Init* tool setters assign. The class also keeps
 * pimple progress, the guides, finishList, the head collider for touch tests and the eye
 * animations.
 */
using UnityEngine;
using ZenmeNia;
using TabTale;
using System.Collections.Generic;
using System;
using Game;

public class SpaCharacterControl : GameView
{
    private CocoRoleEntity role;
    private SpaData m_SpaData;

    /// <summary>
    /// One brush object shared by both kits for every erase or clean step. Setters change its size
    /// in place, so a size set for one step carries into the next step unless that step sets it
    /// again.
    /// </summary>
    private CocoMakeupBrush m_RoundBrush;
    [HideInInspector]
    public CCCharacterAnimation spaAnimtion;
    /// <summary>
    /// Recreated on each Init. SpaCategoryControl adds each finished category once, and
    /// EraseTextures skips any category it contains.
    /// </summary>
    public List<SpaCategory> finishList;

    #region 画板
    private CocoMakeupPaintKit m_MainPaintKit;
    private CocoMakeupPaintKit m_DetailPaintKit;
    private MeshCollider m_HeadCollider;
    [SerializeField]
    private SpaGuide m_PimpleGuide=null;
    [SerializeField]
    private SpaGuide m_PouchGuide= null;
    [SerializeField]
    private ParticleSystem m_FaceEffect = null;
    /// <summary>
    /// Indices of pimples that are done, one list for the swab tool and one for the other tool.
    /// They are passed to m_PimpleGuide, which hides the icon at each index.
    /// </summary>
    [HideInInspector]
    public List<int> m_PimpleSwabData= new List<int>();
    [HideInInspector]
    public List<int> m_PimpleData= new List<int>();
    #endregion

    Vector3 localPosition = new Vector3(0f, 0f, 0f);
    Vector3 oriEulerAngles = new Vector3(0f, 0f, 0f);
    [Inject]
    public CocoRoleControl roleControl { get; set; }
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }
    [Inject]
    public ShapingRoleData shapingRoleData { get; set; }

    public CocoRoleEntity Character
    {
        get { return role; }
    }

    /// <summary>
    /// m_SpaData must be set before InitCharacter, which reads animation IDs and pimple positions
    /// from it.
    /// </summary>
    public void Init(string name, GameRoleID roldID)
    {
        m_SpaData = SpaData.Instance;

        finishList = new List<SpaCategory>();
        InitCharacter(name, roldID);

        Texture2D brushTexture = Resources.Load<Texture2D>("brush/brush");
        m_RoundBrush = new CocoMakeupBrush(brushTexture);
        Resources.UnloadAsset(brushTexture);
    }

    private void InitCharacter(string charName, GameRoleID roldID)
    {
        // The role is parented under this object at zero local position and rotation. FaceToCamera
        // later rotates it back to that zero rotation.
        role = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(roldID), charName);
        shapingRoleData.SetRoleData(role, roldID);
        shapingRoleData.HideFlag(role);
        // Turns off every hair item so the towel and face are exposed.
        List<CocoDressItemModelSet> list = role.Dress.GetDressItemsByCategory("hair");
        for (int i = 0; i < list.Count; i++)
        {
            list[i].IsActive = false;
        }
        role.Dress.AddDressItem("towel_001");
        role.transform.SetParent(transform);
        role.transform.localPosition = localPosition;
        role.transform.localEulerAngles = oriEulerAngles;

        //剔除眼睛射线检测碰撞
        CapsuleCollider coll = role.gameObject.AddComponent<CapsuleCollider>();
        coll.enabled = false;

        #region 脸部替换贴图
        // Renderer.material returns this renderer's own material instance, so the shader swap
        // affects only this character.
        Material headMaterial = role.Body.GetRenderer(CocoRoleRendererID.Head).material;
        headMaterial.shader = Shader.Find("CUSTOM/Surface/Rim Wrapped Light Detail (3 Layer) SPA");
        headMaterial.SetTexture("_DetailTex2",null);
        headMaterial.SetFloat("_DetailTex1Factor",1);
        #endregion

        spaAnimtion = role.gameObject.GetOrAddComponent<CCCharacterAnimation>();
        spaAnimtion.SetAnimationData(new SpaAnimationData());
        spaAnimtion.SetAnimatorController("SpaCharacterController");   
        spaAnimtion.Play(m_SpaData.CA_Spa_Standby);
        // Standby with auto switching on matches the initial IsEyeOpen of true.
        spaAnimtion.SetAutoSwithEnable(true);

        #region 清空透视数据
        // Clears pouch and concealer progress so a new character starts with none.
        SpaData.Instance.m_PouchData.Clear();
        SpaData.Instance.m_ConcealerData.Clear();
        #endregion

        #region 角色脸部贴图处理
        // Runs after the shader swap, because the detail kit binds to the head material's
        // _DetailTex1 property.
        InitSpaPaintTextures(role);
        #endregion
    }
    
    #region 手术清除数据
    public void InitPimpleData()
    {
        m_PimpleSwabData.Clear();
        m_PimpleData.Clear();
    }
    /// <summary>
    /// Appends without checking for duplicates. Contains only tests membership, and SpaGuide hides
    /// the same icon again without effect.
    /// </summary>
    public void AddPimple(int index)
    {
        m_PimpleData.Add(index);
    }
    public void AddPimpleSwab(int index)
    {
        m_PimpleSwabData.Add(index);
    }
    public bool ContainsPimpleSwab(int index)
    {
        return m_PimpleSwabData.Contains(index);
    }
    public bool ContainsPimpleZhen(int index)
    {
        return m_PimpleData.Contains(index);
    }
    #endregion

    #region 画板获取方法
    public CocoMakeupPaintKit MainPaintKit
    {
        get
        {
            return m_MainPaintKit;
        }
    }
    public CocoMakeupPaintKit DetailPaintKit
    {
        get
        {
            return m_DetailPaintKit;
        }
    }

    public MeshCollider HeadCollider
    {
        get
        {
            return m_HeadCollider;
        }
    }
    #endregion

    #region 初始化画板
    private void InitSpaPaintTextures(CocoRoleEntity role)
    {
        GameObject headObj = role.Body.GetRenderer(CocoRoleRendererID.Head).gameObject;
        SkinnedMeshRenderer r = headObj.GetComponentInChildren<SkinnedMeshRenderer>();
        // A 512x512 detail canvas filled with white at alpha 0.
        m_DetailPaintKit = new CocoMakeupPaintKit(r.material, "_DetailTex1", 512, 512, new Color(1f, 1f, 1f, 0f));
        // Pre-painting uses normal mode and a fully white mask, so no stamp is masked out.
        m_MainPaintKit = new CocoMakeupPaintKit(r.gameObject);
        m_MainPaintKit.IsEraseMode = false;
        m_MainPaintKit.CurrentPaintMask = new CocoMakeupMask(Texture2D.whiteTexture);

        // Pimples are stamped first, then each category's texture fills its own layer as given by
        // GetPaintLayer.
        PaintPimples();
        PaintSpaTextures(SpaCategory.Cleanser);
        PaintSpaTextures(SpaCategory.Mask);
        PaintSpaTextures(SpaCategory.Nosestrip);
        PaintSpaTextures(SpaCategory.Steam);
        PaintSpaTextures(SpaCategory.Pouch);
        PaintSpaTextures(SpaCategory.Concealer);

        MeshCollider headCollider = r.GetComponent<MeshCollider>();
        // An existing MeshCollider is reused; otherwise one is added using the renderer's shared
        // mesh, so IsTouchFace can raycast against the head.
        if (headCollider == null)
        {
            headCollider = r.gameObject.AddComponent<MeshCollider>();
            headCollider.sharedMesh = r.sharedMesh;
        }
        m_HeadCollider = headCollider;
    }

    /// <summary>
    /// Stamps pimple_001 at every m_PimplePos on the Pimple layer, then pimple_002 at the same
    /// positions on the PimpleSwab layer. Both use 16x16 brushes. PaintEnd after each stamp makes
    /// every stamp its own stroke.
    /// </summary>
    private void PaintPimples()
    {
        string path = "Spa/pimple_001";
        Texture2D tex = Resources.Load(path, typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Pimple.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = new CocoMakeupBrush(tex);
        m_MainPaintKit.CurrentPattern = new CocoMakeupPattern(tex, CocoMakeupPattern.FillMode.BrushArea);
        m_MainPaintKit.CurrentBrush.Size = new Vector2(16f, 16f);

        int count = m_SpaData.m_PimplePos.Length;
        for (int i = 0; i < count; i++)
        {
            m_MainPaintKit.Paint(m_SpaData.m_PimplePos[i]);
            m_MainPaintKit.PaintEnd();
        }
        Resources.UnloadAsset(tex);

        path = "Spa/pimple_002";
        tex = Resources.Load(path, typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.PimpleSwab.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = new CocoMakeupBrush(tex);
        m_MainPaintKit.CurrentPattern = new CocoMakeupPattern(tex, CocoMakeupPattern.FillMode.BrushArea);
        m_MainPaintKit.CurrentBrush.Size = new Vector2(16f, 16f);
        count = m_SpaData.m_PimplePos.Length;

        for (int i = 0; i < count; i++)
        {
            m_MainPaintKit.Paint(m_SpaData.m_PimplePos[i]);
            m_MainPaintKit.PaintEnd();
        }
        Resources.UnloadAsset(tex);
        tex = null;
    }

    /// <summary>
    /// The brush is sized to twice the screen width, so a single paint at the canvas centre (0.5,
    /// 0.5) fills the whole layer. A screen 1080 wide gives a size of 2160. At this point
    /// CurrentBrush is the last pimple brush, not the round brush.
    /// </summary>
    private void PaintSpaTextures(SpaCategory category)
    {
        Texture2D tex = Resources.Load(category.GetMaskName(), typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(category.GetPaintLayer());
        m_MainPaintKit.CurrentPattern = new CocoMakeupPattern(tex, CocoMakeupPattern.FillMode.CanvasArea);
        m_MainPaintKit.CurrentBrush.SetSize(Screen.width*2);
        m_MainPaintKit.Paint(new Vector2(0.5f, 0.5f));
        m_MainPaintKit.PaintEnd();
        Resources.UnloadAsset(tex);
    }
    
    /// <summary>
    /// Sets no brush size, so the detail kit keeps whatever size the shared round brush last had,
    /// for example 32 after a Pimple step.
    /// </summary>
    public void InitCleaner()
    {
        m_DetailPaintKit.CurrentPaintMask = new CocoMakeupMask(Texture2D.whiteTexture);
        m_DetailPaintKit.CurrentBrush = m_RoundBrush;
    }
    /// <summary>
    /// Selects no canvas layer, so erasing acts on whichever layer was set last.
    /// </summary>
    public void InitPimple()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.CurrentPaintMask = new CocoMakeupMask(Texture2D.whiteTexture);
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32f,32f);
    }

    /// <summary>
    /// Keeps the current paint mask and sets only the erase mode, the layer and the brush.
    /// </summary>
    public void InitConcealer()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Concealer.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.SetSize(32);
    }
    public void InitPouch()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Pouch.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32f, 32f);
    }

    /// <summary>
    /// For categories other than Pimple and PimpleSwab, the icons keep their earlier state but the
    /// guide is still shown.
    /// </summary>
    public void ShowPimpleGuide(SpaCategory category)
    {
        if (category == SpaCategory.Pimple)
        {
            m_PimpleGuide.InitState(m_PimpleData);
        }
        else if (category == SpaCategory.PimpleSwab)
        {
            m_PimpleGuide.InitState(m_PimpleSwabData);
        }
        m_PimpleGuide.gameObject.SetActive(true);
    }
    public void HidePimpleGuide()
    {
        m_PimpleGuide.gameObject.SetActive(false);
    }

    public void ShowPouchGuide()
    {
        m_PouchGuide.InitState(m_SpaData.m_PouchData.m_FinishedData);
        m_PouchGuide.gameObject.SetActive(true);
    }

    public void HidePouchGuide()
    {
        m_PouchGuide.gameObject.SetActive(false);
    }

    /// <summary>
    /// Resets only the given category's layer, and does nothing once that category is in
    /// finishList. The two log lines time the reset in milliseconds.
    /// </summary>
    public void EraseTextures(SpaCategory category)
    {
        if (SpaData.CharacterControl.finishList.Contains(category) == true)
        {
            return;
        }
        System.DateTime time = System.DateTime.Now;
        Debug.LogError("EraseTextures start");
        m_MainPaintKit.SetCurrentCanvasLayer(category.GetPaintLayer());
        m_MainPaintKit.ResetCurrentLayer();
        Debug.LogError("EraseTextures end = " + (System.DateTime.Now - time).TotalMilliseconds);
    }
    #endregion

    #region 收集碰撞体
    /// <summary>
    /// The raycast hit is used only to draw a debug line. The result comes from IsTouchCollider
    /// with Camera.main.
    /// </summary>
    public bool IsTouchFace(Vector3 screenPos)
    {
        RaycastHit hit = CCCollider.GetColliderHit(m_HeadCollider, screenPos);
        Debug.DrawLine(Camera.main.transform.position, hit.point, Color.red,1.0f);
        return CCCollider.IsTouchCollider(Camera.main, m_HeadCollider, screenPos);
    }
    public void PlayFaceEffect()
    {
        m_FaceEffect.Play();
        CocoAudio.PlaySound(CocoAudioID.Button_Click_15,false);
    }
    #endregion

    #region 播放动画
    /// <summary>
    /// Rotates back to zero Euler angles over 0.3 s, undoing any drag rotation.
    /// </summary>
    public void FaceToCamera()
    {
        CCAction.RotateTo(role.gameObject, new Vector3(0f, 0f, 0f), 0.3f);
    }
    /// <summary>
    /// Records the last eye animation played.
    /// </summary>
    private bool IsEyeOpen = true;
    /// <summary>
    /// Auto switching is updated on every call, but an eye animation plays only when the state
    /// changes. Two calls with false play the close-eyes animation once.
    /// </summary>
    public void SetEyeOpenEnable(bool enable)
    {
        spaAnimtion.SetAutoSwithEnable(enable);
        if(IsEyeOpen == enable)
        {
            return;
        }
        IsEyeOpen = enable;
        if (enable)
        {
            spaAnimtion.Play(m_SpaData.CA_Spa_OpenEyes);
        }
        else
        {
            spaAnimtion.Play(m_SpaData.CA_Spa_CloseEyes);
        }
    }
    #endregion

    public void Clear()
    {
        m_MainPaintKit.CleanTexture();
        m_DetailPaintKit.CleanTexture();
    }
}
