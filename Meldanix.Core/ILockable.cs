/*
 * Lock key, lock type and lock time of a lockable object.
 */
using System;
using Meldanix.Common.Core;

namespace Meldanix.Core
{
    public interface ILockable
    {
        long LockKeyID { get; }
        LockType LockType { get; }
        DateTime LockTime { get; }
    }
}
