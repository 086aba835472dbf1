/*
 * Acquires leases on behalf of an actor for one or several numeric or string keys of a lock type.
 */
namespace BRARENEX.Interop.LeaseLocks.LeaseLock
{
    using System.Collections.Generic;
    using global::LeaseLock;

    public interface ILeaseLockProvider
    {
        ILeaseLock AcquireLock(LockType type, long lockKey, Actor actor);
        ILeaseLock AcquireLocks(LockType type, IEnumerable<long> lockKeys, Actor actor);
        ILeaseLock AcquireLock(LockType type, string lockKey, Actor actor);
        ILeaseLock AcquireLocks(LockType type, IEnumerable<string> lockKeys, Actor actor);
    }
}
