/*
 * Takes the job lock for a document item number, using the job lock manager from the session
 * factory and a key built by MakeF3DocumentLockKey.
 */
using System;

namespace Meldanix.PlatterManagement.Core.Locking
{
    internal class F3DocumentLocker : IF3DocumentLocker
    {
        private IPMSessionContext _context;
        private IJobLockManager _jobLockManager;

        public F3DocumentLocker(IPMSessionContext context)
        {
            _context = context;
            _jobLockManager = _context.Factory.GetJobLockManager();
        }

        /// <summary>
        /// Returns null when the lock cannot be taken; disposing the returned object releases it.
        /// </summary>
        public IDisposable LockDocument(long itemnum)
        {
            return _jobLockManager.TryAcquireLock(_context, JobLockKey.MakeF3DocumentLockKey(itemnum));
        }
    }
}
