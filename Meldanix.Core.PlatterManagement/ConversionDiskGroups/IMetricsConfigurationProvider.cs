namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Provides configuration that provides determination as to whether or not certain metrics should be logged.
    /// </summary>
    /// <remarks>
    /// This is marked as internal to prevent classes from having dependence on configuration.
    /// </remarks>
    internal interface IMetricsConfigurationProvider
    {
        /// <summary>
        /// Gets a value indicating whether or not to log adhoc diagnostic metrics.
        /// </summary>
        bool ShouldLogAdhocDiagnosticsMetrics();

        /// <summary>
        /// Gets a value indicating whether or not to log crawler diagnostic metrics.
        /// </summary>
        bool ShouldLogCrawlerDiagnosticsMetrics();

        /// <summary>
        /// Gets a value indicating whether or not to log adhoc performance metrics.
        /// </summary>
        bool ShouldLogAdhocPerformanceMetrics();
    }
}
