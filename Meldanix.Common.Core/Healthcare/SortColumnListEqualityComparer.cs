/*
 * Equality and hashing of sort column lists, so that lists can be compared for a change or used as
 * keys. Two lists are equal when they have the same columns in the same order. Each pair of
 * columns must match on field, keyword type and direction.
 */
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>Two sort column lists are equal when they sort by the same columns, in the same order and directions.</summary>
    public sealed class SortColumnListEqualityComparer : IEqualityComparer<SortColumnList>
    {
        /// <summary>
        /// The only instance, because the constructor is private.
        /// </summary>
        public static readonly SortColumnListEqualityComparer Instance = new SortColumnListEqualityComparer();

        private SortColumnListEqualityComparer()
        {
        }

        public bool Equals(SortColumnList x, SortColumnList y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null || x.Count != y.Count)
                return false;
            // The counts match at this point, so Zip pairs every column, and a list with the same
            // columns in another order is unequal.
            return x.Zip(y, SameColumn).All(same => same);
        }

        public int GetHashCode(SortColumnList obj)
        {
            if (obj == null)
                return 0;
            int hash = 17;
            // The fold depends on order. For one ascending column with Field 0 and KeywordTypeID
            // 0, the hash is 17 * 31 + (0 ^ 0 ^ 1) = 528.
            foreach (SortColumn column in obj)
                hash = hash * 31 + ((int)column.Field ^ column.KeywordTypeID.GetHashCode() ^ (column.IsAscending ? 1 : 0));
            return hash;
        }

        private static bool SameColumn(SortColumn a, SortColumn b)
        {
            return a.Field == b.Field && a.KeywordTypeID == b.KeywordTypeID && a.IsAscending == b.IsAscending;
        }
    }
}
