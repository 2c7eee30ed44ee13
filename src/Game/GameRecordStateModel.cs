using System.Collections.Generic;
using TabTale;
using UnityEngine;

namespace Game
{
    public class GameRecordStateData : IStateData
    {
        public Dictionary<string, int> intKeyValueDic = new Dictionary<string, int>();
        public Dictionary<string, string> stringKeyValueDic = new Dictionary<string, string>();

        public IStateData Clone()
        {
            var data = new GameRecordStateData();
            data.intKeyValueDic = new Dictionary<string, int>(intKeyValueDic);
            data.stringKeyValueDic = new Dictionary<string, string>(stringKeyValueDic);
            return data;
        }
    }

    /// <summary>The player's saved progress (bound globally by the main controller). Each setter saves.</summary>
    public class GameRecordStateModel : StateModel<GameRecordStateData>
    {
        /// <summary>Stars earned (0..maxStar); one per finished scene.</summary>
        public int currentStar { get { return GetInt("currentStar"); } set { SetData("currentStar", value); } }
        public int maxStar { get { return 3; } }
        /// <summary>0 new, 1 in the dress-up tutorial, 2 after the first contest.</summary>
        public int FlowStep { get { return GetInt("FlowStep"); } set { SetData("FlowStep", value); } }
        /// <summary>Contest shows completed.</summary>
        public int ShowCompleteTimes { get { return GetInt("ShowCompleteTimes"); } set { SetData("ShowCompleteTimes", value); } }
        /// <summary>The player's country's points in the world ranking (3, 2 or 1 per contest by rank).</summary>
        public int CountryScore { get { return GetInt("CountryScore"); } set { SetData("CountryScore", value); } }
        /// <summary>Fans won (the cover shoot adds them).</summary>
        public int CharacterFans { get { return GetInt("CharacterFans"); } set { SetData("CharacterFans", value); } }
        /// <summary>The rank the ranking lists showed last (fans: 100, countries: 8, until first shown).</summary>
        public int CharacterLastIndex { get { return HasKey("CharacterLastIndex") ? GetInt("CharacterLastIndex") : 100; } set { SetData("CharacterLastIndex", value); } }
        public int CountryLastIndex { get { return HasKey("CountryLastIndex") ? GetInt("CountryLastIndex") : 8; } set { SetData("CountryLastIndex", value); } }
        /// <summary>Whether the fan list's one change after the fourth show was made.</summary>
        public bool ChangeRankForDance { get { return GetInt("ChangeRankForDance") == 1; } set { SetData("ChangeRankForDance", value ? 1 : 0); } }

        /// <summary>Skill levels start at 1; progress within a level is 0..1.</summary>
        public int styleLevel { get { return Level("styleLevel"); } set { SetData("styleLevel", value); } }
        public float styleProgress { get { return Progress("styleProgress"); } set { SetProgress("styleProgress", value); } }
        public int fitnessLevel { get { return Level("fitnessLevel"); } set { SetData("fitnessLevel", value); } }
        public float fitnessProgress { get { return Progress("fitnessProgress"); } set { SetProgress("fitnessProgress", value); } }
        public int danceLevel { get { return Level("danceLevel"); } set { SetData("danceLevel", value); } }
        public float danceProgress { get { return Progress("danceProgress"); } set { SetProgress("danceProgress", value); } }

        private int Level(string key) { return HasKey(key) ? GetInt(key) : 1; }
        // Saved in ten-thousandths.
        private float Progress(string key) { return GetInt(key) / 10000f; }
        private void SetProgress(string key, float value) { SetData(key, Mathf.RoundToInt(value * 10000f)); }

        public void SetData(string key, int value)
        {
            _data.intKeyValueDic[key] = value;
            Save();
        }

        public void SetData(string key, string value)
        {
            _data.stringKeyValueDic[key] = value;
            Save();
        }

        /// <summary>0 for a key never set.</summary>
        public int GetInt(string key)
        {
            int value;
            return _data.intKeyValueDic.TryGetValue(key, out value) ? value : 0;
        }

        /// <summary>Empty for a key never set.</summary>
        public string GetString(string key)
        {
            string value;
            return _data.stringKeyValueDic.TryGetValue(key, out value) ? value : string.Empty;
        }

        public bool HasKey(string key)
        {
            return _data.intKeyValueDic.ContainsKey(key) || _data.stringKeyValueDic.ContainsKey(key);
        }

        /// <summary>True until SetFirstEnteredScene(scene, false) marks the scene entered.</summary>
        public bool firstEnterScene(CocoSceneID scene) { return GetInt("FirstEnter_" + scene) == 0; }
        public void SetFirstEnteredScene(CocoSceneID scene, bool first) { SetData("FirstEnter_" + scene, first ? 0 : 1); }
    }
}
