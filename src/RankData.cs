using System.Collections.Generic;

/// <summary>
/// The contest's rivals: the players' names, the countries that lead the world ranking at first
/// (flag icon and name) and the starting scores of the ranking's 193 places, highest first.
/// </summary>
public class RankData
{
    private static RankData s_Instance;

    public static RankData Instance
    {
        get { return s_Instance ?? (s_Instance = new RankData()); }
    }

    public string[] GamePlayersName = { "Emma", "Olivia", "Mia", "Sophia", "Lily", "Chloe", "Zoe", "Ella" };
    /// <summary>The players' starting fans, one per name, highest first.</summary>
    public int[] GameFansLevelsNum = { 2400, 2100, 1800, 1500, 1200, 900, 600, 300 };
    public List<string> GameCountrySimpleNames = new List<string> { "flag_us", "flag_cn", "flag_br", "flag_fr", "flag_jp" };
    public List<string> GameCountryName = new List<string> { "United States", "China", "Brazil", "France", "Japan" };
    public List<int> GameCountryScores = new List<int>();

    private RankData()
    {
        for (int i = 0; i < 193; i++)
        {
            GameCountryScores.Add(1930 - i * 10);
        }
    }
}
