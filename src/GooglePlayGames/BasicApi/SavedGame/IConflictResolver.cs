namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// A conflict resolution interface allowing for custom and/or manual
    /// conflict resolution.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Chooses the metadata.
        /// </summary>
        /// <param name="chosenMetadata">
        /// ISavedGameMetadata that is in conflict with another.
        /// </param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);

        /// <summary>
        /// Resolves the conflict.
        /// </summary>
        /// <param name="chosenMetadata">
        /// ISavedGameMetadata that is in conflict with another.
        /// </param>
        /// <param name="metadataUpdate">
        /// Merged metadata from both chosenMetadata and otherMetadata.
        /// </param>
        /// <param name="updatedData">The result data of the conflict resolution.</param>
        void ResolveConflict(
            ISavedGameMetadata chosenMetadata,
            SavedGameMetadataUpdate metadataUpdate,
            byte[] updatedData
        );
    }
}
