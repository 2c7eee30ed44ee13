/*
 * Persists the country ranking list as a state model. GameCountryScoreData holds the list, and the
 * model saves when the list is replaced or a score is added; changes made through the getter alone
 * are not saved.
 */
using System;
using System.Collections.Generic;
using TabTale;
using TabTale.Plugins.Ads;
using Object = UnityEngine.Object;

/// <summary>
/// 国家分数排行榜
/// </summary>
public class GameCountryScoreData : IStateData
{
		public List<CountryData> countryDataList = new List<CountryData>();

		public GameCountryScoreData ()
		{
		}

		public String GetStateName ()
		{
				return "GameCountryScoreState";
		}

		override public String ToString ()
		{
				return "GameRecordState: id=";
		}

		public String ToLogString ()
		{
				return "GameRecordState: id=";
		}

		public IStateData Clone ()
		{
				// The copy gets a new list, but its CountryData items are the same objects as the
				// original's.
				return new GameCountryScoreData { countryDataList = new List<CountryData> (countryDataList) };
		}
}

public class GameCountryScoreStateModel : StateModel<GameCountryScoreData>
{		
		public List<CountryData> CountryDataList {
				get{ 
						return _data.countryDataList; 
				}
				set{ 
						_data.countryDataList = value;
						Save ();
				}
		}
		
		public void AddCountryData(string countryName, int newScore)
		{
				// Compares against countrySimpleName and adds to every matching entry, saving once
				// per match. No match changes nothing.
				foreach (var item in CountryDataList) 
				{
						if(item.countrySimpleName.Equals(countryName))
						{
								item.score += newScore;
								Save ();
						}
				}
		}
}
