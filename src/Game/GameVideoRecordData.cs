/*
 * Holds the saved record-video state and a model that reads and writes it. GameVideoRecordData
 * carries the lists and strings, and Clone copies each list so the copy shares none with the
 * original. GameVideoRecordModel exposes that data, and every mutating member calls Save after the
 * change.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;

namespace Game
{
	public class GameVideoRecordData:IStateData
	{
		public List<string> myRecordVideoList = new List<string>();
		public List<ContestType> myPlayedContestTypeList = new List<ContestType>();
		public List<string> RankVideoList = new List<string>();
		/// <summary>
		/// Stays empty until MyNewestVideo is set.
		/// </summary>
		public string newestVideo = string.Empty;
		public string SaveStr = string.Empty;

		public string GetStateName()
		{
			return "GameVideoState";
		}

		public override string ToString()
		{
			return "GameVideoState";
		}

		public string ToLogString()
		{
			return "GameVideoState";
		}

		public IStateData Clone()
		{
			return new GameVideoRecordData()
			{
				myRecordVideoList = new List<string>(this.myRecordVideoList),
				myPlayedContestTypeList = new List<ContestType>(this.myPlayedContestTypeList),
				RankVideoList = new List<string>(this.RankVideoList),
				newestVideo = this.newestVideo,
				SaveStr = this.SaveStr
			};
		}
	}

	public class GameVideoRecordModel : StateModel<GameVideoRecordData>
	{
		public GameVideoRecordModel ()
		{
		}

		public List<ContestType> MyPlayedContestTypes
		{
			get{ return this._data.myPlayedContestTypeList;}
			set{
				this._data.myPlayedContestTypeList = value;
				Save();
			}
		}

		public List<string> MyRecordVideoList
		{
			get{ return this._data.myRecordVideoList;}
			set{
				this._data.myRecordVideoList = value;
				Save();
			}
		}

		public List<string> RankVideoList
		{
			get{ return this._data.RankVideoList;}
			set{
				this._data.RankVideoList = value;
				Save();
			}
		}
			

		public void UpdateMyVideo(string newData, int index)
		{
			// Out-of-range indices are ignored. For example, with Count 3, index 3 fails the check
			// 2 < 3 and nothing changes.
			if (MyRecordVideoList.Count - 1 < index || index < 0)
				return;
			MyRecordVideoList[index] = newData;
			Save();
		}

		public void UpDateRankVideo(string newData,int index)
		{
			if (RankVideoList.Count - 1 < index || index < 0)
				return;
			RankVideoList[index] = newData;
			Save();
		}

		public void AddMyRankVideo(string playerVideoData, ContestType pVideoDataContestType)
		{
			_data.myRecordVideoList.Add(playerVideoData);
			// Each contest type is stored only once, no matter how many videos come from it.
			if (!_data.myPlayedContestTypeList.Contains(pVideoDataContestType)) {
				_data.myPlayedContestTypeList.Add (pVideoDataContestType);
			}
			Save ();
		}

		public void RemoveMyRankVideo(int pIndex)
		{
			_data.myRecordVideoList.RemoveAt(pIndex);
			Save();
		}

		/// <summary>
		/// Returns the most recently added recorded video, or an empty string when the list is null
		/// or empty.
		/// </summary>
		public string GetMyNewVideo()
		{
			if (_data.myRecordVideoList == null || _data.myRecordVideoList.Count <= 0)
				return string.Empty;
			return _data.myRecordVideoList[_data.myRecordVideoList.Count-1];
		}

		public string MyNewestVideo
		{
			get{ return _data.newestVideo;}
			set{
				_data.newestVideo = value;
				Save();
			}
		}
	}
}
