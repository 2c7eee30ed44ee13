using LitJson;
using UnityEngine;

namespace TabTale
{
    /// <summary>Data a StateModel keeps; saved as JSON of its public fields.</summary>
    public interface IStateData
    {
        IStateData Clone();
    }

    /// <summary>
    /// Holds one data object, read from PlayerPrefs when made and written back by Save, under a
    /// key per model type.
    /// </summary>
    public class StateModel<T> where T : class, IStateData, new()
    {
        protected T _data;

        public StateModel()
        {
            string json = PlayerPrefs.GetString(PrefsKey, string.Empty);
            _data = string.IsNullOrEmpty(json) ? new T() : JsonMapper.ToObject<T>(json);
        }

        protected string PrefsKey
        {
            get { return "StateModel." + GetType().Name; }
        }

        public void Save()
        {
            PlayerPrefs.SetString(PrefsKey, JsonMapper.ToJson(_data));
            PlayerPrefs.Save();
        }
    }
}
