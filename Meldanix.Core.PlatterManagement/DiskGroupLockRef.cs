using System;

namespace Meldanix.Core.PlatterManagement
{
    /// <summary>
    /// Handle returned by LockDiskgroup; disposing it releases the lock only if this handle was the
    /// one that obtained it.
    /// </summary>
    internal class DiskGroupLockRef : IDisposable
    {
        private DiskGroupLock _locker;
        private Int64 _diskgroupId;
        private Boolean _alreadyLocked;
        private bool _isDisposed;

        internal DiskGroupLockRef(DiskGroupLock locker, Int64 diskgroupId, Boolean alreadyLocked)
        {
            _locker = locker;
            _diskgroupId = diskgroupId;
            _alreadyLocked = alreadyLocked;
        }

        ~DiskGroupLockRef()
        {
            // finalizer calls Dispose(false)
            Dispose(false);
        }

        public void Dispose()
        {
            // Dispose(true) is called when the user manually disposes
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // If you need thread safety, use a lock around these  
            // operations, as well as in your methods that use the resource.
            if (!_isDisposed)
            {
                // Zeroing the id before unlocking makes a second dispose, or the finalizer after a
                // manual dispose, do nothing.
                if (_locker != null && _diskgroupId != 0)
                {
                    Int64 diskgroupId = _diskgroupId;
                    _diskgroupId = 0;
                    // A nested lock on a diskgroup the session already held must not release it,
                    // or the outer holder would lose its lock.
                    if (!_alreadyLocked)
                    {
                        _locker.UnlockDiskgroup(diskgroupId);
                    }
                }

                _isDisposed = true;
            }
        }
    }
}
