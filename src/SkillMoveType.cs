/// <summary>Where a dance move takes the dancer on the stage (see DancePosControl.GetTargetPoint).</summary>
public enum SkillMoveType
{
    /// <summary>Stays where the dancer is.</summary>
    Stay,
    /// <summary>Goes to the stage's centre point.</summary>
    Center,
    /// <summary>Crosses to the point two ahead on the ring.</summary>
    Diagonaphal,
    /// <summary>Steps back to the previous point on the ring.</summary>
    Sideline,
}
