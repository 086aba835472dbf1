namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Cached conversion server and settings records, read without a fresh database query.
    /// </summary>
    internal interface ISettingsCache
    {
        /// <summary>
        /// Gets the <see cref="DataCache.ConversionServer"/>
        /// corresponding to the Default conversion server in the database.
        /// </summary>
        ConversionServer ConversionServer { get; }

        /// <summary>
        /// Gets the <see cref="DataCache.TPCFSettings"/>
        /// corresponding to the settings record in the database.
        /// </summary>
        TPCFSettings Settings { get; }
    }
}
