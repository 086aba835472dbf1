using System;
using JetBrains.Annotations;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Performance
{
    /// <summary>
    /// Counts conversion outcomes for crawler performance metrics.
    /// </summary>
    internal interface ICrawlerPerformanceMetricsAggregator : IDisposable
    {
        /// <summary>
        /// Increments the total number of successful document conversions.
        /// </summary>
        /// <remarks>
        /// To avoid locking this should only be called from a single thread.
        /// </remarks>
        [UsedImplicitly]
        void ReportSuccessfulDocumentConversion();

        /// <summary>
        /// Increments the total number of failed document conversions.
        /// </summary>
        /// <remarks>
        /// To avoid locking this should only be called from a single thread.
        /// </remarks>
        [UsedImplicitly]
        void ReportFailedDocumentConversion();
    }
}
