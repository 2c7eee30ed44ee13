/*
 * Wraps a persisted GameCenterRecordData and exposes completion counts and lists of achievement
 * strings. Each setter writes its field to _data and calls Save right away.
 */
using System.Collections.Generic;
using TabTale;

public class GameCenterRecordModel : StateModel<GameCenterRecordData>
{
	public GameCenterRecordModel ()
	{
	}

	public int CompleteGymTime{ 
		get {
			return _data.completeGymTime;
		}
		set {
			_data.completeGymTime = value; 
			Save ();
		}
	}

	public int CompleteHairSalonTime{ 
		get {
			return _data.completeHairSalonTime;
		}
		set {
			_data.completeHairSalonTime = value; 
			Save ();
		}
	}

	/// <summary>
	/// Getters hand back the stored list itself. Editing that list in place does not call Save, but
	/// assigning a list through the setter does.
	/// </summary>
	public List<string> FashionDesignerAchievementsList{ 
		get {
			return _data.fashionDesignerAchievementsList;
		}
		set {
			_data.fashionDesignerAchievementsList = value; 
			Save ();
		}
	}

	public List<string> MakeUpAchievementsList{ 
		get {
			return _data.makeUpAchievementsList;
		}
		set {
			_data.makeUpAchievementsList = value; 
			Save ();
		}
	}

	public List<string> DanceMovesAchievementsList{ 
		get {
			return _data.danceMovesAchievementsList;
		}
		set {
			_data.danceMovesAchievementsList = value; 
			Save ();
		}
	}

	public List<string> LeagueAchievementList{ 
		get {
			return _data.leagueAchievementList;
		}
		set {
			_data.leagueAchievementList = value; 
			Save ();
		}
	}
}
