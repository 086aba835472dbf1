/*
 * Locks a document at most once: TryLock takes the adapter lock and, only if that succeeds, a job
 * lock from the locker, and Dispose releases them in the same order.
 */
using System;

using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class F3DocumentLock : IF3DocumentLock
    {
        private ILockHandlerConversionDocumentAdapter _adapter;
        private IF3DocumentLocker _f3Locker;

        private IDisposable _pmJobLock;
        private bool _documentLocked = false;
        private bool _hasTriedToLock = false;

        public F3DocumentLock(IF3DocumentLocker f3Locker, ILockHandlerConversionDocumentAdapter adapter)
        {
            _adapter = adapter;
            _f3Locker = f3Locker;
        }

        public virtual bool TryLock()
        {
            // Throws on a second call even after a failed first one.
            if (_hasTriedToLock)
            {
                throw new InvalidOperationException($"Document {_adapter.DocumentId} has already tried to lock");
            }
            _hasTriedToLock = true;

            // File-only documents succeed without locking, leaving Dispose nothing to release.
            if (_adapter.OnlyNeedsFiles)
            {
                return true;
            }

            _documentLocked = _adapter.TryLock();

            if (_documentLocked)
            {
                _pmJobLock = _f3Locker.LockDocument(_adapter.DocumentId);
            }
            // False may come with the adapter lock held when LockDocument returns null, so callers
            // must Dispose either way.
            return _documentLocked && _pmJobLock != null;
        }

        public void Dispose()
        {
            Unlock();
        }

        private void Unlock()
        {
            if (_documentLocked)
            {
                _adapter.Unlock();
                _documentLocked = false;
            }

            _pmJobLock?.Dispose();
            _pmJobLock = null;
        }
    }
}
