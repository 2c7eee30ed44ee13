namespace Game
{
    /// <summary>
    /// Values 0 to 5 match the ZenmeNia.Fake enum; Hair is 6.
    /// </summary>
    public enum CocoRoleRendererID
    {
        None,
        Head,
        Body,
        Eyelash,
        EyeBall,
        EyeBrow,
        Hair,
        Hand,
        Arm,
        Leg
    }
}
