/*
 * Locks an item number for the crawler and returns an IDisposable handle.
 */
using System;

namespace Meldanix.PlatterManagement
{
    public interface IF3CrawlerLocker
    {
        IDisposable LockDocumentIDForCrawler(long itemnum);
    }
}
