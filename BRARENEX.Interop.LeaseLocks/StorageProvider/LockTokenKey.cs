/*
 * Combines a numeric lock key with its lock type into a dictionary key with value equality, so the
 * same number under two lock types names two separate locks.
 */
namespace BRARENEX.Interop.LeaseLocks.StorageProvider
{
    using System;
    using global::LeaseLock;

    internal class LockTokenKey : IEquatable<LockTokenKey>
    {
        public long KeyValue { get; }

        public LockType LockTypeValue { get; }

        public LockTokenKey(long keyValue, LockType lockTypeValue)
        {
            KeyValue = keyValue;
            LockTypeValue = lockTypeValue;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as LockTokenKey);
        }

        public bool Equals(LockTokenKey obj)
        {
            return obj != null &&
                KeyValue == obj.KeyValue &&
                LockTypeValue == obj.LockTypeValue;
        }

        public override int GetHashCode()
        {
            // XOR of the two hashes gives equal keys equal hash codes; unequal keys may still
            // share a hash code.
            return KeyValue.GetHashCode() ^ LockTypeValue.GetHashCode();
        }
    }
}
