/*
 * Compares document byte sizes by plain equality of their long values.
 */
using System.Collections.Generic;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Compares document sizes in bytes.
    /// </summary>
    public class SizeComparer : IEqualityComparer<long>
    {
        public bool Equals(long x, long y)
        {
            return x == y;
        }

        public int GetHashCode(long obj)
        {
            // Equal sizes always give equal hashes, which hash sets and dictionaries need.
            return obj.GetHashCode();
        }
    }
}
