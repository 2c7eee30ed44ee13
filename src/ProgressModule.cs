/*
 * Registers this feature's six signals and ProgressData with the module's binder on init, and
 * removes the same bindings on cleanup. Every Bind has a matching Unbind, so a new signal belongs
 * in both lists.
 */
using ZenmeNia;

public class ProgressModule : CocoModuleBase
{
	protected override void InitSignals()
	{
		base.InitSignals();

        Bind<GoldScoreBarResetSignal>();
        Bind<GenerateStarSingal>();
        Bind<GoldFlyToScoreBarFinishSignal>();
        Bind<EndSceneSignal>();
        Bind<FinishedStarCompleteSignal>();
        Bind<ProgressBarSignal>();
	}

	protected override void CleanSignals()
	{
		base.CleanSignals();

        Unbind<GoldScoreBarResetSignal>();
        Unbind<GenerateStarSingal>();
        Unbind<GoldFlyToScoreBarFinishSignal>();
        Unbind<EndSceneSignal>();
        Unbind<FinishedStarCompleteSignal>();
        Unbind<ProgressBarSignal>();
	}

    protected override void InitDatas()
    {
        base.InitDatas();
 
        // ProgressData is bound with the data step, apart from the signals, and unbound in
        // CleanDatas.
        Bind<ProgressData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();

        Unbind<ProgressData>();
    }
}
