using UnityEngine;

namespace Game
{
    /// <summary>The game-wide state every scene injects (bound globally by the main controller).</summary>
    public class GameGlobalData
    {
        /// <summary>Set by CocoMainController.EnterScene.</summary>
        public CocoSceneID CurSceneID { get; set; }

        /// <summary>True on screens taller than 2:1 (notched phones), whose UI sits lower.</summary>
        public static bool IsSafeArea()
        {
            float longSide = Mathf.Max(Screen.width, Screen.height);
            float shortSide = Mathf.Min(Screen.width, Screen.height);
            return shortSide > 0 && longSide / shortSide > 2f;
        }
    }
}
