/*
 * Drives a draggable spray nozzle that washes the character's face. While it is dragged, a
 * showerhead runs, and each of its collisions is cast back onto the head collider. A hit erases,
 * in erase mode, on the shared paint kit at the hit UV and fades in an extra water material on the
 * head renderer. Progress is kept by removing UV targets from SpaData's nozzle list. When the drag
 * ends, a finished category resets the layer and dispatches the next-step signal; otherwise the
 * nozzle tweens back to its rest position.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;

public class GameSpaNozzleItemView : GameView
{
    /// <summary>
    /// Distance from the rest position to the hidden position. MoveTo divides by it, so a trip of
    /// exactly that length always takes 0.5 seconds.
    /// </summary>
    private float m_ShowDistance;
    public Vector3 showPos = new Vector3(-0.0951f, 1.0327f, 0.197f);
    public Vector3 shootPos;
    private Vector3 hidePos = new Vector3(-0.24f, 1.026f, 0.197f);

    private Camera mainCamera;

    [SerializeField] private SpaCategory m_Category;

    [Inject] public SpaCategorySignal m_CategorySignal { get; set; }

    [Inject] public SpaNextSignal m_NextSingal { get; set; }

    [SerializeField] private CocoMakeupShowerhead waterShowerhead;

    public Transform rayPos;

    /// <summary>
    /// Depth in world units in front of the main camera at which OnDrag places the nozzle.
    /// </summary>
    [SerializeField] private float offset = 0.42f;

    public Texture2D eraseMask;
    /// <summary>
    /// InitPaintData loads this asset, and OnDestroy unloads it. waterMat is its instantiated copy:
    /// the copy is appended to the head renderer and faded, so alpha changes stay off the loaded
    /// asset.
    /// </summary>
    private Material paintWaterMat;
    private Material waterMat;

    /// <summary>
    /// CheckHitOverPos sets this when the step is done. DragEnd reads it to choose between
    /// advancing and returning, and SetCategory clears it.
    /// </summary>
    private bool isCategoryFinished = false;

    private Collider m_Collider;

    protected override void OnRegister()
    {
        base.OnRegister();
        // MoveTo needs this value, so it is computed at registration, before any Show or Hide
        // call.
        m_ShowDistance = Vector3.Distance(showPos, hidePos);
    }

    protected override void AddListeners()
    {
        base.AddListeners();

        m_CategorySignal.AddListener(OnChangeCategory);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();

        m_CategorySignal.RemoveListener(OnChangeCategory);
    }

    protected override void Start()
    {
        base.Start();


        //碰撞区域
        m_Collider = GetComponent<Collider>();

        mainCamera = Camera.main;
        // The brush shapes erasing with eraseMask. InitEraseData installs it on the paint kit at
        // each shower start.
        m_CocoMakeupBrush = new CocoMakeupBrush(eraseMask);

        if (waterShowerhead == null)
        {
            waterShowerhead = GetComponentInChildren<CocoMakeupShowerhead>();
        }
        // Every showerhead collision is routed into ProcessMakeupUpdate, which filters the point
        // and paints.
        waterShowerhead.OnShowerCollision = OnShowerCollision;
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The loaded asset is unloaded, but the instantiated copy has to be destroyed explicitly.
        // Both are then nulled, so HideWater and AddWaterColorAlpha become no-ops.
        Resources.UnloadAsset(paintWaterMat);
        Object.Destroy(waterMat);
        paintWaterMat = null;
        waterMat = null;
    }

    private void OnShowerCollision(Bounds pBounds)
    {
        // Projects the centre of the collision bounds into screen space. ProcessMakeupUpdate casts
        // a ray back through that point.
        ProcessMakeupUpdate(Camera.main.WorldToScreenPoint(pBounds.center));
    }

    private CocoMakeupPaintKit m_PaintKit;
    private CocoMakeupPaintKit PaintKit
    {
        get
        {
            // Re-read on every access, so a paint kit swapped on the character control is picked
            // up. The field only holds the last value read.
            m_PaintKit = SpaData.CharacterControl.DetailPaintKit;
            return m_PaintKit;
        }
    }

    private CocoMakeupBrush m_CocoMakeupBrush;

    private bool initWaterMat;

    private void InitPaintData()
    {
        if (SpaData.CharacterControl == null)
        {
            return;
        }
        // Runs at most once per instance, and only once the character control exists. A call made
        // too early just returns and is retried at the next shower start.
        if (initWaterMat)
        {
            return;
        }
        initWaterMat = true;

        //加载水的材质球
        paintWaterMat = Resources.Load("Spa/spa_water_002", typeof(Material)) as Material;
        waterMat = Object.Instantiate(paintWaterMat);

        //刷新水的材质球
        Renderer renderer = SpaData.CharacterControl.HeadCollider.gameObject.GetComponent<Renderer>();
        // Renderer.materials hands back an array, so the water copy is appended through a list and
        // the whole array is assigned back.
        List<Material> materiaList = new List<Material>(renderer.materials);
        materiaList.Add(waterMat);
        renderer.materials = materiaList.ToArray();

        // The water starts fully transparent, and hits then fade it in.
        HideWater();
    }

    private void AddWaterColorAlpha(bool pAdd = true)
    {
        if (waterMat == null)
        {
            return;
        }
        Color tColor = waterMat.color;
        // Alpha rises by 0.5 per second of frame time for each processed hit. At 60 fps one hit
        // adds about 0.0083, so a hit on every frame reaches full opacity after about two seconds.
        tColor.a += Time.deltaTime * 0.5f;
        tColor.a = Mathf.Clamp(tColor.a, 0f, 1f);
        // With pAdd false the increment is discarded and alpha drops straight to zero.
        if (!pAdd)
        {
            tColor.a = 0f;
        }
        waterMat.color = tColor;
    }

    private void InitEraseData()
    {
        // Only Cleanser and Mask select their own canvas layer; any other category keeps whatever
        // layer is current.
        switch (this.m_Category)
        {
            case SpaCategory.Cleanser:
                PaintKit.SetCurrentCanvasLayer(m_Category.GetPaintLayer());
                break;
            case SpaCategory.Mask:
                PaintKit.SetCurrentCanvasLayer(m_Category.GetPaintLayer());
                break;
        }
        // Erase mode and the mask brush at size 180 are set again at each shower start, overriding
        // whatever state the shared kit had before.
        this.PaintKit.IsEraseMode = true;
        this.PaintKit.CurrentBrush = m_CocoMakeupBrush;
        this.PaintKit.CurrentBrush.SetSize(180f);
    }

    #region 拖拽喷嘴接口

    public void DragStart()
    {
        // The sound started below plays on this object until DragEnd stops it.
        transform.localEulerAngles = new Vector3(0f, 170f, 0f);

        //播放音效
        CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/hair_02_water", true);
    }

    public void OnDrag(Vector3 pScreenPos)
    {
        // A negative screen z cancels the spray: the nozzle snaps to its rest position and angle,
        // the shower stops, and eye opening is enabled again. The next non-negative position
        // starts a fresh shower.
        if (pScreenPos.z < 0)
        {
            transform.localPosition = showPos;
            waterShowerhead.ShowerEnd();
            SpaData.CharacterControl.SetEyeOpenEnable(true);
            transform.localEulerAngles = new Vector3(0f, -180f, 0f);
            return;
        }

        // On the first position after the shower stopped, the face, water material and erase brush
        // are prepared before any collision can paint. lastPoint is reset so the distance filter
        // starts from zero.
        if (!waterShowerhead.ShowerIsRunning)
        {
            SpaData.CharacterControl.FaceToCamera();
            SpaData.CharacterControl.SetEyeOpenEnable(false);
            waterShowerhead.ShowerStart();
            InitPaintData();
            InitEraseData();
            lastPoint = Vector3.zero;
        }

        // The caller's z is replaced, so only x and y of the screen position matter.
        pScreenPos.z = offset;
        transform.position = mainCamera.ScreenToWorldPoint(pScreenPos);
    }

    private Vector3 lastPoint = Vector3.zero;

    public void DragEnd()
    {
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        CocoAudio.StopOnTarget(this.gameObject);

        // When finished, the paint layer is cleared and the next step is announced with the
        // current category; otherwise the nozzle glides back to showPos.
        if (isCategoryFinished)
        {
            SpaData.CharacterControl.DetailPaintKit.ResetCurrentLayer();
            m_NextSingal.Dispatch(m_Category);
        }
        else
        {
            Show();
        }
    }

    private void ProcessMakeupUpdate(Vector3 pPropPoint)
    {
        if (durationTime > Time.time) return;

        // Points that moved less than 2 screen units since the last paint (squared distance under
        // 4) are skipped; for example, (100,100) to (101,101) gives 2 and is ignored. The depth
        // component is part of the comparison.
        if (Vector3.SqrMagnitude(pPropPoint - lastPoint) < 4) return;
        lastPoint = pPropPoint;

        Ray tPropRay = Camera.main.ScreenPointToRay(pPropPoint);
        Collider tHeadCollider = SpaData.CharacterControl.HeadCollider;

        RaycastHit tHeadHit;
        // Only the head collider is tested, up to 5 units along the ray, so a point off the head
        // ends the current stroke.
        if (tHeadCollider.Raycast(tPropRay, out tHeadHit, 5))
        {
            PaintKit.Paint(tHeadHit.textureCoord);
            AddWaterColorAlpha();
            CheckHitOverPos(tHeadHit.textureCoord);
        }
        else
        {
            PaintKit.PaintEnd();
        }
    }

    private float durationTime = 0;
    private void CheckHitOverPos(Vector2 pTargetPos)
    {
        if (SpaData.Instance.m_PaintPosList.Count > 0)
        {
            SpaData.Instance.InitCleanserData();
            return;
        }
        // Fewer than two remaining targets counts as done. The flag makes the kit reset and the
        // face effect fire only once per category.
        if (SpaData.Instance.m_NozzlePos.Count < 2)
        {
            if (!isCategoryFinished)
            {
                isCategoryFinished = true;
                SpaData.CharacterControl.DetailPaintKit.Reset();
                SpaData.CharacterControl.PlayFaceEffect();
            }
            return;
        }

        for (int i = 0; i < SpaData.Instance.m_NozzlePos.Count; i++)
        {
            // A squared UV distance under 0.01 means within 0.1. A hit at (0.5,0.5) removes a
            // target at (0.55,0.5), giving 0.0025, but not one at (0.65,0.5), giving 0.0225. At
            // most one target is removed per hit.
            if (Vector2.SqrMagnitude(SpaData.Instance.m_NozzlePos[i] - pTargetPos) < 0.01f)
            {
                SpaData.Instance.m_NozzlePos.RemoveAt(i);
                break;
            }
        }
    }


    private void ShowOrHidePlateEvent(bool pShow, SpaCategory pCategoryType)
    {
        m_Category = pCategoryType;
        HideWater();
    }

    public bool IsTouch()
    {
        if (CCCollider.IsTouchCollider(Camera.main, this.m_Collider))
        {
            return true;
        }
        return false;
    }

    #endregion

    #region 拖拽界面动作

    /// <summary>
    /// Stops the spray and tweens to hidePos; endAction runs once the move time has elapsed.
    /// </summary>
    public void Hide(System.Action endAction = null)
    {
        waterShowerhead.ShowerEnd();
        StartCoroutine(MoveTo(hidePos, endAction));
    }

    public void Show()
    {
        if (waterShowerhead != null)
        {
            waterShowerhead.ShowerEnd();
        }
        transform.localEulerAngles = new Vector3(0, 180f, 0f);
        StartCoroutine(MoveTo(showPos));
    }

    /// <summary>
    /// Signal handler: makes the water invisible and starts the new category as unfinished.
    /// </summary>
    private void OnChangeCategory(SpaCategory category)
    {
        HideWater();
        SetCategory(category);
    }

    public void SetCategory(SpaCategory category)
    {
        isCategoryFinished = false;
        this.m_Category = category;
    }

    private IEnumerator MoveTo(Vector3 pos, System.Action endAction = null)
    {
        // The collider is off for the whole tween and re-enabled afterwards.
        if (m_Collider != null)
        {
            m_Collider.enabled = false;
        }
        // Cancelling existing tweens lets a new Show or Hide take over from one still running.
        LeanTween.cancel(gameObject);
        // Duration scales with the remaining distance. From showPos to hidePos it is 0.5 s; from
        // halfway it is 0.25 s.
        float moveTime = 0.5f * Vector3.Distance(transform.localPosition, pos) / m_ShowDistance;
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
        yield return new WaitForSeconds(moveTime);

        if (m_Collider != null)
        {
            m_Collider.enabled = true;
        }

        if (endAction != null)
        {
            endAction();
        }

        yield break;
    }

    private void HideWater()
    {
        // Does nothing until InitPaintData has created the water copy.
        if (waterMat == null)
        {
            return;
        }
        Color color = waterMat.color;
        color.a = 0f;
        waterMat.color = color;
    }

    #endregion
}
