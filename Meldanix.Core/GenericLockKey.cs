/*
 * Holds a lock key value and lock type, both set once in the constructor, plus the local time the
 * object was created, through ILockable.
 */
using System;
using Meldanix.Common.Core;

namespace Meldanix.Core
{
    public class GenericLockKey : ILockable
    {
        public GenericLockKey(Int64 keyvalue, LockType keytype)
        {
            LockKeyID = keyvalue;
            LockType = keytype;
            LockTime = DateTime.Now;
        }

        public Int64 LockKeyID { get; private set; }
        public LockType LockType { get; private set; }
        public DateTime LockTime { get; private set; }
    }
}
