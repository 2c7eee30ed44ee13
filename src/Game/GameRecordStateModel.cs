using System.Collections.Generic;
using TabTale;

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
    }
}
