using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Common.Core.Healthcare
{
    /// <summary>
    /// Compares by a list of comparisons in order: the first one that finds the items different
    /// decides.
    /// </summary>
    public class MultiComparison<T> : IComparer<T>
    {
        private readonly List<Comparison<T>> _comparisons;

        public MultiComparison(IEnumerable<Comparison<T>> comparisons)
        {
            _comparisons = comparisons.ToList();
        }

        /// <summary>One comparison a sort column, made by the given factory, in the list's order.</summary>
        public static MultiComparison<TItem> GetComparisonForSortColumns<TItem>(SortColumnList sortColumns, Func<SortColumn, Comparison<TItem>> comparisonForColumn)
        {
            return new MultiComparison<TItem>(sortColumns.Select(comparisonForColumn));
        }

        public int Compare(T x, T y)
        {
            foreach (Comparison<T> comparison in _comparisons)
            {
                int result = comparison(x, y);
                if (result != 0)
                    return result;
            }
            return 0;
        }
    }
}
