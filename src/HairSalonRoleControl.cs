using UnityEngine;
using ZenmeNia;

/// <summary>
/// The salon's role: its hair (defaultHair, the one it came with, until a hairstyle is picked),
/// its clips (HairSalonAnimationData, and those HairSalonSwitchAnimationSignal carries) and the
/// hair effects.
/// </summary>
public class HairSalonRoleControl : TabTale.GameView
{
    [SerializeField]
    private ParticleSystem m_FinishedEffect;

    [SerializeField]
    private ParticleSystem m_PaintHairEffect;

    private string m_DefaultHairId;

    [Inject]
    public CocoRoleControl roleControl { get; set; }

    [Inject]
    public HairSalonSwitchAnimationSignal switchAnimation { get; set; }

    [Inject]
    public HairSalonPlayCompletePSSignal completePsSignal { get; set; }

    public GameObject defaultHair { get; private set; }

    public bool defaultHairIsActive { get; set; }

    public CocoRoleEntity Role
    {
        get { return roleControl.CurRole; }
    }

    /// <summary>The renderer of the hair the role wears now.</summary>
    public SkinnedMeshRenderer HairRenderer
    {
        get { return Role.Dress.GetDressItemsByCategory("hair")[0].ItemRenderers[0]; }
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        switchAnimation.AddListener(OnSwitchAnimation);
        completePsSignal.AddListener(OnCompletePs);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        switchAnimation.RemoveListener(OnSwitchAnimation);
        completePsSignal.RemoveListener(OnCompletePs);
    }

    /// <summary>Resets the salon's steps, notes the role's own hair and starts the salon's idle clips.</summary>
    public void InitCharacter()
    {
        HairSalonData.Instance.Init();
        CocoDressItemModelSet hair = Role.Dress.GetDressItemsByCategory("hair")[0];
        defaultHair = hair.Model;
        m_DefaultHairId = hair.ItemHolder.id;
        defaultHairIsActive = true;
        Role.Animation.SetAnimationData(new HairSalonAnimationData());
        Role.Animation.SetAutoSwithEnable(true);
        Role.Animation.Play(HairSalonData.Instance.CA_Salon_Standby01_Noloop);
    }

    /// <summary>Puts on hairstyle index (hair_00N_001), shown or hidden.</summary>
    public void SetHair(int index, bool show)
    {
        Role.Dress.AddDressItem(string.Format("hair_{0:D3}_001", index)).IsActive = show;
    }

    /// <summary>Gives the role its own hair back, undyed.</summary>
    public void ResetHair()
    {
        Role.Dress.AddDressItem(m_DefaultHairId).IsActive = true;
        HairRenderer.material.SetTexture(HairPaintColorControl.MaskProperty, null);
        defaultHair = Role.Dress.GetDressItem(m_DefaultHairId).Model;
        defaultHairIsActive = true;
    }

    public void PlayFinishedEffect()
    {
        m_FinishedEffect.Play();
    }

    /// <summary>The dye shower's spray, in the dye's colour.</summary>
    public void PlayPaintHairEffect(Color color)
    {
        m_PaintHairEffect.GetComponent<Renderer>().material.color = color;
        m_PaintHairEffect.Play();
    }

    /// <summary>A brush stroke has dyed the hair: a sparkle in the dye's colour.</summary>
    public void SetHairUpdatred()
    {
        PlayPaintHairEffect(HairSalonData.Instance.currentHairColor);
    }

    /// <summary>Dragging loops a clip with the idle clips off (autoSwitch false); a release plays one and lets them go on.</summary>
    private void OnSwitchAnimation(CCAnimationData data, bool autoSwitch)
    {
        Role.Animation.SetAutoSwithEnable(autoSwitch);
        Role.Animation.Play(data);
    }

    private void OnCompletePs(HairsalonCategory category)
    {
        PlayFinishedEffect();
    }
}
