/*
 * Sort orders for displayed items, with uppercase aliases.
 */
namespace Meldanix
{
    public enum DisplayItemOrder : long
    {
        NoSort = 0,
        None = NoSort,
        Ascending = 1,
        Descending = 2,
        /// <summary>
        /// Asc is 3, not Ascending's 1, so the two never compare equal.
        /// </summary>
        Asc = 3,
        NoSorting = 4,
        SortDescending = 5,
        Unsorted = 6,
        ASCENDING = Ascending,
        DESCENDING = Descending,
    }
}
