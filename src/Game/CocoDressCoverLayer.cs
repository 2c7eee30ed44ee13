namespace Game
{
    /// <summary>
    /// The body layers a dress item covers (flags): a new item takes off the worn items whose
    /// layers overlap its own, so a dress (Top | Bottom) replaces a top and a bottom.
    /// </summary>
    [System.Flags]
    public enum CocoDressCoverLayer
    {
        None = 0,
        Base_Hand = 1,
        Hair = 2,
        Top = 4,
        Bottom = 8,
        Shoes = 16,
        Accessories = 32,
        Top_Gloves = 64,
        Head = 128,
    }
}
