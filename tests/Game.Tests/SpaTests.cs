/*
 * Plays the Spa scene through Player.Program script lines such as "drag Tool to Face u,v", "tap
 * Name" and "wait seconds". Wash and Pimples hold face points as "u,v" text, and Over drags a tool
 * to each point in turn with a pause after each. BootAndListen boots into Spa, waits a second, and
 * collects every SpaCategory sent on the scene's SpaNextSignal, so a test can see which steps
 * finished. Other tests cover tab switching, the tray's show and hide callbacks, the perfume
 * particles, and the GetNext and GetPaintLayer helpers on SpaCategory.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class SpaTests
    {
        /// <summary>
        /// Cleanser and MaskBrush use all eight points; Nozzle uses the first seven.
        /// </summary>
        static readonly string[] Wash = { "0.6699755,0.2137244", "0.454484,0.2014213", "0.7742913,0.2967", "0.5555422,0.3728214",
            "0.3655397,0.3154756", "0.6601384,0.5848465", "0.4550103,0.5841321", "0.5609996,0.5766369" };
        /// <summary>
        /// Pimple and Swab both use these seven points.
        /// </summary>
        static readonly string[] Pimples = { "0.5185547,0.56640625", "0.5957031,0.54785156", "0.578125,0.4638672",
            "0.38378906,0.31347656", "0.42773438,0.23535156", "0.67089844,0.328125", "0.7470703,0.28710938" };

        static void Run(params string[] lines)
        {
            // Runs the lines in order; wait lines advance game time before the next line.
            foreach (string line in lines)
                Player.Program.Run(line);
        }

        /// <summary>Drags the tool onto the face at each point, a short pause after each.</summary>
        static void Over(string tool, IEnumerable<string> points, float pause = 0.3f)
        {
            // For example, the first Pouch point gives "drag Pouch to Face 0.3468242,0.3852028"
            // followed by "wait 0.3".
            foreach (string uv in points)
                Run("drag " + tool + " to Face " + uv, "wait " + pause);
        }

        static List<SpaCategory> BootAndListen()
        {
            TestBoot.Boot("Spa");
            EngineLoop.RunSeconds(1f);
            var sent = new List<SpaCategory>();
            // The signal comes from the Spa module's own binder, not the global one.
            GameObject.Find("/Spa").GetComponent<SpaSceneModule>().injectionBinder.GetInstance<SpaNextSignal>().AddListener(sent.Add);
            return sent;
        }

        static T Global<T>()
        {
            return CocoMainController.Instance.GlobalBinder.GetInstance<T>();
        }

        [Fact]
        public void EightStepsFillTheBarGiveTheStarAndLeaveToTheMap()
        {
            List<SpaCategory> sent = BootAndListen();
            // The star count is read first so the award can be checked as one more.
            int star = Global<GameRecordStateModel>().currentStar;

            Over("Cleanser", Wash);
            Run("wait 1");
            Over("Nozzle", Wash.Take(7), 1.2f);
            Run("wait 1");
            Over("MaskBrush", Wash);
            // The two cucumbers are placed, then tapped.
            Run("drag Cucumber0 to Face 0.35,0.6", "wait 1", "drag Cucumber1 to Face 0.65,0.6", "wait 2",
                "tap Cucumber0", "wait 1", "tap Cucumber1", "wait 1.5");
            Over("Nozzle", Wash.Take(7), 1.2f);
            Run("wait 1");
            Over("Pimple", Pimples);
            Over("Swab", Pimples);
            // The nose strip is dragged onto the face and then dragged away downward.
            Run("wait 1", "drag Nosestrip to Face 0.5,0.45", "wait 2.5", "drag Nosestrip to Face 0.5,0.1", "wait 1.5");
            Run("drag Steam to Face 0.5,0.5 3", "wait 1");
            Over("Pouch", new[] { "0.3468242,0.3852028", "0.7602941,0.3814975" });
            Run("wait 1");
            Over("Concealer", new[] { "0.3425685,0.3210215", "0.4691529,0.3506197", "0.6687119,0.3404155", "0.7533531,0.3210792" });
            Run("wait 1", "drag Perfume to Face 0.5,0.6 3", "wait 4");

            // Each step is sent once, in the order SpaData.GetCategory lists.
            Assert.Equal(SpaData.GetCategory(), sent);
            Assert.Equal(100, Global<GameGlobalData>().m_SceneScore);
            Assert.Equal(star + 1, Global<GameRecordStateModel>().currentStar);
            // The scene leaves for Map only after twelve more seconds.
            Run("wait 12");
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void AToolDroppedAwayFromTheFaceLeavesTheStepUnfinished()
        {
            List<SpaCategory> sent = BootAndListen();

            // A u of 1.3 is beyond the right edge of a 0 to 1 range.
            Run("drag Cleanser to Face 1.3,0.05", "wait 1");

            // The paint list still holds eight entries and no step is reported.
            Assert.Equal(8, SpaData.Instance.m_PaintPosList.Count);
            Assert.Empty(sent);
        }

        [Fact]
        public void ATabTapSwitchesStepAndTheSelectedTabIgnoresTaps()
        {
            List<SpaCategory> sent = BootAndListen();

            Run("tap Tab_Pouch", "wait 1.5");
            SpaPouchButton pouch = Object.FindObjectOfType<SpaPouchButton>();
            // Tapping the selected tab again keeps the same pouch button, so the step is not
            // rebuilt.
            Run("tap Tab_Pouch", "wait 1.5");

            Assert.Equal(SpaCategory.Pouch, Object.FindObjectOfType<SpaCategoryControl>().m_SelectedButton.Category);
            Assert.NotNull(pouch);
            Assert.Same(pouch, Object.FindObjectOfType<SpaPouchButton>());
            Assert.Null(Object.FindObjectOfType<SpaCleanserButton>());
            // Switching tabs does not count as finishing a step.
            Assert.Empty(sent);
        }

        [Fact]
        public void ATrayHiddenWhileShowingEndsOnlyAsHiddenAndThePerfumeStopsWhenLetGo()
        {
            BootAndListen();
            Run("tap Tab_Nosestrip", "wait 1.5", "drag Nosestrip to Face 0.5,0.45", "wait 1");
            SpaTrayView tray = Object.FindObjectOfType<SpaTrayView>();
            var ends = new List<string>();
            tray.Show(() => ends.Add("shown"));
            EngineLoop.Frame();
            // Hiding one frame after showing cancels the show callback; only "hidden" is recorded.
            tray.Hide(() => ends.Add("hidden"));
            EngineLoop.RunSeconds(1f);
            Assert.Equal(new[] { "hidden" }, ends);

            ParticleSystem perfume = Player.Program.Find("m_Perfume").GetComponent<ParticleSystem>();
            Run("tap Tab_Perfume", "wait 1.5", "drag Perfume to Face 0.5,0.6 1");
            // The particles are not playing once the drag has ended, whether the drag was short or
            // long.
            Assert.False(perfume.isPlaying);
            Run("wait 1", "drag Perfume to Face 0.5,0.6 3");
            Assert.False(perfume.isPlaying);
        }

        [Fact]
        public void StepsFollowTheTabOrderAndPerfumeIsLast()
        {
            SpaCategory[] order = SpaData.GetCategory();
            // Each step's GetNext is the entry after it in the tab order.
            for (int i = 0; i + 1 < order.Length; i++)
                Assert.Equal(order[i + 1], order[i].GetNext());
            Assert.Equal(SpaCategory.Perfume, SpaCategory.Perfume.GetNext());
            // Perfume leads back to itself, and PimpleSwab has no next step.
            Assert.Equal(SpaCategory.None, SpaCategory.PimpleSwab.GetNext());
        }

        [Fact]
        public void EachStepPaintsItsOwnLayer()
        {
            // Covers every SpaCategory value, None included, and all of their layers must differ.
            int[] layers = System.Enum.GetValues(typeof(SpaCategory)).Cast<SpaCategory>().Select(c => c.GetPaintLayer()).ToArray();

            Assert.Equal(301, SpaCategory.Cleanser.GetPaintLayer());
            Assert.Equal(309, SpaCategory.PimpleSwab.GetPaintLayer());
            Assert.Equal(layers.Length, layers.Distinct().Count());
        }
    }
}
