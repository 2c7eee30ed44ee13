/// <summary>
/// The salon's steps: the wash (Shampoo, then Shower), then the styling tabs.
/// </summary>
public enum HairsalonCategory
{
    Shampoo,
    Shower,
    HairColor,
    HairColorAuto,
    HairDress,
}
