/*
 * Binds this scene's two click signals and two data types on setup and unbinds them on cleanup.
 * Each clean method unbinds this scene's own types before calling the base, the reverse of the
 * init methods, which call the base before binding.
 */
using ZenmeNia;

namespace Game
{
    /// <summary>The dress-up scene's module: its data, lock state and the list's click signals.</summary>
    public class GameDressupSceneModule : CocoSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<CocoDressupCategoryBtnClickSignal>();
            Bind<CocoDressupItemBtnClickSignal>();
        }

        protected override void CleanSignals()
        {
            Unbind<CocoDressupCategoryBtnClickSignal>();
            Unbind<CocoDressupItemBtnClickSignal>();
            base.CleanSignals();
        }

        /// <summary>
        /// The data types are bound separately from the signals, so a data binding stays in place
        /// until CleanDatas runs.
        /// </summary>
        protected override void InitDatas()
        {
            base.InitDatas();
            Bind<CocoDressupData>();
            Bind<CocoDressupStateModel>();
        }

        protected override void CleanDatas()
        {
            Unbind<CocoDressupData>();
            Unbind<CocoDressupStateModel>();
            base.CleanDatas();
        }
    }
}
