using System;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A type ID and the 1-based instance of that type, the key of <see cref="KeywordRecordMapping"/>
    /// (record type, record instance) and <see cref="KeywordMapping"/> (keyword type, occurrence).
    /// Pairs sort by type, then instance.
    /// </summary>
    public struct KeyPair : IEquatable<KeyPair>, IComparable<KeyPair>
    {
        public KeyPair(long typeID, long instance)
        {
            TypeID = typeID;
            Instance = instance;
        }

        public long TypeID { get; }

        public long Instance { get; }

        public bool Equals(KeyPair other)
        {
            return TypeID == other.TypeID && Instance == other.Instance;
        }

        public override bool Equals(object obj)
        {
            return obj is KeyPair other && Equals(other);
        }

        public override int GetHashCode()
        {
            return TypeID.GetHashCode() * 31 + Instance.GetHashCode();
        }

        public int CompareTo(KeyPair other)
        {
            int result = TypeID.CompareTo(other.TypeID);
            return result != 0 ? result : Instance.CompareTo(other.Instance);
        }
    }
}
