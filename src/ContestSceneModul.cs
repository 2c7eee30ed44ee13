/*
 * Registers the contest scene's signals, its data and GameVideoModule on the scene module's set-up
 * hooks, and removes each of them on the matching clean-up hook.
 */
using UnityEngine;
using ZenmeNia;
using Game;

public class ContestSceneModul : CocoSceneModuleBase
{
    #region overrides
    protected override void InitSignals()
    {
        base.InitSignals();
        // ContestDesignStageControl receives this signal by injection, so it has to be bound here.
        Bind<ContestStepControlSignal>();
        Bind<GameDanceSkillItemBtnClickSignal>();
        Bind<GameTalkDialogCloseSignal>();
    }

    protected override void CleanSignals()
    {
        base.CleanSignals();
        Unbind<ContestStepControlSignal>();
        Unbind<GameDanceSkillItemBtnClickSignal>();
        Unbind<GameTalkDialogCloseSignal>();
    }

    protected override void InitDatas()
    {
        base.InitDatas();
        // This is the ContestData that the contest views, such as the design screen, inject.
        Bind<ContestData>();
        Bind<CocoDressupData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        Unbind<ContestData>();
        Unbind<CocoDressupData>();
    }

    protected override void InitSubModules()
    {
        // The video module is added before the base sub-modules start, and CleanSubModules removes
        // it again.
        CocoMainController.Instance.AddModule<GameVideoModule>();
        base.InitSubModules();

    }

    protected override void CleanSubModules()
    {
        // The main controller may already be gone when the whole game shuts down.
        if (CocoMainController.Instance != null)
        {
            CocoMainController.Instance.RemoveModule<GameVideoModule>();
        }
        base.CleanSubModules();
    }
    #endregion
}
