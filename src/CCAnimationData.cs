using UnityEngine;

/// <summary>One clip a role plays: the animator state, the voice played with it, and whether it loops.</summary>
public class CCAnimationData
{
    public string AnimName { get; private set; }
    public string VoicePath { get; private set; }
    public WrapMode mWrapMode { get; private set; }

    public CCAnimationData(string animName, string voicePath, WrapMode wrapMode)
    {
        AnimName = animName;
        VoicePath = voicePath;
        mWrapMode = wrapMode;
    }
}
