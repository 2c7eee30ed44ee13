/*
 * Holds two completion counters and four lists of achievement keys; Clone gives the copy its own
 * lists, so changing one copy leaves the other as it was.
 */
using System.Collections.Generic;
using TabTale;

/// <summary>The achievement progress GameCenterRecordModel saves.</summary>
public class GameCenterRecordData : IStateData
{
    public int completeGymTime;
    public int completeHairSalonTime;
    public List<string> fashionDesignerAchievementsList = new List<string>();
    public List<string> makeUpAchievementsList = new List<string>();
    public List<string> danceMovesAchievementsList = new List<string>();
    public List<string> leagueAchievementList = new List<string>();

    public IStateData Clone()
    {
        // MemberwiseClone copies the counters by value but leaves the lists shared, so each list
        // is replaced below with a new copy.
        GameCenterRecordData data = (GameCenterRecordData)MemberwiseClone();
        data.fashionDesignerAchievementsList = new List<string>(fashionDesignerAchievementsList);
        data.makeUpAchievementsList = new List<string>(makeUpAchievementsList);
        data.danceMovesAchievementsList = new List<string>(danceMovesAchievementsList);
        data.leagueAchievementList = new List<string>(leagueAchievementList);
        return data;
    }
}
