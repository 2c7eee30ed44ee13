using System.Collections.Generic;
using Game;

namespace ZenmeNia
{
    /// <summary>A table from audio id to the clip's path under Resources, filled by InitAudioDatas.</summary>
    public abstract class CocoAudioBaseData : ICocoAudioData
    {
        private readonly Dictionary<CocoAudioID, string> m_Paths = new Dictionary<CocoAudioID, string>();

        public abstract void InitAudioDatas();

        protected void AddAudioData(CocoAudioID audioId, string path)
        {
            m_Paths[audioId] = path;
        }

        /// <summary>The clip path of audioId, or null when it has none.</summary>
        public string GetAudioName(CocoAudioID audioId)
        {
            string path;
            return m_Paths.TryGetValue(audioId, out path) ? path : null;
        }
    }
}
