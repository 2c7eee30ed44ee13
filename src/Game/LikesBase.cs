namespace Game
{
    /// <summary>A count of likes that grows with the hours since savetime.</summary>
    public class LikesBase
    {
        public string savetime;
        public int baseLikeNum;
        public float baseFactore;
    }
}
