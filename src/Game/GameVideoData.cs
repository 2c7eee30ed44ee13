using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// A recorded routine, saved as LitJson text: the dancer, the stage and moves, the contest type
    /// and the values its core logic picked (the uneven-bars landing, say) so a replay repeats them.
    /// </summary>
    public class GameVideoData
    {
        public GameCharacterVideoData m_CurCharacterData = new GameCharacterVideoData();
        public GameSceneVideoData m_CurSceneData = new GameSceneVideoData();
        public string countryFlagImage = string.Empty;
        /// <summary>Not yet watched in the rank list.</summary>
        public bool m_NewVideo;
        public ContestType ContestType = ContestType.Floor;
        public Dictionary<string, object> videoParamsDict = new Dictionary<string, object>();
    }

    /// <summary>The dancer: worn dress items, face values, and makeup (item index by category, or baked textures).</summary>
    public class GameCharacterVideoData
    {
        public List<string> m_CurPlayerDressData = new List<string>();
        public GameRoleDB m_CurRoleData = new GameRoleDB();
        public Dictionary<string, int> m_CurPlayerMakeupData = new Dictionary<string, int>();
        public List<string> m_CurPlayerMakeupTextureData = new List<string>();
    }

    /// <summary>The stage parts (prefab paths), the moves in slot order, the effects tapped, the music.</summary>
    public class GameSceneVideoData
    {
        public string[] m_CurDanceStageData = new string[0];
        public List<GameSkillsData> m_CurPlayerSkillData = new List<GameSkillsData>();
        public List<GameSceneEffectData> m_CurPlayerEffectData = new List<GameSceneEffectData>();
        public bool m_havePickedSong;
        public MusicSongInfo m_PickedSongInfo;
    }
}
