using Meldanix.PlatterManagement.F3;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Decides which process logs performance and diagnostics metrics so each conversion is
    /// recorded once.
    /// </summary>
    internal class MetricsConfigurationProvider : IMetricsConfigurationProvider
    {
        private readonly IF3Context _f3Context;
        private readonly ISettingsCache _settingsCache;

        public MetricsConfigurationProvider(IF3Context f3Context, ISettingsCache settingsCache)
        {
            _f3Context = f3Context;
            _settingsCache = settingsCache;
        }

        public bool ShouldLogAdhocPerformanceMetrics()
        {
            // Logging occurs elsewhere for Crawler context
            if (_f3Context.ConversionSource == ConversionSource.CrawlerTask)
            {
                return false;
            }

            // Logging for a descendant conversion occurs elsewhere
            if (CallerIsConversionServer())
            {
                return false;
            }

            // Ad hoc, not from the conversion server: logged only when performance metrics are
            // enabled.
            return _settingsCache.Settings.EnablePerformanceMetrics;
        }

        public bool ShouldLogAdhocDiagnosticsMetrics()
        {
            // Crawler context
            if (_f3Context.ConversionSource == ConversionSource.CrawlerTask)
            {
                return false;
            }

            // Metrics logging is disabled
            if (!_settingsCache.Settings.EnableDiagnosticsMetrics)
            {
                return false;
            }

            // Process locally - always want to log things from the conversion server directly (conversion will not be processed externally)
            if (CallerIsConversionServer())
            {
                return true;
            }

            // Process locally - DA server will insert a separate record later for the non-conversion server work
            return !ConversionServerInUse();
        }

        public bool ShouldLogCrawlerDiagnosticsMetrics()
        {
            // Adhoc context, or already logged at a descendant process location
            if (_f3Context.ConversionSource != ConversionSource.CrawlerTask)
            {
                return false;
            }

            // Metrics logging is disabled
            if (!_settingsCache.Settings.EnableDiagnosticsMetrics)
            {
                return false;
            }

            // Process locally - already logged
            return !ConversionServerInUse();
        }

        private bool CallerIsConversionServer()
        {
            return _f3Context.CurrentConversionExecutor == CurrentConversionExecutor.ConversionServer;
        }

        private bool ConversionServerInUse()
        {
            // A crawler task set to process locally ignores any configured conversion server.
            if (_f3Context.ConversionSource == ConversionSource.CrawlerTask
                && _settingsCache.Settings.SchedulerProcessLocally)
            {
                return false;
            }

            // Otherwise a configured conversion server means work is sent remotely.
            return _settingsCache.ConversionServer != null;
        }
    }
}
