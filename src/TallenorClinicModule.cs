/*
 * Registers the clinic signal types and the clinic data with the scene module, calling the base
 * first in each override; the Clean overrides unbind the same types, so each Bind has a matching
 * Unbind.
 */
using ZenmeNia;

public class TallenorClinicModule : CocoSceneModuleBase 
{
    protected override void InitSignals()
    {
        base.InitSignals();

        Bind<ClinicTipsSignal>();
        Bind<ClinicHandSignal>();
        Bind<ClinicResetAnim>();
        Bind<ClinicPlayAnim>();
        Bind<ClinicItemDragSingal>();
        Bind<ClinicPlayWinAnim>();
        Bind<ClinicItemComplete>();
    }

    protected override void CleanSignals()
    {
        base.CleanSignals();

        // This list mirrors InitSignals; a type added there must also be removed here.
        Unbind<ClinicTipsSignal>();
        Unbind<ClinicHandSignal>();
        Unbind<ClinicResetAnim>();
        Unbind<ClinicPlayAnim>();
        Unbind<ClinicItemDragSingal>();
        Unbind<ClinicPlayWinAnim>();
        Unbind<ClinicItemComplete>();
    }


    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<TallenorClinicData>();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
        Unbind<TallenorClinicData>();
    }
}
