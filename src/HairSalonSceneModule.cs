using ZenmeNia;

public class HairSalonSceneModule : CocoSceneModuleBase
{
    /// <summary>
    /// The salon's own signals: the step hand-over, the completion effect and the role's clips.
    /// </summary>
    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<HairSalonToNextStepSignal>();
        Bind<HairSalonPlayCompletePSSignal>();
        Bind<HairSalonSwitchAnimationSignal>();
    }

    protected override void CleanDatas()
    {
        Unbind<HairSalonToNextStepSignal>();
        Unbind<HairSalonPlayCompletePSSignal>();
        Unbind<HairSalonSwitchAnimationSignal>();

        base.CleanDatas();
    }
}
