/*
 * Maps each ContestCategory to the sprite paths, prefab paths, names, item counts, lock keys and
 * grid layouts that the stage-design screen and its buttons use. Most paths are a switch-chosen
 * base with a suffix added. The overloads that take a ContestType give the Floor item of events
 * other than Floor its own per-event path. A category not handled gets an empty base, an empty
 * string or a count of 0.
 */
using UnityEngine;
using Game;

public static class PartyCategoryExtensions
{
	public static string GetCategorySpritePath(this ContestCategory category, bool isSelect) 
    {
		// A category not listed keeps the empty base, so it yields "" or just "_focus".
		string path = string.Empty;
		switch (category) {
		case ContestCategory.Wall:
			path += "sprite/category/ico_scene";
			break;
		case ContestCategory.Decorate:
			path += "sprite/category/ico_ornament";
			break;
		case ContestCategory.Floor:
			path += "sprite/category/ico_stage";
			break;
		case ContestCategory.Roof:
			path += "sprite/category/ico_light";
			break;
		case ContestCategory.Music: //"music"
			path += "sprite/category/ico_bgm";
			break;
		default:
			break;
		}
		// For example, a selected Music tab gives "sprite/category/ico_bgm_focus".
		if (isSelect)
			path += "_focus";
		return path;
	}

	public static string GetItemSpritePath(this ContestCategory category, int index) 
    {
		string path = string.Empty;
		switch (category) {
		case ContestCategory.Wall:
			path += "sprite/stage/ico_fence";
			break;
		case ContestCategory.Decorate:
			path += "sprite/stage/ico_ornament";
			break;
		case ContestCategory.Floor:
			path += "sprite/stage/ico_stage";
			break;
		case ContestCategory.Roof:
			path += "sprite/stage/ico_scene";
			break;
		case ContestCategory.Music:
			path += "sprite/stage/ico_music";
			break;
		
		default:
			break;
		}
		// The index is padded to three digits: Wall with index 2 gives
		// "sprite/stage/ico_fence_002", and a category not listed gives "_002".
		path = string.Format("{0}_{1:D3}", path, index);
		return path;
	}

	/// <summary>
	/// The item's icon in an event: another event's apparatus (its Floor item) has its own icon,
	/// e.g. "sprite/stage/ico_vault_002"; everything else is the floor routine's.
	/// </summary>
	public static string GetItemSpritePath(this ContestCategory category, int index, ContestType type)
	{
		if (category == ContestCategory.Floor && type != ContestType.Floor)
			return string.Format("sprite/stage/ico_{0}_{1:D3}", type.ToString().ToLower(), index);
		return category.GetItemSpritePath(index);
	}

	public static string GetTexturePath(this ContestCategory category, int pIndex)
	{
		// Returns an empty string for any category and index.
		return string.Empty;
	}

	public static string GetName (this ContestCategory category)
	{
		// For example, Music gives "dance_Music", which the tab button uses as its object name.
		return string.Format ("dance_{0}", category.ToString ());
	}

	public static string GetItemScenePrefabsName(this ContestCategory category, int index)
	{
		// The five design categories load from Contest_Scene and the four effect categories from
		// DanceEffect. Any other category gives an empty path.
		switch (category) {
		
		case ContestCategory.Decorate:
			return string.Format("Contest_Scene/gym_ornament_{0:D3}",index);
		case ContestCategory.Wall:
			return string.Format("Contest_Scene/gym_wall_{0:D3}",index);
		case ContestCategory.Floor:
			return string.Format("Contest_Scene/gym_stage_{0:D3}",index);
		case ContestCategory.Roof:
			return string.Format("Contest_Scene/gym_roof_{0:D3}",index);	
		case ContestCategory.Music: //music
			return string.Format("Contest_Scene/audio_{0:D3}",index);	

        case ContestCategory.SceneEffect:
            return string.Format("DanceEffect/scene_effect_{0:D3}",index);
        case ContestCategory.SceneLight:
            return string.Format("DanceEffect/Foot_Effect_{0:D3}",index);
        case ContestCategory.BodyEffect:
            return string.Format("DanceEffect/Character_Effect_{0:D3}",index);
        case ContestCategory.Interactive:
            return string.Format("DanceEffect/Viewer_Effect_{0:D3}",index);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// The item's prefab in an event: another event's apparatus (its Floor item) is its own, e.g.
	/// "Contest_Scene/vault_002"; everything else is the floor routine's.
	/// </summary>
	public static string GetItemScenePrefabsName(this ContestCategory category, int index, ContestType type)
	{
		if (category == ContestCategory.Floor && type != ContestType.Floor)
			return string.Format("Contest_Scene/{0}_{1:D3}", type.ToString().ToLower(), index);
		return category.GetItemScenePrefabsName(index);
	}

	/// <summary>
	/// LoadItems creates buttons 1 to this count, so it has to match the number of prefabs
	/// available under GetItemScenePrefabsName.
	/// </summary>
	public static int GetCount (this ContestCategory category)
	{
		switch (category) {
		case ContestCategory.Music:
			return 5;
		case ContestCategory.Wall:
		case ContestCategory.Decorate:
		case ContestCategory.Floor:
		case ContestCategory.Roof:
			return 4;
		case ContestCategory.SceneEffect:
			return 4;
		case ContestCategory.SceneLight:
            return 3;
		case ContestCategory.BodyEffect:
            return 3;
        case ContestCategory.Interactive:
			return 2;
		default:
			return 0;
		}
		
	}

	public static string GetRVKey (this ContestCategory category, int pIndex)
	{
		// The first field is empty, so every key starts with an underscore: Roof with index 4
		// gives "_Roof_004".
		return string.Format ("{0}_{1}_{2:D3}", string.Empty, category.ToString (), pIndex);
	}

    public static GridInfo GetGridInfo(this ContestCategory category)
	{
       
        // These defaults apply to categories not listed below, such as the effect categories. The
        // four prop categories get larger cells and Music gets narrower ones.
        GridInfo gridInfo = new GridInfo();
        gridInfo.padding = new RectOffset(0, 0, 25, 25);
        gridInfo.cellSize = new Vector2(200, 60);
		gridInfo.spacing = new Vector2(0, 40);
		switch (category) {
		case ContestCategory.Decorate:
        case ContestCategory.Floor:
        case ContestCategory.Wall:		
		case ContestCategory.Roof: 
            gridInfo.padding = new RectOffset(25, 0, 50,50);
            gridInfo.cellSize = new Vector2(122, 129);
    		gridInfo.spacing = new Vector2(0, 60);
		   break;
        case ContestCategory.Music: //music
		    gridInfo.padding = new RectOffset(25, 0, 25,25);
			gridInfo.cellSize = new Vector2(107, 129);
			gridInfo.spacing = new Vector2 (0, 20);
			break;
        
        default:
			break;
		}
		return gridInfo;
	}

	


}
