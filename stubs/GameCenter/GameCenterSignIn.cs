// Stand-in for the platform game-services sign-in (Game Center / Play Games) that takes achievement and leaderboard reports (not the real plug-in).
using UnityEngine;

namespace GameCenter
{
    /// <summary>Signs in a local player at once; reports are printed, nothing is sent.</summary>
    public static class GameCenterSignIn
    {
        public static bool SignedIn { get; private set; }

        public static void SignIn()
        {
            SignedIn = true;
        }

        public static void ReportProgress(string achievementId, double percent)
        {
            Debug.Log("[gamecenter] achievement " + achievementId + " " + percent + "%");
        }

        public static void ReportScore(long score, string leaderboardId)
        {
            Debug.Log("[gamecenter] leaderboard " + leaderboardId + " " + score);
        }
    }
}
