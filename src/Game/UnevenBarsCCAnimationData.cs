using UnityEngine;

namespace Game
{
    /// <summary>
    /// An uneven-bars clip: the camera clip and the bars' prop state played with it, when the cheer
    /// starts, and the points of the clip (normalized time) where the bars squeak, the swing
    /// between the bars whooshes and the chalk puffs (x the point, y above 0 the high bar).
    /// </summary>
    public class UnevenBarsCCAnimationData : CCAnimationData
    {
        public string AniCameraPath;
        public string PropAnimPath;
        public float CheerTime;
        public float[] PropSoundNormalizeds = new float[0];
        public float[] ChangeSoundNormalizeds = new float[0];
        public Vector2[] PlayPowderEffectNormalizeds = new Vector2[0];

        public UnevenBarsCCAnimationData(string animName, string aniCameraPath, string propAnimPath)
            : base(animName, string.Empty, WrapMode.Once)
        {
            AniCameraPath = aniCameraPath;
            PropAnimPath = propAnimPath;
        }
    }
}
