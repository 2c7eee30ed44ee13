using UnityEngine;

/// <summary>
/// The makeup face clips: standby twice, then a blink (close and open the eyes), over and over;
/// only standby while switching is off (while an item is being put on).
/// </summary>
public class MakeupAnimationData : ISceneAnimationData
{
    private static readonly string[] s_Clips = { "face_standby", "face_standby", "face_close_eye", "face_open_eye" };
    private bool m_EnableSwitch = true;
    private int m_Index;

    public void SetEnableSwitch(bool enable)
    {
        m_EnableSwitch = enable;
    }

    public CCAnimationData GetNextAnimData()
    {
        m_Index = m_EnableSwitch ? (m_Index + 1) % s_Clips.Length : 0;
        return new CCAnimationData(s_Clips[m_Index], string.Empty, WrapMode.Once);
    }
}
