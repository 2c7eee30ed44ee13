/*
 * Gives the makeup scene its own injections: the three makeup signal types, plus a
 * GameMakeupFaceData instance bound as the catalogue. All of them are unbound again when the
 * module is cleaned.
 */
namespace ZenmeNia
{
    /// <summary>
    /// The makeup scenes' module: binds the paint, paint-end and clear signals and the makeup
    /// catalogue (ICocoMakeupData).
    /// </summary>
    public class CocoMakeupSceneModule : CocoSceneModuleBase
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<CocoMakeupPaintSignal>();
            Bind<CocoMakeupPaintEndSignal>();
            Bind<CocoMakeupClearSignal>();
        }

        protected override void CleanSignals()
        {
            // Unbinds in the reverse order of InitSignals, with the base class's bindings removed
            // last.
            Unbind<CocoMakeupPaintSignal>();
            Unbind<CocoMakeupPaintEndSignal>();
            Unbind<CocoMakeupClearSignal>();
            base.CleanSignals();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
            BindValue<ICocoMakeupData>(new GameMakeupFaceData());
        }

        protected override void CleanDatas()
        {
            Unbind<ICocoMakeupData>();
            base.CleanDatas();
        }
    }
}
