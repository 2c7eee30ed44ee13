/*
 * Keeps the ranking list of other players' entries in a lazily created singleton. It loads the
 * list from saved JSON in GameRankVideoStateModel, or builds it from RankData's names and fan
 * counts and saves it. IsLevelup compares the player's fans with the list to set CharacterCurIndex
 * and isLevelup, which the rank popup reads. RecordVideoData is one list entry and AllVideos is
 * the serialized wrapper.
 */
using ZenmeNia;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

using Game;

public class RecordVideoData
{
    public int showTimesIndex;
    public string showName = string.Empty;
    public bool isMy;
    public int likesNum;
    public int fansNum;
    public string avatarImage = "50head/role_1";
    public int timeBaseFactor = 60;
    public string saveTime = string.Empty;
    public int videoDataIndex;

    public RecordVideoData Clone()
    {
        // Field-by-field copy, so changing the clone leaves this entry alone.
        return new RecordVideoData()
        {
            showTimesIndex = showTimesIndex,
            showName = showName,
            isMy = isMy,
            avatarImage = avatarImage,
            likesNum = likesNum,
            timeBaseFactor = timeBaseFactor,
            saveTime = saveTime,
            fansNum = fansNum,
            videoDataIndex = videoDataIndex
        };
    }
}
public class VideoData
{
    const string VideoDataKey = "VIDEOS_DATA";
    private GameRankVideoStateModel recordStateModel;
	private Game.GameRecordStateModel gameStateModel;
    /// <summary>
    /// Starts at 100 and keeps its last value when IsLevelup finds no entry below the player.
    /// </summary>
    public int CharacterCurIndex = 100;
    private AllVideos _allVideos;
    public bool isLevelup = false;

    public AllVideos AllVideosData
    {
        get { return _allVideos; }
    }

    private static VideoData _this;

    public static VideoData Instance
    {
        get
        {
            if (_this == null)
            {
                _this = new VideoData();
            }
            return _this;
        }
    }
    private RankData rankData
    {
        get { return RankData.Instance; }
    }

    private VideoData()
    {
        recordStateModel = CocoRoot.GetInstance<GameRankVideoStateModel>();
		gameStateModel = CocoRoot.GetInstance<Game.GameRecordStateModel>();
        InitData();
    }

    private void InitData()
    {
        // Saved data wins; a missing key or a null parse falls back to the generated list.
        if (recordStateModel.HasKey(VideoDataKey))
        {
            string data = recordStateModel.GetString(VideoDataKey);
            _allVideos = JsonMapper.ToObject<AllVideos>(data);
        }
        if (_allVideos == null)
        {
            _allVideos = new AllVideos();
            for (int i = 0; i < rankData.GamePlayersName.Length; i++)
            {
                RecordVideoData data = new RecordVideoData();
                data.showName = rankData.GamePlayersName[i];
                data.fansNum = rankData.GameFansLevelsNum[i];
                // Avatar numbers cycle from 1 to 50, with multiples of 50 (index 0 included) using
                // 50: i 0 gives 50, 1 gives 1, 51 gives 1.
                int j = i % 50 == 0 ? 50 : i % 50;
                data.avatarImage = string.Format("50head/role_{0}", j);
                data.videoDataIndex = i;
                _allVideos.rankVideoData.Add(data);
            }
            SaveNewVideosData();
        }
    }

    /// <summary>
    /// 从已有的视频数据中计算当前女王排名.
    /// </summary>
    public bool IsLevelup()
    {
		// The two entries are overwritten once, on the fourth completed show, and the flag keeps
		// it from happening again.
		if(gameStateModel.ShowCompleteTimes == 4 && !gameStateModel.ChangeRankForDance)
		{
			ChangeRankListForDance();
			gameStateModel.ChangeRankForDance = true;
		}
        // Takes the first entry, in list order, with fewer fans than the player, and gives the
        // player that slot. Example: 1000 fans against 5000, 2000 and 900 gives rank 3. A rise
        // means the new rank is lower than CharacterLastIndex. The list needs at least as many
        // entries as GamePlayersName.
        for (int i = 0; i < rankData.GamePlayersName.Length; i++)
        {
            if (gameStateModel.CharacterFans > _allVideos.rankVideoData[i].fansNum)
            {
                CharacterCurIndex = i + 1;
                if (gameStateModel.CharacterLastIndex > CharacterCurIndex)
                {
                    isLevelup = true;
                }
                else
                {
                    isLevelup = false;
                }
                break;
            }
        }
        return isLevelup;
    }
	public void ChangeRankListForDance()
	{
		// Saved at once so the overwritten counts persist with the rest of the list.
		_allVideos.rankVideoData[68].fansNum = 2215;
		_allVideos.rankVideoData[69].fansNum = 2150;
		SaveNewVideosData();
	}
    #region JSON数据的读取保存
    public void SaveNewVideosData(string jsonData)
    {
        // Writes the raw JSON without updating _allVideos, so memory and storage can differ until
        // the next load.
        recordStateModel.SetData(VideoDataKey, jsonData);
    }

    public void SaveNewVideosData()
    {
        string json = JsonMapper.ToJson(_allVideos);
        SaveNewVideosData(json);
    }

    public AllVideos GetVideosData()
    {
        // Parses a new object from storage on each call, separate from AllVideosData.
        string data = recordStateModel.GetString(VideoDataKey);
        return JsonMapper.ToObject<AllVideos>(data);
    }
    #endregion

}
public class AllVideos
{
    public List<RecordVideoData> rankVideoData = new List<RecordVideoData>();
}
