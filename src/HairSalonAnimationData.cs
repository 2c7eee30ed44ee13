using System.Collections.Generic;
using UnityEngine;

public class HairSalonAnimationData : ISceneAnimationData
{
	private List<CCAnimationData> m_basicData;
	private List<CCAnimationData> m_PoseData;
	private int oldIndex = -1;
	private int random_count;

	private bool m_PoseEnable = true;

	public HairSalonAnimationData()
	{
		var data = HairSalonData.Instance;
		m_basicData = new List<CCAnimationData>() { data.CA_Salon_Standby01_Noloop };
		m_PoseData = new List<CCAnimationData>() { data.CA_Salon_Mirror01, data.CA_Salon_Mirror02, data.CA_Salon_Standby02, data.CA_Salon_Look, data.CA_Salon_Smile };
	}

	/// <summary>
	/// Returns a pose, then two basic clips, then another pose. random_count starts at 0, so the
	/// first call returns a pose. With poses off only basic clips play.
	/// </summary>
	public CCAnimationData GetNextAnimData()
	{
		if (!m_PoseEnable)
			return m_basicData[Random.Range(0, m_basicData.Count)];
		if (random_count <= 0)
		{
			random_count = 2;
			int index = getRandomIndex();
			return m_PoseData[index];
		}
		random_count--;
		int basicIndex = Random.Range(0, m_basicData.Count);
		return m_basicData[basicIndex];
	}
	/// <summary>
	/// Rolls again until the pose differs from the last one, so no pose plays twice in a row.
	/// </summary>
	private int getRandomIndex()
	{
		int newIndex = Random.Range(0, m_PoseData.Count);
		if (newIndex != oldIndex)
		{
			oldIndex = newIndex;
			return newIndex;
		}
		else
			return getRandomIndex();
	}

	public void SetPoseEnable(bool enable)
	{
		m_PoseEnable = enable;
	}
}
