namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Callback invoked when a saved game conflict has to be resolved manually.
    /// </summary>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);
}
