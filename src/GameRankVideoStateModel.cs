/*
 * Stores named settings of four value types, each in its own dictionary, and saves the state after
 * every write. The SetData overloads pick the dictionary by the value's type. The typed getters
 * return a default when a key is absent, so only HasKey tells a missing key from a stored default.
 */
using System;
using System.Collections.Generic;
using Game;
using TabTale;
using TabTale.Plugins.Ads;
using Object = UnityEngine.Object;

/// <summary>
/// 配置数据
/// </summary>
public class GameRankVideoData:IStateData
{
    public Dictionary<string, string> stringKeyValueDic = new Dictionary<string, string>();
		public Dictionary<string, int> intKeyValueDic = new Dictionary<string, int>();
		public Dictionary<string, float> floatKeyValueDic = new Dictionary<string, float>();
		public Dictionary<string, bool> boolKeyValueDic = new Dictionary<string, bool>();
		
    public GameRankVideoData()
    {
    }

    public String GetStateName()
    {
        return "GameRankVideoState";
    }

    override public String ToString()
    {
        return "GameRecordState: id=";
    }

    public String ToLogString()
    {
        return "GameRecordState: id=";
    }

    public IStateData Clone()
    {
        var _result = new GameRankVideoData();
        // The values are strings or value types, so the copied dictionaries share nothing that a
        // later write could change.
        _result.stringKeyValueDic = new Dictionary<string, string>(stringKeyValueDic);
        _result.intKeyValueDic = new Dictionary<string, int>(intKeyValueDic);
        _result.floatKeyValueDic = new Dictionary<string, float>(floatKeyValueDic);
        _result.boolKeyValueDic = new Dictionary<string, bool>(boolKeyValueDic);
        return _result;
    }
}

public class GameRankVideoStateModel : StateModel<GameRankVideoData>
{	
	public void SetData(string key, bool value)
	{
			// Removing and then adding replaces an existing value. A key of the same name in
			// another type's dictionary is left untouched.
			if(_data.boolKeyValueDic.ContainsKey(key))
			{
					_data.boolKeyValueDic.Remove(key);
			}
			_data.boolKeyValueDic.Add(key, value);
			Save ();
	}
	
	public void SetData(string key, int value)
	{
			if(_data.intKeyValueDic.ContainsKey(key))
			{
					_data.intKeyValueDic.Remove(key);
			}
			_data.intKeyValueDic.Add(key, value);
			Save ();
	}
	
	public void SetData(string key, float value)
	{
			if(_data.floatKeyValueDic.ContainsKey(key))
			{
					_data.floatKeyValueDic.Remove(key);
			}
			_data.floatKeyValueDic.Add(key, value);
			Save ();
	}
	
	public void SetData(string key, string value)
	{
			if(_data.stringKeyValueDic.ContainsKey(key))
			{
					_data.stringKeyValueDic.Remove(key);
			}
			_data.stringKeyValueDic.Add(key, value);
			Save ();
	}
	
	/// <summary>
	/// An absent key gives false, just as GetInt gives 0, GetFloat gives 0f and GetString gives an
	/// empty string.
	/// </summary>
	public bool GetBool(string key)
	{
			if(_data.boolKeyValueDic.ContainsKey(key))
			{
					return _data.boolKeyValueDic[key];
			}
			return false;
	}
	
	public int GetInt(string key)
	{
			if(_data.intKeyValueDic.ContainsKey(key))
			{
					return _data.intKeyValueDic[key];
			}
			return 0;
	}
	
	public float GetFloat(string key)
	{
			if(_data.floatKeyValueDic.ContainsKey(key))
			{
					return _data.floatKeyValueDic[key];
			}
			return 0f;
	}
	
	public string GetString(string key)
	{
			if(_data.stringKeyValueDic.ContainsKey(key))
			{
					return _data.stringKeyValueDic[key];
			}
			return string.Empty;
	}
	
	/// <summary>
	/// True if the key is in any of the four dictionaries. A key stored only as an int still makes
	/// HasKey true while GetBool returns false.
	/// </summary>
	public bool HasKey(string key)
	{
			if(_data.stringKeyValueDic.ContainsKey(key))
					return true;
			if(_data.intKeyValueDic.ContainsKey(key))
					return true;
			if(_data.floatKeyValueDic.ContainsKey(key))
					return true;
			if(_data.boolKeyValueDic.ContainsKey(key))
					return true;
			return false;
	}
}
