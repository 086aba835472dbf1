/*
 * Combines hash codes with an FNV-style multiply-and-XOR fold. It does this either in one static
 * Combine call for up to four values or incrementally through Add followed by ToHashCode. Both
 * paths start from the same base and fold in the same way, so Combine(a, b) equals the result of
 * Add(a), Add(b), ToHashCode().
 */
using System.Collections.Generic;

namespace Meldanix.Data.Utils
{
    internal class HashCodeHelper
    {
        /* FNV-1a constants */
        private const uint HASHING_BASE = 2166136261;
        /// <summary>
        /// Multiplication by this prime wraps inside unchecked blocks; each step is hash = hash *
        /// 16777619 ^ part.
        /// </summary>
        private const int HASHING_MULTIPLIER = 16777619;

        /// <summary>
        /// Per-instance list of component hashes, folded only when ToHashCode is called.
        /// </summary>
        private List<int> _hashes;

        public HashCodeHelper()
        {
            _hashes = new List<int>();
        }

        public static int Combine<T1>(T1 v1)
        {
            unchecked
            {
                // Multiplication binds tighter than XOR, so this is (base * multiplier) ^
                // hash(v1); a null value contributes 0.
                return (int)HASHING_BASE * HASHING_MULTIPLIER

                    ^ (v1 != null ? v1.GetHashCode() : 0);
            }
        }

        public static int Combine<T1, T2>(T1 v1, T2 v2)
        {
            unchecked
            {
                return ((int)HASHING_BASE * HASHING_MULTIPLIER

                    ^ (v1 != null ? v1.GetHashCode() : 0)) * HASHING_MULTIPLIER ^

                    (v2 != null ? v2.GetHashCode() : 0);
            }
        }

        public static int Combine<T1, T2, T3>(T1 v1, T2 v2, T3 v3)
        {
            unchecked
            {
                return (((int)HASHING_BASE * HASHING_MULTIPLIER

                    ^ (v1 != null ? v1.GetHashCode() : 0)) * HASHING_MULTIPLIER ^

                    (v2 != null ? v2.GetHashCode() : 0)) * HASHING_MULTIPLIER ^

                    (v3 != null ? v3.GetHashCode() : 0);
            }
        }

        public static int Combine<T1, T2, T3, T4>(T1 v1, T2 v2, T3 v3, T4 v4)
        {
            unchecked
            {
                return ((((int)HASHING_BASE * HASHING_MULTIPLIER

                    ^ (v1 != null ? v1.GetHashCode() : 0)) * HASHING_MULTIPLIER ^

                    (v2 != null ? v2.GetHashCode() : 0)) * HASHING_MULTIPLIER ^
                    
                    (v3 != null ? v3.GetHashCode() : 0)) * HASHING_MULTIPLIER ^

                    (v4 != null ? v4.GetHashCode() : 0);
            }
        }

        public void Add<T>(T v)
        {
            this.Add(v, null);
        }

        public void Add<T>(T v, IEqualityComparer<T> comparer)
        {
            // A supplied comparer takes precedence; without one a null value contributes 0.
            _hashes.Add(comparer != null ? comparer.GetHashCode(v) : v != null ? v.GetHashCode() : 0);
        }

        public int ToHashCode()
        {
            if (_hashes.Count == 0)
            {
                // An empty helper returns 0 rather than the base value.
                return 0;
            }

            // The base exceeds int.MaxValue, so its conversion to int must be unchecked and yields
            // a negative number with the same bits.
            int hash = unchecked((int)HASHING_BASE);

            unchecked
            {
                foreach(int part in _hashes)
                {
                    hash = (hash * HASHING_MULTIPLIER) ^ part;
                }
            }
            return hash;
        }
    }
}
