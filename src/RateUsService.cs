using UnityEngine;

/// <summary>The rate-us prompt's service: whether the player asked never to see it again.</summary>
public interface IRateUsService
{
    bool NeverShow { get; set; }
}

/// <summary>Keeps "never show the rate-us prompt" in PlayerPrefs.</summary>
public class RateUsService : IRateUsService
{
    public bool NeverShow
    {
        get { return PlayerPrefs.GetInt("RateUsNeverShow", 0) == 1; }
        set { PlayerPrefs.SetInt("RateUsNeverShow", value ? 1 : 0); }
    }
}
