/*
 * Adds the three makeup UI signals to the makeup scene module. They are bound after the base
 * signals and unbound before the base cleanup, and data setup is left to the base class.
 */
using UnityEngine;


using ZenmeNia;

namespace Game
{
    public class GameMakeupSceneModule : CocoMakeupSceneModule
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
