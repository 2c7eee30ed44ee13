/// <summary>The game's texts by key. No text tables ship with the files, so a key reads as itself.</summary>
public static class GameLocalization
{
    public static string Get(string key)
    {
        return key;
    }
}
