/*
 * Wraps one document ID and a shared crawler locker so a caller can try to take that document's
 * crawler lock. The caller later releases the lock with Dispose, usually through a using block.
 */
using Meldanix.PlatterManagement;
using System;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3CrawlerLock : IF3CrawlerLock, IDisposable
    {
        private long _documentId;
        private IF3CrawlerLocker _f3CrawlerLocker;
        private System.IDisposable _lock;

        public F3CrawlerLock(IF3CrawlerLocker f3CrawlerLocker, long documentId)
        {
            _f3CrawlerLocker = f3CrawlerLocker;
            _documentId = documentId;
        }

        /// <summary>
        /// A null from the locker means the lock was not granted. A non-null result is kept so that
        /// Dispose can release it later.
        /// </summary>
        public bool TryLockForCrawler()
        {
            _lock = _f3CrawlerLocker.LockDocumentIDForCrawler(_documentId);
            return _lock != null;
        }

        /// <summary>
        /// Does nothing if the lock was never granted or never requested, so disposal is harmless
        /// after a failed TryLockForCrawler.
        /// </summary>
        public void Dispose()
        {
            if (_lock != null)
            {
                _lock.Dispose();
            }
        }
    }
}
