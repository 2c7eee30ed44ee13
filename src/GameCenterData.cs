/*
 * A single instance, made on first use, turns game events into achievement reports. Each call
 * builds a fresh GameCenterRecordModel to read the saved list or counter. A list is written back
 * through the model's setter only when a new key was added. Progress goes out as a percentage of
 * the goal, capped at 100.
 */
using System;
using System.Collections.Generic;
using GameCenter;

/// <summary>
/// Records achievement progress in GameCenterRecordModel (saved) and reports it, and the fans
/// leaderboard, to the platform sign-in (signing in on first use). A list achievement counts
/// distinct keys towards its goal; a key already counted reports nothing.
/// </summary>
public class GameCenterData
{
    private static GameCenterData s_Instance;

    public static GameCenterData Instance
    {
        get { return s_Instance ?? (s_Instance = new GameCenterData()); }
    }

    public void SetFashionDesignerAchievements(string itemId)
    {
        GameCenterRecordModel record = new GameCenterRecordModel();
        List<string> list = record.FashionDesignerAchievementsList;
        // With a goal of 10, the third distinct item reports 3 * 100 / 10 = 30 percent; a repeated
        // item leaves the record unwritten.
        if (AddKey(list, itemId, "achievement_fashion_designer", 10))
            record.FashionDesignerAchievementsList = list;
    }

    public void SetMakeUpAchievements(string key)
    {
        GameCenterRecordModel record = new GameCenterRecordModel();
        List<string> list = record.MakeUpAchievementsList;
        if (AddKey(list, key, "achievement_makeup_artist", 10))
            record.MakeUpAchievementsList = list;
    }

    public void SetDanceMovesAchievements(string move)
    {
        GameCenterRecordModel record = new GameCenterRecordModel();
        List<string> list = record.DanceMovesAchievementsList;
        if (AddKey(list, move, "achievement_dance_moves", 10))
            record.DanceMovesAchievementsList = list;
    }

    public void SetLeagueAchievements(int league)
    {
        GameCenterRecordModel record = new GameCenterRecordModel();
        List<string> list = record.LeagueAchievementList;
        // Each league has its own achievement with a goal of 1, so its first entry reports 100
        // percent.
        if (AddKey(list, league.ToString(), "achievement_league_" + league, 1))
            record.LeagueAchievementList = list;
    }

    public void SetHairMasterAchievements()
    {
        GameCenterRecordModel record = new GameCenterRecordModel();
        // The counter is raised through the model and read back. With a goal of 5, the second
        // completion reports 40 percent, and the sixth reports 120, which Report caps at 100.
        record.CompleteHairSalonTime++;
        Report("achievement_hair_master", record.CompleteHairSalonTime * 100.0 / 5);
    }

    public void SendLeaderBoard(long fans)
    {
        SignIn();
        GameCenterSignIn.ReportScore(fans, "leaderboard_fans");
    }

    private bool AddKey(List<string> list, string key, string achievement, int goal)
    {
        if (list.Contains(key))
            return false;
        list.Add(key);
        // The count is taken after the add, and the division is in floating point.
        Report(achievement, list.Count * 100.0 / goal);
        return true;
    }

    private void Report(string achievement, double percent)
    {
        SignIn();
        GameCenterSignIn.ReportProgress(achievement, Math.Min(100.0, percent));
    }

    private void SignIn()
    {
        // Sign-in is tried only when not already signed in, ahead of every report and score.
        if (!GameCenterSignIn.SignedIn)
            GameCenterSignIn.SignIn();
    }
}
