/*
 * Tests GameGenericSceneBase by adding ProbeScene, a subclass that records button clicks, popup
 * closes and scene completion, to a scene's root object after boot. Boot enters the scene, sets
 * the star count, attaches the probe and runs one frame. Coin signals, the finished-star popup,
 * taps and the Escape key then drive the scene. The tests check star count, skill progress, the
 * recorded calls and the active scene.
 */
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class SceneBaseTests
    {
        /// <summary>A scene manager that records what reaches it.</summary>
        class ProbeScene : GameGenericSceneBase
        {
            /// <summary>
            /// Holds the calls in order as "button name", "popup key" or "complete", so a test can
            /// compare the whole sequence.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Takes the scene id that is current at the moment PlayEnd runs.
            /// </summary>
            public CocoSceneID EndedIn;

            protected override void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName)
            {
                Calls.Add("button " + pButtonName);
            }

            protected override void OnPopupClose(string key)
            {
                Calls.Add("popup " + key);
            }

            protected override void SceneComplete()
            {
                Calls.Add("complete");
                // Calls the base after recording so the base completion still runs; the coin test
                // relies on it to reach the Map scene.
                base.SceneComplete();
            }

            protected override void PlayEnd()
            {
                // Read before base.PlayEnd; the test at the end shows this is still the scene
                // being left while the global id already names the next one.
                EndedIn = gameGlobalData.CurSceneID;
                base.PlayEnd();
            }
        }

        static ProbeScene Boot(string scene, int stars = 0, bool keepSaves = false)
        {
            TestBoot.Boot(scene, keepSaves);
            // The star count is set after boot but before the probe is attached and the frame
            // runs.
            Record.currentStar = stars;
            // The root object carries the scene's name, so "/Spa" finds the Spa root.
            ProbeScene probe = GameObject.Find("/" + scene).AddComponent<ProbeScene>();
            // One frame lets the new component start before the test drives it.
            EngineLoop.Frame();
            return probe;
        }

        static GameRecordStateModel Record
        {
            get { return CocoMainController.Instance.GlobalBinder.GetInstance<GameRecordStateModel>(); }
        }

        /// <summary>
        /// Opens the finished-star popup directly, skipping the coin bar; the award has already
        /// applied when the next line of a test reads the record.
        /// </summary>
        static void ShowFinishedStar()
        {
            CocoMainController.ShowPopup("FinishedStarPrefab", IModalMaskType.NonMasked);
            EngineLoop.Frame();
        }

        [Fact]
        public void CoinsFillTheBarThenTheStarPopupAwardsAStarAndCompletesTheScene()
        {
            ProbeScene probe = Boot("Spa");
            GenerateStarSingal generate = CocoMainController.Instance.GlobalBinder.GetInstance<GenerateStarSingal>();
            // Five dispatches a second apart, then a tap on Gold and seven seconds, bring the bar
            // to 100/100 and the scene score to 100.
            for (int i = 0; i < 5; i++)
            {
                generate.Dispatch(5, 20);
                EngineLoop.RunSeconds(1f);
            }
            Player.Program.Tap("Gold");
            EngineLoop.RunSeconds(7f);

            GoldScoreBarView bar = Object.FindObjectOfType<GoldScoreBarView>();
            Assert.Equal("100/100", bar.TextScore.text);
            Assert.Equal(100, CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>().m_SceneScore);
            GameFinishedStarView popup = Object.FindObjectOfType<GameFinishedStarView>();
            Assert.NotNull(popup);
            Assert.Equal(1, Record.currentStar);
            Assert.Equal(0.5f, Record.styleProgress, 3);
            // The popup's bar counts stars out of three, so one star reads "1/3".
            Assert.Equal("1/3", popup.progressBarUI.GetComponent<ProgressBarControl>().GetComponentInChildren<Text>().text);

            // Six more seconds let the popup finish; the only recorded call is "complete" and the
            // game has moved to Map.
            EngineLoop.RunSeconds(6f);
            Assert.Equal(new[] { "complete" }, probe.Calls);
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
            // After a reboot that keeps saves, the awarded star is still there.
            TestBoot.Boot(keepSaves: true);
            Assert.Equal(1, Record.currentStar);
        }

        [Fact]
        public void StarsStopAtThreeAndTheContestRaisesDanceInsteadOfAStar()
        {
            Boot("Spa", stars: 3);
            ShowFinishedStar();
            // At three stars the popup adds no more.
            Assert.Equal(3, Record.currentStar);

            Boot("Contest", stars: 1, keepSaves: true);
            ShowFinishedStar();
            Assert.Equal(1, Record.currentStar);
            Assert.Equal(0.5f, Record.danceProgress, 3);
            // The contest raised dance progress to 0.5 and left the star at 1; the 0.5 style
            // progress came from the Spa popup before it and was kept by the saves.
            Assert.Equal(0.5f, Record.styleProgress, 3);
        }

        [Fact]
        public void SkillGainShrinksWithLevelAndCarriesIntoTheNextLevel()
        {
            Boot("Spa");
            Record.styleLevel = 3;
            Record.styleProgress = 0.8f;
            ShowFinishedStar();
            Assert.Equal(4, Record.styleLevel);
            // At level 3 the gain is 0.4: 0.8 + 0.4 = 1.2 reaches level 4 and carries the 0.2 left
            // over.
            Assert.Equal(0.2f, Record.styleProgress, 3);

            Record.styleLevel = 9;
            Record.styleProgress = 0f;
            ShowFinishedStar();
            // At level 9 one popup adds only 0.15, against 0.5 at the starting level.
            Assert.Equal(0.15f, Record.styleProgress, 3);
        }

        [Fact]
        public void ASceneWithoutASkillStillFliesTheStarAndCompletes()
        {
            ProbeScene probe = Boot("CoverShoot");
            ShowFinishedStar();
            EngineLoop.RunSeconds(6f);
            Assert.Equal(1, Record.currentStar);
            // CoverShoot raises no skill, so style progress stays 0 while the star is still
            // awarded.
            Assert.Equal(0f, Record.styleProgress);
            Assert.Equal(new[] { "complete" }, probe.Calls);
        }

        [Fact]
        public void ATappedButtonReachesTheSceneAndAPopupReportsItsKeyWhenClosed()
        {
            ProbeScene probe = Boot("Spa");
            Player.Program.Tap("Next");
            CocoMainController.ShowPopup("Popup/NoStarPopup", IModalMaskType.NonMasked);
            EngineLoop.Frame();
            Player.Program.Tap("Close");
            // The popup is looked up by both possible names, and neither may remain.
            Assert.Null(GameObject.Find("Popup/NoStarPopup") ?? GameObject.Find("NoStarPopup"));
            // The popup opened as "Popup/NoStarPopup" reports only its last path part as its key.
            Assert.Equal(new[] { "button Next", "popup NoStarPopup" }, probe.Calls);
        }

        [Fact]
        public void TheSceneBeingLeftStillNamesItselfInPlayEnd()
        {
            ProbeScene probe = Boot("Spa");
            CocoMainController.EnterScene(CocoSceneID.Map);
            Assert.Equal(CocoSceneID.Spa, probe.EndedIn);
            Assert.Equal(CocoSceneID.Map, CocoMainController.Instance.GlobalBinder.GetInstance<GameGlobalData>().CurSceneID);
        }

        [Fact]
        public void BackClosesTheTopPopupFirstThenLeavesTheScene()
        {
            ProbeScene probe = Boot("Spa");
            CocoMainController.ShowPopup("SpecialOffer", IModalMaskType.NonMasked);
            EngineLoop.Frame();
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Frame();
            // The first Escape closes only the popup and leaves the scene in place.
            Assert.Equal(new[] { "popup SpecialOffer" }, probe.Calls);
            Assert.Equal("Spa", SceneManager.GetActiveScene().name);

            Input.PressKey(KeyCode.Escape);
            EngineLoop.Frame();
            // The second Escape needs two frames before Map is active.
            EngineLoop.Frame();
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }
    }
}
