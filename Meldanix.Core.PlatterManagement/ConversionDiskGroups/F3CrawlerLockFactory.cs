/*
 * Creates a F3CrawlerLock for a document ID. Every lock it creates shares the single locker given
 * to the constructor.
 */
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3CrawlerLockFactory : IF3CrawlerLockFactory
    {
        private IF3CrawlerLocker _f3CrawlerLocker;

        public F3CrawlerLockFactory(IF3CrawlerLocker f3CrawlerLocker)
        {
            _f3CrawlerLocker = f3CrawlerLocker;
        }

        public IF3CrawlerLock CreateF3CrawlerLock(long documentId)
        {
            return new F3CrawlerLock(_f3CrawlerLocker, documentId);
        }
    }
}
