using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Interface to boolean try to acquire an F3 Lock for the Crawler, and to
/// easily release that lock when it's unwinding.
/// </summary>
internal interface IF3CrawlerLock : IDisposable
{
    /// <summary>
    /// Boolean Operation of trying to establish a lock for the crawler
    /// </summary>
    /// <returns>Boolean value</returns>
    bool TryLockForCrawler();
}
