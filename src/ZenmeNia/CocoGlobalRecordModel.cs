namespace ZenmeNia
{
    /// <summary>
    /// The framework's global play record. Nothing binds it yet, so CocoRoot.GetInstance gives null;
    /// its callers only look it up.
    /// </summary>
    public class CocoGlobalRecordModel
    {
        /// <summary>Seconds played since the start.</summary>
        public float GameDuration { get { return UnityEngine.Time.realtimeSinceStartup; } }
        /// <summary>Times the game was started.</summary>
        public int SessionNumber { get; set; }
    }
}
