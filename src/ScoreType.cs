/// <summary>Which score a ScoreProgress bar shows (set on the prefab).</summary>
public enum ScoreType
{
}
