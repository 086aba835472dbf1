using System;
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Data access for the crawlerlog table.
/// </summary>
internal interface ICrawlerLogDataAccess
{
    /// <summary>
    /// Inserts an entry into the crawlerlog table for the TPCF Query Virtual Document Service (F3).
    /// </summary>
    /// <param name="status">Resulting status for the run</param>
    /// <param name="docsProcessed">Total documents queued processed in this run</param>
    /// <param name="numErrors">Total number of errors registered during this run</param>
    /// <param name="schedTaskNum">Scheduler Task ID for the Scheduled Statistics</param>
    /// <param name="duration">Total duration, represented in milliseconds</param>
    void InsertCrawlerLogEntry(
        CrawlerLogStatus status,
        long docsProcessed,
        long numErrors,
        long schedTaskNum,
        TimeSpan duration );
}
