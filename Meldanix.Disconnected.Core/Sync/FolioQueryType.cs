namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Used to define paging concerning a folio query.
    /// </summary>
    public enum FolioQueryType
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Retrieve all Folios
        /// </summary>
        All = -1,

        /// <summary>
        /// Retrieve Folios associated with only the startup sync.
        /// </summary>
        StartupSync = -2,

        /// <summary>
        /// Retrieve Folios associated with only the shutdown sync.
        /// </summary>
        ShutdownSync = -3,
    }
}
