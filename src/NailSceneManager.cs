/*
 * Controls the nail salon scene. It prepares the character, hides clothing that covers the hands,
 * adds a separate hand model, and wires the guide and UI to the nail controls. Multi-touch is
 * turned off while the scene is registered and restored afterwards. cleanCharacter undoes
 * initCharacter's changes in reverse: it shows the dress again, destroys the hand and clears the
 * role entity, and only then calls the base cleanup.
 */
using ZenmeNia;
using UnityEngine;
using System.Collections.Generic;
using Game;

/// <summary>
/// 指甲编辑场景主控
/// </summary>
public class NailSceneManager : GameGenericSceneBase
{
	#region 属性
	/// <summary>
	/// 游戏数据
	/// </summary>
	[Inject]
	public GameGlobalData globalData { get; set; }

	/// <summary>
	/// 场景数据
	/// </summary>
	[Inject]
	public ShapingRoleData shapingData { set; get; }
    #endregion

    //主摄像机
    private Camera mainCamera;

	private NailRoleEntity roleEntity;
	//手饰碰撞根节点
	[SerializeField]
	private Transform braceletsColliderRoot;

    /// <summary>
    /// Lists taken from the top, dress and accessories categories, kept so that ResumeSomeDress can
    /// reactivate exactly the items HideSomeDress turned off.
    /// </summary>
    private List<List<CocoDressItemModelSet>> needHideDress;
    private CocoDressItemModelSet Hand;

	private bool recordTap;
    #region unity生命周期

    protected override void OnRegister()
    {
        base.OnRegister();
        // Saves the previous setting so that OnUnRegister can restore it.
        this.recordTap = UnityEngine.Input.multiTouchEnabled;
        UnityEngine.Input.multiTouchEnabled = false;
    }

    protected override void OnUnRegister()
    {
        base.OnUnRegister();
        UnityEngine.Input.multiTouchEnabled = recordTap;
    }

	protected override void initCharacter()
	{
		base.initCharacter();
		// Switches the role to the nail animator and idle pose before NailRoleEntity.Init records
		// its dress and builds the nail controls.
		m_CurRole.gameObject.SetActive(true);
		m_CurRole.Animation.SetAutoSwithEnable(false);
		m_CurRole.Animation.SetAnimatorController("nail_animator");
		m_CurRole.Animation.Play("nailsalon");

		roleEntity = new NailRoleEntity();
		roleEntity.Init(m_CurRole, braceletsColliderRoot);

        this.HideSomeDress();

		NailGuideControl guideControl = GetComponentInChildren<NailGuideControl>(true);
		guideControl.InitGuide(roleEntity.NailControl.ColliderControl);
		
		this.AddHand();
	}

	protected override void PlayStart()
	{
		base.PlayStart();
		// The first-entry flag is cleared so that the tutorial step is reported only on the first
		// visit.
		if (recordStateModel.firstEnterScene(CocoSceneID.NailSalon))
		{
			recordStateModel.SetFirstEnteredScene(CocoSceneID.NailSalon, false);
			GameFlurry.DeltaDNA_TutorialStepCompleted("Nail_entered", 30, true, string.Empty);
		}
    }

	protected override void cleanCharacter()
	{
        this.ResumeSomeDress();

		if (nailHand != null)
		{
			GameObject.Destroy(nailHand);
        }

		if (roleEntity != null)
		{
			roleEntity.Clear();
			roleEntity = null;
		}

		base.cleanCharacter();
	}

	/// <summary>
	/// 隐藏身体部分 全身 + 配饰
	/// </summary>
	private void HideSomeDress()
    {
		needHideDress = new List<List<CocoDressItemModelSet>>();
		string[] categorys = new string[]
		{
			"top",
			"dress",
			"accessories"
		};

		foreach (string category in categorys)
		{
			var items = m_CurRole.Dress.GetDressItemsByCategory(category);
			if(items != null)
				needHideDress.Add(items);
		}

		foreach(var l in needHideDress)
        {
            foreach(var p in l)
            {
				p.IsActive = false;
            }
        }


		Hand = m_CurRole.Dress.GetDressItem("hand");
        if (Hand != null)
        {
			Hand.IsActive = false;
        }
        
    }

    /// <summary>
    /// 显示被隐藏的身体部分
    /// </summary>
    private void ResumeSomeDress()
    {
        // The null check and the reset below mean a second call does nothing.
        if (needHideDress == null) return;

        foreach (var l in needHideDress)
        {
            foreach (var p in l)
            {
                p.IsActive = true;
            }
        }

        needHideDress = null;

        if (Hand != null)
        {
            Hand.IsActive = true;
        }
        Hand = null;
    }

    protected override void initScene()
	{
		base.initScene();
		mainCamera = Camera.main;
		mainCamera.transform.localPosition = new Vector3(0.06f, 1.5f, 0.33f);
	}

	protected override void initUI()
	{
		base.initUI();
		// This reads roleEntity, so initCharacter must already have created it.
		GetComponent<NailUIControl>().Init(m_CurRole, roleEntity.NailControl);
	}
    #endregion

	private GameObject nailHand;

	private void AddHand()
    {
		// The hand model is bound to the role's bones and tinted with the current skin colour so
		// it matches the character.
		nailHand = CocoLoad.Instantiate("nail_hand_001", this.m_CurRole.transform, CocoLoad.TransStayOption.Non);
		this.m_CurRole.Dress.RebindModelBone(nailHand);

        this.shapingData.SetPartSkinColor(nailHand.GetComponentInChildren<SkinnedMeshRenderer>(), this.globalData.curRoleInfos.skincolor);
    }

	//播放贴图粒子
	public static void PlayParticle(Vector3 pos, string prefabs, Game.CocoAudioID audio = Game.CocoAudioID.Nail_01)
	{
		// The particle is parented to the UI canvas, so the scene position is converted into UI
		// world space.
		GameObject particle = CocoLoad.Instantiate(prefabs, CocoMainController.Canvas_UI.transform, CocoLoad.TransStayOption.Non);
		particle.transform.position = CCTool.GetSceneToUIWorldPos(pos);
		CocoAudio.PlaySound(audio, false);
	}
}
