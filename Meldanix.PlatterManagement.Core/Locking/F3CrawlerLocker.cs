/*
 * Takes the job lock for a document item number on behalf of the crawler, using the job lock
 * manager from the session factory and a key built by MakeF3CrawlerLockKey.
 */
using System;

namespace Meldanix.PlatterManagement.Core.Locking
{
    internal class F3CrawlerLocker : IF3CrawlerLocker
    {
        private IPMSessionContext _context;
        private IJobLockManager _jobLockManager;

        public F3CrawlerLocker(IPMSessionContext context)
        {
            _context = context;
            _jobLockManager = _context.Factory.GetJobLockManager();
        }

        /// <summary>
        /// Returns null when the lock cannot be taken; disposing the returned object releases it.
        /// </summary>
        public IDisposable LockDocumentIDForCrawler(long itemnum)
        {
            return _jobLockManager.TryAcquireLock(_context, JobLockKey.MakeF3CrawlerLockKey(itemnum));
        }
    }
}
