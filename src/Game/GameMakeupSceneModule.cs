using UnityEngine;

using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;
using strange.extensions.injector.impl;

using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Adds the makeup UI signals on top of the base module. Unbinding runs in reverse before the
    /// base cleanup, so the base signals outlive these.
    /// </summary>
    public class GameMakeupSceneModule : TallenorMakeupSceneModule
    {
        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<MakeupCategoryClickSignal>();
            Bind<MakeupItemDragStartSignal>();
            Bind<MakeupItemClickSignal>();
        }

        protected override void CleanSignals()
        {
            Unbind<MakeupCategoryClickSignal>();
            Unbind<MakeupItemDragStartSignal>();
            Unbind<MakeupItemClickSignal>();
            base.CleanSignals();
        }

        protected override void InitDatas()
        {
            base.InitDatas();
        }

        protected override void CleanDatas()
        {
            base.CleanDatas();
        }
    }
}
