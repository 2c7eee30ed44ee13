/*
 * Drives the Contest scene through the Player script runner and EngineLoop time, then checks the
 * state behind the scene. Each test boots fresh saves with Enter or Show, plays taps, drags, key
 * presses and waits, and asserts on two places. One is ContestData, held in the scene's own
 * injection binder. The other is the record and country models in the global binder. Show skips
 * the UI and fills the move slots directly before it dispatches PlayDance, so pose and score
 * checks don't depend on tap timing.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class ContestTests
    {
        /// <summary>
        /// Resolves from the global binder of CocoMainController.Instance, so it is only meaningful
        /// after TestBoot.Boot has run.
        /// </summary>
        static T Global<T>()
        {
            return CocoMainController.Instance.GlobalBinder.GetInstance<T>();
        }

        static ContestData Data
        {
            // Looked up again on each read through the "/Contest" root object, so it always gives
            // the live scene's data. It is only usable while Contest is loaded: once the scene has
            // changed to Map, Find finds no object to call GetComponent on.
            get { return GameObject.Find("/Contest").GetComponent<ContestSceneModul>().injectionBinder.GetInstance<ContestData>(); }
        }

        static GameRecordStateModel Record
        {
            get { return Global<GameRecordStateModel>(); }
        }

        /// <summary>Enters the contest with that many stars (and shows done) on fresh saves.</summary>
        static void Enter(int stars, int shows = 0)
        {
            // Boot comes first because it resets the saves. Stars and show count are written after
            // it and before EnterScene, so the scene sees them when it loads.
            TestBoot.Boot();
            Record.currentStar = stars;
            Record.ShowCompleteTimes = shows;
            // Seeds a single country at score 10; the podium test below expects the total to reach
            // 13 after a show that asserts CountryScore 3.
            Global<GameCountryScoreStateModel>().CountryDataList = new List<CountryData> { new CountryData { countrySimpleName = "flag_fr", score = 10 } };
            Player.Program.EnterScene("Contest");
            // One second of engine time lets the scene finish starting before any assert or script
            // line.
            EngineLoop.RunSeconds(1f);
        }

        static void Run(params string[] lines)
        {
            // Lines run in order and each "wait N" advances engine time, so the waits between taps
            // are what let animations and step changes finish.
            foreach (string line in lines)
                Player.Program.Run(line);
        }

        /// <summary>Drags the medal onto the prize panel's centre, as its UI camera sees it.</summary>
        static void DragMedal()
        {
            // The medal's own parent camera projects the centerPoint's world position to screen
            // space. All five pointer events then carry that one position, so the drop happens
            // over the prize panel's centre.
            global::ShowDragMedalUIView medal = Player.Program.Find("Medal").GetComponent<global::ShowDragMedalUIView>();
            Camera ui = medal.GetComponentInParent<Camera>();
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.position = ui.WorldToScreenPoint(Player.Program.Find("centerPoint").transform.position);
            medal.OnPointerDown(data);
            medal.OnBeginDrag(data);
            medal.OnDrag(data);
            medal.OnEndDrag(data);
            medal.OnPointerUp(data);
        }

        [Fact]
        public void StageMovesShowVoteAndPodiumLeadToTheMap()
        {
            Enter(3);
            // With no shows done, a visit starts at DesignDance; later visits start at
            // DesignStage, as the test further down checks.
            Assert.Equal(ContestStep.DesignDance, Data.curDanceStep);
            Run("tap ToDesiginState", "wait 1", "tap dance_Floor", "wait 1", "tap _Floor_003", "wait 1.5", "tap _Floor_002", "wait 1.5");
            Assert.Equal(ContestStep.DesignStage, Data.curDanceStep);
            Assert.Contains("Contest_Scene/gym_stage_003", Data.m_CurDanceStageData);
            Assert.DoesNotContain("Contest_Scene/gym_stage_002", Data.m_CurDanceStageData);

            Run("tap GotoSelectMove", "wait 1", "tap skillItem_0", "wait 1", "tap skillItem_4", "wait 1", "tap skillItem_2",
                "tap skillItem_1", "wait 1", "tap skillItem_5", "wait 1", "drag Slot2 to ToDance", "wait 1", "tap ToDance", "wait 11",
                "tap dance_SceneEffect", "wait 0.5", "tap effect_SceneEffect_2", "tap dance_BodyEffect", "wait 0.5", "tap effect_BodyEffect_1");
            // Empty slots are mapped to null int? values, so the expected sequence can mark the
            // second slot as empty.
            Assert.Equal(new int?[] { 0, null, 1, 5 }, Data.SelectSkills.Select(s => s == null ? (int?)null : s.m_Index));
            Assert.Equal(new[] { ContestCategory.SceneEffect, ContestCategory.BodyEffect }, Data.CurPlayerEffectData.Select(e => e.m_EffectCategory));

            Run("wait 8");
            Assert.Equal(1, Record.ShowCompleteTimes);
            Assert.Equal(2, Record.FlowStep);
            Assert.Equal(3, Record.CountryScore);
            // The popup may sit under a "Popup" parent or at the root, so either path passes.
            Assert.NotNull(Player.Program.Find("Popup/SaveVideoPopup") ?? Player.Program.Find("SaveVideoPopup"));

            Run("tap Close", "wait 1", "tap Talk", "wait 8", "tap DanceVote02", "wait 12", "tap Talk", "wait 1");
            Assert.Equal(ContestStep.ShowFinalScore, Data.curDanceStep);
            Run("tap Close", "wait 1", "tap Close", "wait 6");
            Assert.Equal(ContestStep.GetPride, Data.curDanceStep);
            List<CountryData> countries = Global<GameCountryScoreStateModel>().CountryDataList;
            // The seeded 10 plus this show's 3 country points gives 13 across all countries.
            Assert.Equal(13, countries.Sum(c => c.score));

            DragMedal();
            Run("wait 6");
            Assert.NotNull(Player.Program.Find("Panel_RateUSPop"));
            Run("tap Close", "wait 1");
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void UnlockedStageItemsMarkNoLockedUseAndTheStageTimeIsClosedOnLeaving()
        {
            // Starting at shows 1 puts the scene straight at the stage design.
            Enter(3, shows: 1);
            StringWriter log = new StringWriter();
            TextWriter console = System.Console.Out;
            // Console output is captured so the analytics line can be searched. The finally block
            // puts the old writer back even when a tap throws, so later tests keep writing to the
            // real console.
            System.Console.SetOut(log);
            try
            {
                Run("tap dance_Floor", "wait 1", "tap _Floor_003", "wait 1.5", "tap _Floor_001", "wait 1.5", "tap GotoSelectMove");
            }
            finally
            {
                System.Console.SetOut(console);
            }
            // Both floor picks were of unlocked items, so neither is marked as a rewarded-video
            // use.
            Assert.Equal(new[] { false, false }, Global<GameGlobalData>().floorRvUse);
            Assert.Contains("[flurry] Competition_Stage_Design_duration_unlocked duration=", log.ToString());
        }

        [Fact]
        public void TooFewStarsShowTheNoStarPopupWhoseCloseGoesToTheMap()
        {
            // Two stars are too few: the step stays None and the no-star popup's Close leads to
            // the Map.
            Enter(2);
            Assert.Equal(ContestStep.None, Data.curDanceStep);
            Run("tap Close", "wait 1");
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void LaterVisitsStartAtTheStageAndBackStepsToItBeforeTheMap()
        {
            Enter(3, shows: 1);
            Assert.Equal(ContestStep.DesignStage, Data.curDanceStep);
            // The first Escape steps back from move selection to the stage; only the second one
            // leaves for the Map.
            Run("tap GotoSelectMove", "wait 1", "key Escape");
            Assert.Equal(ContestStep.DesignStage, Data.curDanceStep);
            Run("key Escape");
            Assert.Equal("Map", SceneManager.GetActiveScene().name);
        }

        /// <summary>Runs the show with those moves (catalogue indices, -1 an empty slot) at that many stars; returns the pose control.</summary>
        static global::DancePosControl Show(int stars, int shows, params int[] moves)
        {
            // The scene is entered with 3 stars so it opens normally rather than at the no-star
            // popup. The star count for scoring is set afterwards, since the show reads it later.
            Enter(3, shows);
            Record.currentStar = stars;
            List<GameSkillsData> catalogue = GameSkillsData.Catalogue();
            foreach (int move in moves)
                Data.AddSelectSkill(move < 0 ? null : catalogue[move]);
            GameObject.Find("/Contest").GetComponent<ContestSceneModul>().injectionBinder.GetInstance<ContestStepControlSignal>().Dispatch(ContestStep.PlayDance);
            // Twenty seconds is enough for these shows to end; the pause test relies on a show not
            // ending on its own while paused.
            EngineLoop.RunSeconds(20f);
            return GameObject.Find("/Contest").transform.Find("poseControl").GetComponent<global::DancePosControl>();
        }

        [Fact]
        public void ACentreMoveLastHoldsTheCentreAndBeforeAnEmptySlotCrossesOnFromIt()
        {
            // With catalogue move 12 last the pose ends centred. The same moves followed by an
            // empty slot end off centre, at point index 0, and the show still reaches SaveVideo.
            global::DancePosControl pose = Show(3, 0, 0, 12);
            Assert.True(pose.isCenter);

            pose = Show(3, 0, 0, 12, -1);
            Assert.False(pose.isCenter);
            Assert.Equal(0, pose.CurPointIndex);
            Assert.Equal(ContestStep.SaveVideo, Data.curDanceStep);
        }

        [Fact]
        public void ThePausePopupHoldsTheShowUntilItCloses()
        {
            Enter(3);
            Data.AddSelectSkill(GameSkillsData.Catalogue()[0]);
            GameObject.Find("/Contest").GetComponent<ContestSceneModul>().injectionBinder.GetInstance<ContestStepControlSignal>().Dispatch(ContestStep.PlayDance);
            // Thirty paused seconds exceed the twenty a show needs elsewhere, so a step still at
            // PlayDance shows that time was held.
            Run("wait 1", "tap Pause", "wait 30");
            Assert.Equal(ContestStep.PlayDance, Data.curDanceStep);
            Run("tap Play", "wait 20");
            Assert.Equal(ContestStep.SaveVideo, Data.curDanceStep);
        }

        [Fact]
        public void ASecondShowTimesItsEffectPicksLikeTheFirst()
        {
            Enter(3);
            Data.AddSelectSkill(GameSkillsData.Catalogue()[0]);
            ContestStepControlSignal step = GameObject.Find("/Contest").GetComponent<ContestSceneModul>().injectionBinder.GetInstance<ContestStepControlSignal>();
            // Both rounds use the same taps at the same offsets from dispatch. Equal effect times
            // therefore mean the second show's clock starts like the first.
            for (int round = 0; round < 2; round++)
            {
                step.Dispatch(ContestStep.PlayDance);
                Run("wait 11", "tap dance_BodyEffect", "wait 0.5", "tap effect_BodyEffect_1", "wait 10");
                Assert.Equal(ContestStep.SaveVideo, Data.curDanceStep);
            }
            Assert.Equal(2, Data.CurPlayerEffectData.Count);
            Assert.Equal(Data.CurPlayerEffectData[0].m_Time, Data.CurPlayerEffectData[1].m_Time);
        }

        [Fact]
        public void TheShowCountRaisesTheScoreAndALowerPlaceGivesFewerCountryPoints()
        {
            // Stars 1 with two earlier shows: the count rises to 3, the score is 300, the flow
            // step is 0 and the country points are 1.
            Show(1, 2, 0);
            Assert.Equal(3, Record.ShowCompleteTimes);
            Assert.Equal(300, Record.GetInt("ContestScore"));
            Assert.Equal(0, Record.FlowStep);
            Assert.Equal(1, Record.CountryScore);

            // Stars 2 on a first show: score 100, flow step 2 and country points 2. Set against
            // the 3 points at three stars in the first test, a lower place gives fewer points.
            Show(2, 0, 0);
            Assert.Equal(100, Record.GetInt("ContestScore"));
            Assert.Equal(2, Record.FlowStep);
            Assert.Equal(2, Record.CountryScore);
        }
    }
}
