/*
 * Checks the shared framework pieces: dependency injection into views, the timed coroutine wait,
 * and the persistent record. SpaProbe is a GameView with two injected properties. Parented under
 * the Spa scene module, it should receive both a scene-bound signal and the single global
 * GameGlobalData. When the scene is left, the module's binder should drop the scene binding but
 * keep the global one.
 */
using strange.extensions.signal.impl;
using TabTale;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// A bare view whose only job is to show what a scene module injects into views placed
        /// beneath it.
        /// </summary>
        class SpaProbe : GameView
        {
            [Inject]
            public SpaNextSignal next { get; set; }
            [Inject]
            public GameGlobalData globalData { get; set; }
        }

        [Fact]
        public void SceneModuleBindsForItsViewsAndUnbindsWhenTheSceneIsLeft()
        {
            TestBoot.Boot("Spa");
            SpaSceneModule module = Object.FindObjectOfType<SpaSceneModule>();
            GameObject view = new GameObject("probe");
            view.transform.SetParent(module.transform);
            SpaProbe probe = view.AddComponent<SpaProbe>();

            // Injection has to be complete as soon as AddComponent returns, because the assertions
            // run without advancing a frame.
            Assert.NotNull(probe.next);
            Assert.Same(CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>(), probe.globalData);
            Assert.Equal(CocoSceneID.Spa, probe.globalData.CurSceneID);

            // The binder is captured before the scene changes, so the checks afterwards look at
            // this same binder object.
            strange.extensions.injector.impl.InjectionBinder binder = module.injectionBinder;
            Player.Program.EnterScene("Map");
            Assert.False(binder.HasBinding(typeof(SpaNextSignal)));
            Assert.True(binder.HasBinding(typeof(GameGlobalData)));
        }

        [Fact]
        public void WaitForTimeResumesAfterItsFrames()
        {
            TestBoot.Boot();
            bool done = false;
            CocoMainController.Instance.StartCoroutine(CocoWait.WaitForTime(1f, () => done = true));
            // WaitForTime(1f) must not fire after 29 frames and must fire on the 30th. This pins
            // one second to 30 EngineLoop frames.
            for (int i = 0; i < 29; i++)
                EngineLoop.Frame();
            Assert.False(done);
            EngineLoop.Frame();
            Assert.True(done);
        }

        [Fact]
        public void RecordSurvivesANewBoot()
        {
            TestBoot.Boot();
            CocoMainController.Instance.GlobalBinder.GetInstance<GameRecordStateModel>().SetData("flow", 7);
            // keepSaves: true restarts the game without wiping saves, so the value 7 written
            // before the reboot must read back after it.
            TestBoot.Boot(keepSaves: true);
            Assert.Equal(7, CocoMainController.Instance.GlobalBinder.GetInstance<GameRecordStateModel>().GetInt("flow"));
        }
    }
}
