using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Represents a lock manager object used to lock and unlock objects
    /// </summary>
    /// <remarks>
    /// Objects locked include generic lockable keys, documents, alphanumeric indexes,
    /// and user profiles.
    /// </remarks>
    public interface ICoreAbsLockManager
    {
        /// <summary>
        /// Attempt to obtain a lock that will automatically be released when <c>Dispose</c> is called on the returned disposable object.
        /// </summary>
        /// <param name="requestedLock">The lockable item to attempt to lock.</param>
        /// <param name="disposable">A disposable object which will release the resource upon disposal if held.</param>
        bool TryObtainLock(ICoreAbsLockableItem requestedLock, out IDisposable disposable);

        /// <summary>
        /// Determines whether the requested item is locked.
        /// </summary>
        /// <param name="item">The lockable item to determine lock status for.</param>
        /// <param name="currentLock">The lock that represents the current state of the requested item.</param>
        /// <returns><langword>true</langword> if the item is locked; otherwise, <langword>false</langword>.</returns>
        /// <remarks>If a lock exists, <paramref name="currentLock"/> will be the current lock. If a lock does not exists, the <paramref name="currentLock"/> will be <c>null</c></remarks>
        bool IsLocked(ICoreAbsLockableItem item, out ICoreAbsLockableItem currentLock);

        /// <summary>Locks the specified lock.</summary>
        /// <remarks>If the lock fails because the lockable item is locked by another user,
        /// an exception is thrown.</remarks>
        /// <param name="requestedLock">The requested lock.</param>
        void Lock(ICoreAbsLockableItem requestedLock);

        /// <summary>
        /// Locks the specified lock.
        /// </summary>
        /// <remarks>
        /// If the lockstatus of the lockable item indicates the lock failed because the lockable item is
        /// locked by another user, out param lockItem is the current lock that is in place.
        /// </remarks>
        /// <param name="lockItem">The items's lock to lock.</param>
        /// <param name="currentLock">The item's current lock</param>
        /// <returns><c>true</c> if the lock succeeded, <c>false</c> if not.</returns>
        bool TryLock(ICoreAbsLockableItem lockItem, out ICoreAbsLockableItem currentLock);

        /// <summary>
        /// Locks the specified lock.
        /// </summary>
        /// <remarks>
        /// If the lockable item is currently unlocked, it acquires the lock.  When reacquireLock is true, a lock that
        /// already held by the same user and session is reacquired.
        /// </remarks>
        /// <param name="requestedLock">The requested lock.</param>
        /// <param name="reacquireLock">True will reacquire a lock if the item is already locked by the same user and session.</param>
        /// <param name="currentLock">The lock that represents the current lock state of the item.</param>
        /// <returns><c>true</c> if lock is saved, otherwise <c>False</c></returns>
        bool TryLock(ICoreAbsLockableItem requestedLock, bool reacquireLock, out ICoreAbsLockableItem currentLock);

        /// <summary>Unlocks the specified lock.</summary>
        /// <remarks>If the lock fails because the lockable item is locked by another user,
        /// an exception is thrown.</remarks>
        /// <param name="lockItem">The lock to unlock.</param>
        void Unlock(ICoreAbsLockableItem lockItem);

        /// <summary>Attempts the unlock the specified lock</summary>
        /// <remarks>
        /// Tries to unlock the provided lock.  It is very important for the user to check
        /// the lockable item lock status after this operation because the lock may still be
        /// in place.  This happens when the lock is already locked by a different user or
        /// session and you don't have permission to unlock it.
        /// </remarks>
        /// <param name="lockItem">The lock to unlock.</param>
        /// <returns><c>true</c> if unlock succeeded, <c>false</c> if not.</returns>
        bool TryUnlock(ICoreAbsLockableItem lockItem);

        /// <summary>
        /// Forces an unlock on the current lock associated with the provided item ID.
        /// </summary>
        /// <param name="lockItem">The lock to unlock.</param>
        /// <param name="itemID">The item ID of the lock to unlock.</param>
        /// <returns><c>true</c> if unlock succeeded, <c>false</c> if not.</returns>
        bool TryForceUnlock(ICoreAbsLockableItem lockItem, long itemID);
    }
}
