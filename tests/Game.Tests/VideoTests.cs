/*
 * Tests GameRecordManage, which replays a stored routine as a video with a role named
 * "RecordCharacter". Video boots into Spa, binds ContestData, adds GameVideoModule, waits a second
 * and returns a random GameVideoData set to the chosen contest type. Watch then steps frames while
 * m_IsVideoing holds and records each new clip the replayed role starts. The tests cover the
 * contest path from the judges to a voted video, a LitJson round trip, every contest type reaching
 * its last clip and cleaning up, routines with empty slots, a second playback in the contest, a
 * rank row with no video, and Back pressed while paused.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using ZenmeNia;

namespace Game.Tests
{
    public class VideoTests
    {
        static T Get<T>()
        {
            return CocoMainController.Instance.GlobalBinder.GetInstance<T>();
        }

        static GameRecordManage Manager
        {
            get { return Get<GameRecordManage>(); }
        }

        /// <summary>Runs frames until the video ends (at most seconds), returning the clips the rival's role played in turn.</summary>
        static List<string> Watch(float seconds)
        {
            List<string> clips = new List<string>();
            // Caps the loop at seconds * 30 frames, for example 3600 for 120 seconds, and stops
            // once the manager reports the video over.
            for (int i = 0; i < seconds * 30 && Manager.m_IsVideoing; i++)
            {
                EngineLoop.Frame();
                // The role is looked up on every frame because it appears only during playback and
                // is gone after it.
                GameObject role = GameObject.Find("RecordCharacter");
                CCAnimationData clip = role != null ? role.GetComponent<CocoRoleEntity>().Animation.CurrAnimData : null;
                // A clip held over many frames is added once; two plays of the same clip in a row
                // also count as one.
                if (clip != null && (clips.Count == 0 || clips[clips.Count - 1] != clip.AnimName))
                    clips.Add(clip.AnimName);
            }
            return clips;
        }

        /// <summary>A rival's video of that event, replayed outside the contest (on the video's own stage) as the rank list would host it.</summary>
        static GameVideoData Video(ContestType type)
        {
            TestBoot.Boot("Spa");
            CocoMainController.Instance.GlobalBinder.Bind<ContestData>();
            CocoMainController.Instance.AddModule<GameVideoModule>();
            EngineLoop.RunSeconds(1f);
            GameVideoData video = Get<GameGlobalData>().RandomVideoData();
            // The type is set after the random pick, so every test chooses its own routine kind.
            video.ContestType = type;
            return video;
        }

        [Fact]
        public void TheJudgesLineLeadsToARivalsVideoVotedTwoStarsThenTheFinalScore()
        {
            TestBoot.Boot("Contest");
            // The star count is set before entering the contest a second time, so the contest
            // starts with three stars.
            Get<GameRecordStateModel>().currentStar = 3;
            Player.Program.EnterScene("Contest");
            EngineLoop.RunSeconds(2f);
            // Jumps the contest straight to the ViewVideo step through the scene's context binder.
            CocoSceneModuleBase.GetContextBinder(null).GetInstance<ContestStepControlSignal>().Dispatch(ContestStep.ViewVideo);
            EngineLoop.RunSeconds(1f);
            Player.Program.Tap("Talk");
            EngineLoop.RunSeconds(1f);
            Assert.True(Manager.m_IsVideoing);
            Assert.NotNull(GameObject.Find("RecordCharacter"));
            GameDanceVideoPopup popup = Object.FindObjectOfType<GameDanceVideoPopup>();
            // Some camera renders into the manager's RenderTexture while the video plays.
            Assert.Contains(Object.FindObjectsOfType<Camera>(), c => c.targetTexture == Manager.RenderTexture);
            Player.Program.Tap("DanceVote02");
            // Voting with DanceVote02 shows Star1 but not Star2.
            Assert.True(popup.transform.Find("Star1").gameObject.activeSelf);
            Assert.False(popup.transform.Find("Star2").gameObject.activeSelf);
            EngineLoop.RunSeconds(10f);
            Assert.True(popup != null && Manager.m_IsVideoing);
            EngineLoop.RunSeconds(7f);
            // A destroyed popup compares equal to null in Unity, so this shows the popup closed
            // within the last seven seconds.
            Assert.True(popup == null);
            Assert.False(Manager.m_IsVideoing);
            Assert.Equal(ContestStep.ShowFinalScore, CocoSceneModuleBase.GetContextBinder(null).GetInstance<ContestData>().curDanceStep);
        }

        [Fact]
        public void AVideoWrittenWithLitJsonAndReadBackReplaysTheSameMoves()
        {
            GameVideoData video = Video(ContestType.Floor);
            string json = JsonMapper.ToJson(video);
            GameVideoData back = JsonMapper.ToObject<GameVideoData>(json);
            // Writing the parsed copy back gives exactly the same JSON.
            Assert.Equal(json, JsonMapper.ToJson(back));

            // The overload that takes the JSON text also records the given name as ClipName.
            Manager.ShowVideo(json, "Emma");
            Assert.Equal("Emma", Manager.ClipName);
            List<string> clips = Watch(120f);
            Assert.False(Manager.m_IsVideoing);
            ContestData contest = new ContestData();
            List<string> moves = video.m_CurSceneData.m_CurPlayerSkillData.Select(s => contest.GetFloorAnim(s.m_Index).AnimName).ToList();
            // The move clips, filtered from everything played, appear in the routine's order;
            // GetFloorAnim maps each skill's index to its clip.
            Assert.Equal(moves, clips.Where(c => moves.Contains(c)).ToList());
        }

        [Theory]
        [InlineData(ContestType.Floor, "dance_")]
        [InlineData(ContestType.UnevenBars, "unevenbar_end_fall01")]
        [InlineData(ContestType.BalanceBeam, "balance_landing01")]
        [InlineData(ContestType.Vault, "vault_landing")]
        public void EachContestTypesRoutineReachesItsEndAndCleansUp(ContestType type, string lastClip)
        {
            GameVideoData video = Video(type);
            // Gives each skill a bar animation from its index modulo 6, counted from Lower01; for
            // example, index 8 gets Lower01 + 2.
            video.m_CurSceneData.m_CurPlayerSkillData.ForEach(s => s.UnevenBarAnimType = UnevenBarAnimType.Lower01 + s.m_Index % 6);
            video.videoParamsDict["animation_landing"] = true;
            Manager.ShowVideo(video, "Mia");
            List<string> clips = Watch(120f);
            Assert.False(Manager.m_IsVideoing);
            // For Floor, only the prefix of the final clip is checked.
            Assert.StartsWith(lastClip, clips.Last());
            Assert.Null(GameObject.Find("RecordCharacter"));
            // Cleanup removes the replayed role and puts the time scale back to 1.
            Assert.Equal(1f, Time.timeScale);
        }

        /// <summary>Moves are catalogue indices, -1 an empty slot: a stay move at the centre or a centre move before an empty slot, a single move, an empty last slot.</summary>
        [Theory]
        [InlineData(ContestType.Floor, "dance_edge_05", new[] { 12, 8, -1, 4 })]
        [InlineData(ContestType.Floor, "dance_edge_05", new[] { 0, 12, -1, 4 })]
        [InlineData(ContestType.UnevenBars, "unevenbar_end_fall01", new[] { 3 })]
        [InlineData(ContestType.UnevenBars, "unevenbar_end_fall01", new[] { 3, 5, -1 })]
        public void RoutinesWithEmptySlotsOrOneMovePlayToTheirLastClip(ContestType type, string lastClip, int[] moves)
        {
            GameVideoData video = Video(type);
            List<GameSkillsData> catalogue = GameSkillsData.Catalogue();
            // The catalogue entries get their bar animation before the slots are filled from them.
            catalogue.ForEach(s => s.UnevenBarAnimType = UnevenBarAnimType.Lower01 + s.m_Index % 6);
            // Each -1 becomes a null slot, and every other number picks that catalogue entry.
            video.m_CurSceneData.m_CurPlayerSkillData = moves.Select(m => m < 0 ? null : catalogue[m]).ToList();
            video.videoParamsDict["animation_landing"] = true;
            Manager.ShowVideo(video, "Ava");
            List<string> clips = Watch(120f);
            Assert.False(Manager.m_IsVideoing);
            Assert.Equal(lastClip, clips.Last());
        }

        [Fact]
        public void ASecondPlaybackInTheContestKeepsTheFlagsGroup()
        {
            TestBoot.Boot("Contest");
            EngineLoop.RunSeconds(2f);
            GameVideoData video = Get<GameGlobalData>().RandomVideoData();
            for (int i = 0; i < 2; i++)
            {
                Manager.ShowVideo(video, "Ava");
                Assert.True(Manager.m_IsVideoing);
                Watch(120f);
            }
            // The true argument includes inactive children, so the panel counts even while hidden.
            Assert.Contains(Manager.GetComponentsInChildren<Transform>(true), t => t.name == "FlagsPanel");
        }

        [Fact]
        public void TappingTheRankRowOfAPlayerWithNoSavedVideoPlaysNothing()
        {
            Video(ContestType.Floor);
            // A row marked as the player's own with no saved video.
            CocoLoad.Instantiate<RankItemButton>("RankItem").SetData(new RecordVideoData { showName = "Me", isMy = true });
            Player.Program.Tap("RankItem");
            Assert.False(Manager.m_IsVideoing);
        }

        [Fact]
        public void BackWhileThePlaybackIsPausedEndsItAndUnfreezesTheGame()
        {
            GameVideoData video = Video(ContestType.Floor);
            Manager.ShowVideo(video, "Zoe");
            EngineLoop.RunSeconds(1f);
            Player.Program.Tap("RecordPause");
            // Pausing freezes the game through a time scale of 0.
            Assert.Equal(0f, Time.timeScale);
            Player.Program.Run("key Escape");
            EngineLoop.Frame();
            Assert.False(Manager.m_IsVideoing);
            // Back ends the playback and puts the time scale back to 1.
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
