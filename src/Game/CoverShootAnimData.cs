namespace Game
{
    /// <summary>The role keeps holding the camera pose between other clips.</summary>
    public class CoverShootAnimData : ISceneAnimationData
    {
        private readonly CCAnimationData m_Pose = new CCAnimationData("photo_camera01", string.Empty, UnityEngine.WrapMode.Once);

        public CCAnimationData GetNextAnimData()
        {
            return m_Pose;
        }
    }
}
