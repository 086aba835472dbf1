/*
 * Returns true when either ad hoc or crawler diagnostics metrics should be logged; the crawler
 * check is skipped when the ad hoc check is already true.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class MetricsConfigurationProviderExtensions
    {
        public static bool ShouldLogAnyDiagnosticsMetrics(this IMetricsConfigurationProvider provider)
        {
            return provider.ShouldLogAdhocDiagnosticsMetrics()
                || provider.ShouldLogCrawlerDiagnosticsMetrics();
        }
    }
}
