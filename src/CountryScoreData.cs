/*
 * Builds and ranks the rival-country list kept in GameCountryScoreStateModel, through one lazily
 * created shared instance. Init fills the list only when it is null or empty, so saved scores
 * survive. SortCountryDataList orders the list by score, highest first. CheckLevel then finds
 * where the player's country score fits, and it depends on that descending order.
 */
using System.Linq;
using System.Collections.Generic;
using ZenmeNia;

public class CountryData
{
	public string countryName;
	public string countrySimpleName;
	public int score;
	public bool isMy = false;
	
	public CountryData()
	{

	}
	
	public CountryData(string _countryName, string _countrySimpleName, int _score, bool _isMy)
	{
		countryName = _countryName;
		countrySimpleName = _countrySimpleName;
		score = _score;
		isMy = _isMy;
	}
}

public class CountryScoreData
{
	public int curCountryIndex = 8;
	
	private static CountryScoreData _this;
	private GameCountryScoreStateModel countryScoreState;
	private Game.GameRecordStateModel recordState;
	
	private CountryScoreData()
	{
		countryScoreState = CocoRoot.GetInstance<GameCountryScoreStateModel>();
		recordState = CocoRoot.GetInstance<Game.GameRecordStateModel>();
	}
	
	public static CountryScoreData Instance
	{
		get
		{
			if(_this == null)
			{
				_this = new CountryScoreData();
			}
			return _this;
		}
	}
	
	public void Init()
	{
		// Names come first from RankData, then from the 194 CountryJsonData entries not already
		// listed, skipping the player's own country icon in both passes. The first 193 names are
		// paired by position with RankData's scores, so at least 193 of each are needed.
		if(countryScoreState.CountryDataList == null || countryScoreState.CountryDataList.Count == 0)
		{
			List<string> tempUseCountryImage = new List<string>();
			List<string> tempGameCountryName = new List<string>();
			List<CountryData> TempCountryDataList = new List<CountryData>();
			
			
			for(int i = 0;i < RankData.Instance.GameCountrySimpleNames.Count;i++)
			{
				if(RankData.Instance.GameCountrySimpleNames[i] == CountryJsonData.Instance.GetRecordCountryIcon())
					continue;
				tempUseCountryImage.Add(RankData.Instance.GameCountrySimpleNames[i]);
				tempGameCountryName.Add(RankData.Instance.GameCountryName[i]);
			}
			
			for(int i = 0; i < 194; i++)
			{
				if(RankData.Instance.GameCountrySimpleNames.Contains(CountryJsonData.Instance.GetCountryIcon(i)) || CountryJsonData.Instance.GetRecordCountryIcon() == CountryJsonData.Instance.GetCountryIcon(i))
					continue;
				
				tempUseCountryImage.Add(CountryJsonData.Instance.GetCountryIcon(i));
				tempGameCountryName.Add(CountryJsonData.Instance.GetCountryName(i));
			}
			
			for(int i = 0;i < 193;i++)
			{
				var simplName = tempUseCountryImage[i];
				var countryName = tempGameCountryName[i];
				var score = RankData.Instance.GameCountryScores[i];
				
				TempCountryDataList.Add(new CountryData(countryName, simplName, score, false));
			}
			
			countryScoreState.CountryDataList = TempCountryDataList;
		}
	}
	
	public void CheckLevel()
	{
		// Takes the first entry the player beats, counted from 1. With scores 500, 300, 100 and a
		// player score of 350, i is 1 and the index becomes 2. If no entry is lower, the previous
		// value stays, starting at 8.
		for(int i = 0; i < countryScoreState.CountryDataList.Count; i++)
		{
			if(recordState.CountryScore > countryScoreState.CountryDataList[i].score)
			{
				curCountryIndex = i+1;
				break;
			}
		}
	}
	
	public void SortCountryDataList()
	{
		countryScoreState.CountryDataList = countryScoreState.CountryDataList.OrderByDescending(x => x.score).ToList();
	}
}
