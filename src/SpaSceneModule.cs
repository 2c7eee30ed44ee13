/*
 * Binds the spa signals when the scene module sets up its data, and unbinds them on cleanup before
 * the base cleanup runs.
 */
using UnityEngine;
using ZenmeNia;

public class SpaSceneModule : CocoSceneModuleBase
{
    protected override void InitDatas()
    {
        base.InitDatas();
        Bind<SpaNextSignal>();
        Bind<SpaCategorySignal>();
    }

    protected override void CleanDatas()
    {
        Unbind<SpaNextSignal>();
        Unbind<SpaCategorySignal>();

        base.CleanDatas();
    }
}
