/*
 * Runs the hair salon scene. Awake creates a 768x768 render texture that feeds both the mirror
 * camera and a raw image, and Start turns off multi-touch and locks the shower until the shampoo
 * step ends. Step completions arrive on the injected next-step signal, which is subscribed in
 * AddListeners and dropped in RemoveListeners. Each completion is recorded in HairSalonData and
 * moves the scene on: the shampoo hands dragging to the shower, and the shower opens the UI
 * control. The character's first "top" item is hidden at setup; PlayEnd shows it again, restores
 * multi-touch, closes modals, frees the mirror texture and resets the hair.
 */
using UnityEngine;
using UnityEngine.UI;
using Game;
using TabTale;
using ZenmeNia;

public class GameHairSalonScenceManager : GameGenericSceneBase
{
	public Camera m_MirCam;
	public RawImage m_MirImage;


	private float process;
	private RenderTexture mirRT;

    private HairSalonRoleControl m_RoleControl;
	private GameObject m_RoleJacket;

	[SerializeField]
	private Image m_BackButton;

	[Inject]
	public HairSalonToNextStepSignal toNextStepSignal { get; set; }

    #region Func

    protected override void AddListeners()
    {
		base.AddListeners();
		toNextStepSignal.AddListener(OnNextStep);
	}

	protected override void RemoveListeners()
    {
        base.RemoveListeners();
        toNextStepSignal.RemoveListener(OnNextStep);
    }

    /// <summary>
    /// Records the finished step and hands over: the shampoo to the shower, the shower to the
    /// styling panel.
    /// </summary>
    void OnNextStep(HairsalonCategory category)
    {
        // completeStepList is created by HairSalonData.Init, which must therefore have run first;
        // a category that is already recorded is not added twice.
        HairSalonData.Instance.AddFinishedCategory(category);
        Debug.Log("[hairsalon] step done: " + category);
        if (category == HairsalonCategory.Shampoo)
        {
            GetComponentInChildren<HairSalonShampooView>().enableDrag = false;
            GetComponentInChildren<HairSalonShowerView>().enableDrag = true;
        }
        else if (category == HairsalonCategory.Shower)
        {
            GetComponentInChildren<HairSalonUIControl>().Show();
        }
    }

    protected override void Awake()
    {
        base.Awake();
		InitRenderTex();
    }

    protected override void Start()
    {
        base.Start();
        Input.multiTouchEnabled = false;
        // The shower waits for the shampoo.
        GetComponentInChildren<HairSalonShowerView>().enableDrag = false;
	}

    void InitRenderTex()
    {
        // 768x768 with a 24-bit depth buffer; PlayEnd releases and destroys this texture.
        mirRT = new RenderTexture(768, 768, 24, RenderTextureFormat.ARGB32);
        mirRT.Create();
        m_MirCam.targetTexture = mirRT;
        m_MirImage.texture = mirRT;
    }
	#endregion

	#region override 

	protected override void initCharacter()
	{
		base.initCharacter();
		m_RoleControl = GetComponent<HairSalonRoleControl>();
		m_RoleControl.InitCharacter();

		var jackets = m_CurRole.Dress.GetDressItemsByCategory("top");
		if (jackets != null && jackets.Count > 0)
		{
			// Only the first renderer of the first top item is hidden, and it stays hidden until
			// PlayEnd.
			m_RoleJacket = jackets[0].ItemRenderers[0].gameObject;
			m_RoleJacket.SetActive(false);
		}
	}

	protected override void PlayEnd()
	{
		if (m_RoleJacket != null)
		{
			m_RoleJacket.SetActive(true);
		}
		Input.multiTouchEnabled = true;
		base.PlayEnd();
        m_MainController.popManager.CloseAllModals();
		// Both references are cleared before Release and Destroy, so neither the camera nor the
		// image keeps pointing at a destroyed texture.
		m_MirCam.targetTexture = null;
		m_MirImage.texture = null;
		mirRT.Release();
		Destroy(mirRT);

        m_RoleControl.ResetHair();

    }

    void PlayCompleteButtonAction()
	{
    }

	protected override void SceneComplete()
    {
        base.SceneComplete();
        GameCenterData.Instance.SetHairMasterAchievements();
    }

    #endregion
}
