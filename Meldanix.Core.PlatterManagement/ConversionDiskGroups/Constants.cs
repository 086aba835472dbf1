/*
 * Holds shared conversion settings: a five-minute prefail threshold, default counts for failure
 * limits, reprocess days, queue reset minutes and items per queue, separate ad-hoc and crawler
 * profile names for metrics and diagnostics, and the Information level for performance metrics.
 */
using Microsoft.Extensions.Logging;
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal static class Constants
    {
        public static readonly TimeSpan ConversionPrefailThreshold = TimeSpan.FromMinutes( 5 );
        public const long DefaultFailureThreshold = 5;
        public const long DefaultDaysUntilReprocess = 30;
        public const long DefaultQueueResetTimeMinutes = 60;
        public const long DefaultItemsPerQueue = 1000;
        public const string AdHocPerformanceMetricsProfile = "F3AdHocPerformance";
        public const string CrawlerPerformanceMetricsProfile = "F3ProcessorPerformance";
        public const string AdHocDiagnosticsProfile = "F3AdHocDiagnostics";
        public const string CrawlerDiagnosticsProfile = "F3ProcessorDiagnostics";
        public const LogLevel PerformanceMetricsLogLevel = LogLevel.Information;
    }
}
