using System;
using ZenmeNia;
using TabTale;
using UnityEngine;

public static class VideoDataExtensions
{

	/// <summary>
	/// Returns baseLikeNum plus baseFactore times the fourth root of the hours since savetime. A
	/// save time in the future counts as 0 hours. For example, 16 hours with factor 10 adds 20.
	/// </summary>
	public static int GetFansNum(this Game.LikesBase likeBase)
	{

		int Likenum = 0;
		DateTime savetime = CCTool.StringConverToDateTime(likeBase.savetime);

		DateTime now = DateTime.Now;

		float h = 0.0f;
		if (DateTime.Compare(savetime, now) < 0)
		{
			h = (float)now.Subtract(savetime).TotalHours;
		}

		Likenum = (int)(likeBase.baseFactore*Mathf.Pow(h,0.25f));

		return likeBase.baseLikeNum+Likenum;
	}

}
