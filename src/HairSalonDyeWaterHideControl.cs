/*
 * Fades out hair mesh pieces by numbered slot. Awake maps slots 1 to 10 to the renderers s16 to
 * s25, one renderer per slot. HideByIndex remaps two requests: 8 fades slot 10, and 7 fades slots
 * 7, 8 and 9; any other number fades its own slot. Hide tweens each renderer in a slot to
 * transparent white over one second. When the first renderer's tween finishes, ClearWaterComplete
 * sets the material colour of every renderer in that slot to the same transparent white.
 */
using System.Collections.Generic;
using UnityEngine;

public class HairSalonDyeWaterHideControl : MonoBehaviour
{
	// 刘海两边不动  应为两层  s16本体 s17为遮罩
	public SkinnedMeshRenderer s16, s17;
	// 左右后侧头发都是4个mesh。18左1，19右1，20左2，21右2
	public SkinnedMeshRenderer s18, s19, s20, s21;
	// 新侧边发22左，23右
	public SkinnedMeshRenderer s22, s23;
	// 靠后24左，25右
	public SkinnedMeshRenderer s24, s25;

	private Dictionary<int, List<SkinnedMeshRenderer>> dic = new Dictionary<int, List<SkinnedMeshRenderer>>();

	private void Awake()
	{
		dic.Add(1, new List<SkinnedMeshRenderer>() { s16 });
		dic.Add(2, new List<SkinnedMeshRenderer>() { s17 });
		dic.Add(3, new List<SkinnedMeshRenderer>() { s18 });
		dic.Add(4, new List<SkinnedMeshRenderer>() { s19 });
		dic.Add(5, new List<SkinnedMeshRenderer>() { s20 });
		dic.Add(6, new List<SkinnedMeshRenderer>() { s21 });
		dic.Add(7, new List<SkinnedMeshRenderer>() { s22 });
		dic.Add(8, new List<SkinnedMeshRenderer>() { s23 });
		dic.Add(9, new List<SkinnedMeshRenderer>() { s24 });
		dic.Add(10, new List<SkinnedMeshRenderer>() { s25 });
	}

	/// <summary>
	/// 隐藏 
	/// </summary>
	/// <param name="index"></param>
	public void HideByIndex(int index)
	{
		if (index == 8)
		{
			Hide(10);
		}
		else if (index == 7)
		{
			Hide(7);
			Hide(8);
			Hide(9);
		}
		else
		{
			Hide(index);
		}
	}

	private void Hide(int index)
	{
		// A number outside 1 to 10 is not a key here and throws KeyNotFoundException.
		var list = dic[index];
		var first = list[0];
		var endColor = Color.white;
		endColor.a = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (i == 0)
			{
				// The slot number is passed as the completion parameter so that ClearWaterComplete
				// can look up the same list.
				LeanTween.color(first.gameObject, endColor, 1f).setOnComplete(ClearWaterComplete).setOnCompleteParam(index);
			}
			else
			{
				LeanTween.color(list[i].gameObject, endColor, 1f);
			}
		}
	}

	private void ClearWaterComplete(object obj)
	{
		int index = (int)obj;
		var color = Color.white;
		color.a = 0;
		var list = dic[index];
		for (int i = 0; i < list.Count; i++)
		{
			list[i].material.color = color;
		}
	}

	private void OnDestroy()
	{
		if (dic != null)
		{
            dic.Clear();
            dic = null;
        }
	}
}
