using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// The country list (Resources "Data/country": [flag icon path, name] pairs) and the player's
/// recorded country: the device region's on first ask (the United States when the list lacks
/// it), then kept in PlayerPrefs.
/// </summary>
public class CountryJsonData
{
    private static CountryJsonData s_Instance;
    private readonly string[][] m_Countries;

    private CountryJsonData()
    {
        m_Countries = JsonMapper.ToObject<string[][]>(Resources.Load<TextAsset>("Data/country").text);
    }

    public static CountryJsonData Instance
    {
        get { return s_Instance ?? (s_Instance = new CountryJsonData()); }
    }

    public string GetCountryIcon(int index)
    {
        return m_Countries[index][0];
    }

    public string GetCountryName(int index)
    {
        return m_Countries[index][1];
    }

    public string GetRandomCountryIcon()
    {
        return GetCountryIcon(Random.Range(0, m_Countries.Length));
    }

    public string GetRecordCountryIcon()
    {
        return GetCountryIcon(RecordIndex);
    }

    public string GetRecordCountryName()
    {
        return GetCountryName(RecordIndex);
    }

    private int RecordIndex
    {
        get
        {
            if (!PlayerPrefs.HasKey("RecordCountry"))
            {
                int index = IndexOf("flag_" + RegionInfo.CurrentRegion.TwoLetterISORegionName.ToLower());
                PlayerPrefs.SetInt("RecordCountry", index >= 0 ? index : IndexOf("flag_us"));
            }
            return PlayerPrefs.GetInt("RecordCountry");
        }
    }

    private int IndexOf(string icon)
    {
        for (int i = 0; i < m_Countries.Length; i++)
        {
            if (m_Countries[i][0] == icon)
                return i;
        }
        return -1;
    }
}
