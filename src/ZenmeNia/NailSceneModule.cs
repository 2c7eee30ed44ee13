
/*
 * Adds the NailHideStateGuideSingal binding to the base scene module's signals and removes it
 * again during signal cleanup.
 */
namespace ZenmeNia
{
	public class NailSceneModule : CocoSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<NailHideStateGuideSingal>();
        }

        protected override void CleanSignals()
        {
            base.CleanSignals();
            Unbind<NailHideStateGuideSingal>();
        }
    }
}
