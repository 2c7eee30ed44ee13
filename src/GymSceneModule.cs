/*
 * Binds GymData before the base initialisation and unbinds it before the base cleanup.
 */
using ZenmeNia;

public class GymSceneModule : CocoSceneModuleBase 
{
    protected override void InitDatas()
    {
        this.Bind<GymData>();

        base.InitDatas();
    }

    protected override void CleanDatas()
    {
        this.Unbind<GymData>();

        base.CleanDatas();
    }
}
