namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// Represents a collection of FilterQueryResultItem objects.
    /// </summary>
    public sealed class FilterQueryResultItemList : IndexedList<FilterQueryResultItem>
    {
        /// <summary>
        /// The constructor is internal so that only the library fills these lists.
        /// </summary>
        internal FilterQueryResultItemList() : base() { }
    }
}
