namespace Meldanix.Unity.WorkView
{
    /// <summary>
    /// A list of <see cref="FullTextQueryResultItem"/>s that can be searched by ID or name.
    /// </summary>
    public class FullTextQueryResultItemList : SearchableIndexedList<FullTextQueryResultItem>
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        internal FullTextQueryResultItemList()
        {
        }
    }
}
