/// <summary>
/// Coin flips from the engine's (seedable) random generator.
/// </summary>
public static class CCRandom
{
    public static bool Bool
    {
        get { return UnityEngine.Random.value < 0.5f; }
    }
}
