namespace Game
{
    /// <summary>An effect the player tapped during the show: the frame count since the show began, its category and item.</summary>
    public class GameSceneEffectData
    {
        public int m_Time;
        public ContestCategory m_EffectCategory;
        public int m_Index;

        public GameSceneEffectData()
        {
        }

        public GameSceneEffectData(int time, ContestCategory category, int index)
        {
            m_Time = time;
            m_EffectCategory = category;
            m_Index = index;
        }
    }
}
