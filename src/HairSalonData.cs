/*
 * Holds hair salon state in one lazily created instance: the character's animation clips (name,
 * optional voice path, wrap mode), shampoo progress, completed steps and a win bonus value. Init
 * must run before AddFinishedCategory, because Init creates completeStepList and clears the
 * shampoo counters. GetChangeColorByIndex maps an index from 1 to 21 to a fixed hex table and
 * parses it into a Color. ChangeHairColor writes a colour into the procedural material of the
 * first skinned mesh under a hair object and then rebuilds its textures. The random helpers pick a
 * hair ID from the HairDress item count and a colour from the full table.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;

public class HairSalonData
{
	#region var
	public static HairSalonData Instance
	{
		get
		{
			// Created on first access and reused afterwards, so any field Init does not reset
			// keeps its value from earlier use.
			if (_this == null)
			{
				_this = new HairSalonData();
			}
			return _this;
		}
	}
	private static HairSalonData _this;

	public CCAnimationData CA_Salon_Standby01 = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Loop);
	/// <summary>
	/// Same clip as CA_Salon_Standby01 but played once instead of looping.
	/// </summary>
	public CCAnimationData CA_Salon_Standby01_Noloop = new CCAnimationData("salon_standby_01", string.Empty, WrapMode.Once);
	public CCAnimationData CA_Salon_Standby02 = new CCAnimationData("salon_standby_02", "voice/player@salon_standby_02", WrapMode.Once);
	public CCAnimationData CA_Salon_Smile = new CCAnimationData("salon_smile", "voice/player@salon_smile", WrapMode.Once);
	public CCAnimationData CA_Salon_Mirror01 = new CCAnimationData("salon_mirror_01", "voice/player@salon_mirror_01", WrapMode.Once);
	public CCAnimationData CA_Salon_Mirror02 = new CCAnimationData("salon_mirror_02", "voice/player@salon_mirror_02", WrapMode.Once);
	public CCAnimationData CA_Salon_Look = new CCAnimationData("salon_look", string.Empty, WrapMode.Once);
	public CCAnimationData CA_Salon_Win = new CCAnimationData("salon_win", "voice/player@salon_win", WrapMode.Once);

	public Color currentHairColor;

	private float _winIncrease;

	public List<HairsalonCategory> finishStepList;

	public List<HairsalonCategory> completeStepList;

	public bool canDrag;

	public int shampooCount;

	public bool shampooWorked;

	public static float baseWinIncrease = 0.05f;
	#endregion

	#region Func

	/// <summary>
	/// 获得发色
	/// </summary>
	/// <param name="index">1-21</param>
	/// <returns></returns>
	public Color GetChangeColorByIndex(int index)
	{
		var arr = new string[]{
			"FFFFFFFF",
			"222032FF",
			"FFC46CFF",
			"FDC718FF",
			"FF930BFF",
			"AE5600FF",
			"EE4F2BFF",
			"723224FF",
			"90583AFF",
			"C6474AFF",
			"C32715FF",
			"F03434FF",
			"F03486FF",
			"F74EF9FF",
			"9912E1FF",
			"672DE2FF",
			"2972EAFF",
			"26BEF0FF",
			"36EEC8FF",
			"45D746FF",
			"9FD745FF" };

		Color col = Color.white;
		// The index is 1-based: 1 reads arr[0] and 21 reads arr[20], while 0 or 22 falls outside
		// the array and throws.
		ColorUtility.TryParseHtmlString("#" + arr[index - 1], out col);
		return col;
	}

	public float winIncrease
	{
		get
		{
			return _winIncrease;
		}
		set
		{
			_winIncrease = value;
		}
	}

	public void clearWinIncrease()
	{
		_winIncrease = 0;
	}

	/// <summary>
	/// 随机发型
	/// </summary>
	/// <returns></returns>
	public static string GetRandomHairID()
	{
		var itemCount = HairsalonCategoryExtensions.GetItemCount(HairsalonCategory.HairDress);
		// The integer Random.Range excludes its upper bound, so with 9 items it picks 1 to 9; a
		// roll of 7 gives "hair_007_001".
		return string.Format("hair_{0:D3}_001", UnityEngine.Random.Range(1, itemCount + 1));
	}

	/// <summary>
	/// 彩色为UnityEngine.Color
	/// 染发
	/// </summary>
	/// <param name="pObj">me_hair</param>
	/// <param name="pColor">Color</param>
	public void ChangeHairColor(GameObject pObj, Color pColor)
	{
		Material material = pObj.GetComponentInChildren<SkinnedMeshRenderer>().material;
		// The renderer's material must be a ProceduralMaterial; otherwise the "as" cast yields
		// null and the next call fails.
		var pro = material as ProceduralMaterial;
		pro.SetProceduralColor("Output_Color", pColor);
		pro.RebuildTextures();
	}

	/// <summary>
	/// 获得随机发色
	/// </summary>
	/// <returns></returns>
	public static Color GetRandomHairColor()
	{
		// The upper bound 22 is exclusive, so the index runs from 1 to 21, matching the table.
		var index = UnityEngine.Random.Range(1, 22);
		return Instance.GetChangeColorByIndex(index);
	}


	public void Init()
	{
		// A new empty list replaces the old one, which drops steps from an earlier run;
		// finishStepList and winIncrease are left as they were.
		completeStepList = new List<HairsalonCategory>();
		shampooCount = 0;
		shampooWorked = false;
	}

	/// <summary>
	/// 记录完成项
	/// </summary>
	/// <param name="category"></param>
	public void AddFinishedCategory(HairsalonCategory category)
	{
		if (!completeStepList.Contains(category))
		{
			completeStepList.Add(category);
		}
	}
	#endregion
}
