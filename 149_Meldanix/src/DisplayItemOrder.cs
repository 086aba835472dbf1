namespace Meldanix
{
    public enum DisplayItemOrder : long
    {
        /// <summary>
        /// NoSort is zero, so an unset order means unsorted.
        /// </summary>
        NoSort = 0,
        Ascending = 1,
        Descending = 2,
        ASCENDING = Ascending,
        Asc = 3,
        DESCENDING = Descending,
        NoSorting = 4,
        SortDescending = 5,
        Unsorted = 6,
    }
}
