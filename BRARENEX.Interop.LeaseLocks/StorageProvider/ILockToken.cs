/*
 * Describes one granted lock: its type, its opaque token value, its last access time, and an
 * expiration that UpdateLastAccess moves forward.
 */
namespace BRARENEX.Interop.LeaseLocks.StorageProvider
{
    using System;

    public interface ILockToken<T>
    {
        global::LeaseLock.LockType LockType { get; }

        DateTime LastAccessed { get; }

        DateTime LockExpirationTime { get; }

        T Token { get; }

        bool UpdateLastAccess(DateTime dateTime);
    }
}
