using System;
using System.Diagnostics;
using Meldanix.Types;

using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents the lock obtained on a batch object.
    /// </summary>
    public sealed class BatchLock : UnityObject, IDisposable
    {
        /// <summary>
        /// Lists all possible statuses that BatchLock objects can be assigned.
        /// </summary>
        public enum BatchLockStatusType
        {
            NoLockInPlace = 0,

            LockObtained = 1,

            AlreadyLocked = 2
        }



        private IBatch _batch;
        private BatchLockStatusInternal _internalLockStatus;
        private bool _isDisposed;
        private BatchLockStatusType? _status;
        private bool _unlocked;
        private User _userHoldingLock;
        private long _userHoldingLockID;



        /// <summary>
        /// Gets the current status of the BatchLock.
        /// </summary>
        public BatchLockStatusType Status
        {
            get
            {
                // The public status is derived once from the internal status and cached; after
                // that only the internal setter or an unlock changes it.
                if (_status == null)
                {
                    switch (_internalLockStatus)
                    {
                        // A released lock and no lock both report as no lock in place.
                        case BatchLockStatusInternal.NoLockInPlace:
                        case BatchLockStatusInternal.LockReleased:
                            _status = BatchLockStatusType.NoLockInPlace;
                            break;
                        // A lock already held by this same user in this same session counts as
                        // obtained, so the caller can proceed.
                        case BatchLockStatusInternal.LockedBySameUserSameSession:
                        case BatchLockStatusInternal.LockObtained:
                            _status = BatchLockStatusType.LockObtained;
                            break;
                        // Every other internal status, including any added later, is treated as
                        // held by someone else.
                        default:
                            _status = BatchLockStatusType.AlreadyLocked;
                            break;
                    }
                }

                return _status.Value;
            }
            internal set
            {
                _status = value;
            }
        }

        /// <summary>
        /// If the batch is already locked by another user, use this property to retrieve the user who holds the lock.
        /// </summary>
        /// <remarks>Will only return a value when the <see cref="Status"/> property is set to <see cref="BatchLockStatusType.AlreadyLocked"/>.</remarks>
        public User UserHoldingLock
        {
            [DebuggerStepThrough]
            get
            {
                // Loads the user lazily and only for a positive ID, so a lock with no holder
                // returns null without a lookup.
                if (_userHoldingLock == null && _userHoldingLockID > 0)
                    _userHoldingLock = Application.Core.GetUser(_userHoldingLockID, true);
                return _userHoldingLock;
            }
            internal set
            {
                _userHoldingLock = value;
            }
        }



        internal IBatch Batch
        {
            get
            {
                return _batch;
            }
            set
            {
                _batch = value;
            }
        }

        internal long UserHoldingLockID
        {
            get
            {
                return _userHoldingLockID;
            }
            set
            {
                _userHoldingLockID = value;
            }
        }



        internal BatchLock(Application app, BatchLockStatusInternal status)
            : base(app)
        {
            _internalLockStatus = status;
        }



        /// <summary>
        /// Only the first call releases; later calls return at once, so Dispose can be called more
        /// than once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;

            Release();

            _isDisposed = true;
        }



        /// <summary>
        /// Releases the lock on a batch if the batch is currently locked.
        /// </summary>
        public void Release()
        {
            if (_isDisposed)
                return;

            // Only a lock this object obtained itself is released; a lock reused from the same
            // user and session is left in place.
            if (_internalLockStatus == BatchLockStatusInternal.LockObtained)
                UnlockBatch();
        }

        /// <summary>
        /// Releases the lock on a batch if the batch is currently locked.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void UnlockBatch()
        {
            // Guards against a second unlock request to the server for the same lock.
            if (_unlocked)
                return;

            BatchStatus _newStatus = Application.CoreContext.ScanBatchServiceAccess.Unlock(Batch.ID);
            // Only a ScanBatch can take the status returned by the server; other batch types keep
            // their own status.
            ScanBatch scanBatch = _batch as ScanBatch;
            if (scanBatch != null)
                scanBatch.Status = _newStatus;

            // Resets every field to the no-lock state so Status and UserHoldingLock stop reporting
            // the old holder.
            _unlocked = true;
            _status = BatchLockStatusType.NoLockInPlace;
            _internalLockStatus = BatchLockStatusInternal.NoLockInPlace;
            _userHoldingLock = null;
            _userHoldingLockID = 0;
        }
    }
}
