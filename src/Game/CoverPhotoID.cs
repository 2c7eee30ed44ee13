namespace Game
{
    /// <summary>The cover shoot's three photos, in the order they are taken.</summary>
    public enum CoverPhotoID
    {
        CS_Cover_01,
        CS_Cover_02,
        CS_Cover_03,
    }
}
