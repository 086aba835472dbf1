namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// The names of the properties an item's data carries besides its data objects.
    /// </summary>
    public static class RepositoryPropertyIDs
    {
        /// <summary>
        /// Whether the current user may configure the item (read by RepositoryItem.CanConfigure).
        /// </summary>
        public const string CanConfigure = "CanConfigure";
    }
}
