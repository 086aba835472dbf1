namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core.Enumerations
{
    /// <summary>
    /// Defines cache key for situations where servers share access to the same datasource.
    /// </summary>
    public enum CoreAbsCacheKey : long
    {
        /// <summary>Sets the system cache key to "ReportServicesModuleData".</summary>
        ReportServicesModuleData = 4815,

        /// <summary>Sets the system cache key to "ReportServicesCachedResultStorage".</summary>
        ReportServicesCachedResultStorage = 4816,

        /// <summary>Sets the system cache key to "ReportServicesSqlQueryEngineCache".</summary>
        ReportServicesSqlQueryEngineCache = 4817,

        /// <summary>Sets the system cache key to "ReportServicesDatabaseUser".</summary>
        ReportServicesDatabaseUser = 4818,

        /// <summary>The reporting database user's cache key, as the module names it.</summary>
        ReportingDatabase = ReportServicesDatabaseUser,
        ModuleData = 4819,
        ModuleDataCache_Cache9009_FirstAvailableCacheKey = 4820,
        ModuleDataDictionary = 4821,
        SqlEngineCacheType = 4822,
    }
}
