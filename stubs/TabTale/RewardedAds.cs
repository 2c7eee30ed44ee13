// Stand-in for the TabTale PSDK rewarded-video ads plug-in (TabTale.Plugins.Ads; not the plug-in).
using System;

namespace TabTale.Plugins.Ads
{
    /// <summary>Plays a rewarded video: it reports "not watched" unless a test set WatchNext.</summary>
    public static class RewardedAds
    {
        /// <summary>Test-only: the next Show reports the video watched (then it is cleared).</summary>
        public static bool WatchNext;

        public static void Show(string placement, Action<bool> onClosed)
        {
            bool watched = WatchNext;
            WatchNext = false;
            UnityEngine.Debug.Log("[ads] rewarded video " + placement + (watched ? ": watched" : ": not watched"));
            if (onClosed != null)
            {
                onClosed(watched);
            }
        }
    }
}
