/*
 * Picks the next clip for the clinic idle loop. With poses enabled it returns a pose clip, then
 * two basic clips, then another pose, and so on. The pose is drawn at random but is never the same
 * as the one before. With poses disabled, only basic clips are returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClinicAnimationData : ISceneAnimationData
{
    private int oldIndex = -1;
    private List<CCAnimationData> m_basicData;
    private List<CCAnimationData> m_PoseData;
    private bool m_PoseEnable = true;
    private int random_count;

    public ClinicAnimationData()
    {
        m_basicData = new List<CCAnimationData>()
        {
            new CCAnimationData("clinic_standby",string.Empty,WrapMode.Once)
        };

        m_PoseData = new List<CCAnimationData>()
        {
            new CCAnimationData("clinic_standby02","voice/player@clinic_standby02",WrapMode.Once),
            new CCAnimationData("clinic_smile",string.Empty,WrapMode.Once)
        };
    }

    public CCAnimationData GetNextAnimData()
    {
        if (!m_PoseEnable)
        {
            var idx = UnityEngine.Random.Range(0, m_basicData.Count);
            return m_basicData[idx];
        }

        // 随机idle动作
        if (random_count <= 0)
        {
            // random_count starts at 0, so the first call returns a pose, and each pose is
            // followed by two basic clips.
            random_count = 2;
            var idx = getRandomIndex();
            return m_PoseData[idx];
        }
        else
        {
            random_count -= 1;
            var idx = UnityEngine.Random.Range(0, m_basicData.Count);
            return m_basicData[idx];
        }

    }

    private int getRandomIndex()
    {
        var tempIndex = UnityEngine.Random.Range(0, m_PoseData.Count);
        if (tempIndex != oldIndex)
        {
            oldIndex = tempIndex;
            return tempIndex;
        }

        // This redraws until the index differs from the previous pose, so with the two poses here
        // the choice alternates.
        return getRandomIndex();
    }

    public void SetPoseEnable(bool enable)
    {
        m_PoseEnable = enable;
    }
}
