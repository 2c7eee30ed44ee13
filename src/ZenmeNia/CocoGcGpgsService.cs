using GameCenter;

namespace ZenmeNia
{
    /// <summary>The game-services gate (Game Center / Play Games): allowed once the player is signed in.</summary>
    public class CocoGcGpgsService
    {
        public static readonly CocoGcGpgsService Instance = new CocoGcGpgsService();

        public bool IsGcGpgsAllowed
        {
            get { return GameCenterSignIn.SignedIn; }
        }
    }
}
