/*
 * Defines the backing store that grants, renews and releases lock tokens by numeric or string key
 * and lock type.
 */
namespace BRARENEX.Interop.LeaseLocks.StorageProvider
{
    using global::LeaseLock;
    using System.Collections.Generic;

    public interface IStorageProvider<T>
    {
        // acquire lock
        ILockToken<T> AcquireLock(LockType type, long lockKey, LeaseLock.Actor actor);

        /// <summary>
        /// Callers in this code treat a null result as refusal of the whole request.
        /// </summary>
        IEnumerable<ILockToken<T>> AcquireLocks(LockType type, IEnumerable<long> lockKeys, LeaseLock.Actor actor);

        // acquire lock with string values
        ILockToken<T> AcquireLock(LockType type, string lockKey, LeaseLock.Actor actor);

        // acquire multiple locks from multipleLockKeys
        IEnumerable<ILockToken<T>> AcquireLocks(LockType type, IEnumerable<string> lockKeys, LeaseLock.Actor actor);

        // heartbeat
        bool HeartBeatLocks(IEnumerable<ILockToken<T>> lockTokens);

        /// <summary>
        /// The in-memory store returns false if any token could not be found and removed.
        /// </summary>
        bool ReleaseLocks(IEnumerable<ILockToken<T>> lockTokens);
    }
}
