/// <summary>The spa steps in play order (see SpaCategoryExtensions.GetNext), then PimpleSwab.</summary>
public enum SpaCategory
{
    None = 0,
    Cleanser,
    Mask,
    Pimple,
    Nosestrip,
    Steam,
    Pouch,
    Concealer,
    Perfume,
    PimpleSwab,
}
