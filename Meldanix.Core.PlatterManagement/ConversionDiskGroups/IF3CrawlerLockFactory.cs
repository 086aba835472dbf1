namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Factory to create instance of IF3CrawlerLock.
/// </summary>
internal interface IF3CrawlerLockFactory
{
    /// <summary>
    /// Creates instance of IF3CrawlerLock.
    /// </summary>
    /// <param name="itemNum">Identifier for the Queue Item</param>
    /// <returns><see cref="IF3CrawlerLock"/></returns>
    IF3CrawlerLock CreateF3CrawlerLock( long itemNum );
}
