using System.Collections.Generic;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// A dance move: its clip index in ContestData, where it takes the dancer, its camera clip,
    /// icon, clip time and cheer delay, and its lock (kept in videos with LitJson).
    /// </summary>
    public class GameSkillsData
    {
        public int m_Index;
        public SkillMoveType m_moveType;
        public string m_AniCameraPath;
        public string m_IconPath;
        public float m_AniTime;
        public float cheerTime;
        public CocoLockType m_LockType;
        public int m_LockLevel;
        public UnevenBarAnimType UnevenBarAnimType;

        static readonly string[] s_Kinds = { "diagonal", "edge", "short", "spot" };
        static readonly SkillMoveType[] s_Moves = { SkillMoveType.Diagonaphal, SkillMoveType.Sideline, SkillMoveType.Stay, SkillMoveType.Center };

        /// <summary>
        /// The sixteen floor moves, four of each kind (diagonal, edge, short, spot) in clip order.
        /// The third of each kind asks for a video (RV), the fourth for the dance moves pack (IAP).
        /// </summary>
        public static List<GameSkillsData> Catalogue()
        {
            List<GameSkillsData> list = new List<GameSkillsData>();
            for (int i = 0; i < 16; i++)
            {
                string clip = string.Format("dance_{0}_{1:D2}", s_Kinds[i / 4], i + 1);
                list.Add(new GameSkillsData
                {
                    m_Index = i,
                    m_moveType = s_Moves[i / 4],
                    m_AniCameraPath = "CameraAnim/camera@" + clip,
                    m_IconPath = "sprite/dance/ico_" + clip,
                    m_AniTime = 1f,
                    cheerTime = 0.5f,
                    m_LockType = i % 4 == 2 ? CocoLockType.RV : i % 4 == 3 ? CocoLockType.IAP : CocoLockType.Non,
                });
            }
            return list;
        }
    }
}
