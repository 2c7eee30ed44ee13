/// <summary>The gym round's difficulty; None until one is picked.</summary>
public enum GYMGrade
{
    None
}

/// <summary>The gym round's state; None before it starts.</summary>
public enum GYMGameState
{
    None
}
