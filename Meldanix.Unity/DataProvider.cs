namespace Meldanix.Unity
{
    /// <summary>
    /// Provides methods to drag document contents in different rendition formats.
    /// Used to get documents from Unity.
    /// </summary>
    public abstract class DataProvider : UnityObject
    {
        internal DataProvider(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Creates a new PageRangeSet for the specified range.
        /// </summary>
        /// <param name="range">User-supplied range of selected pages.
        /// Uses the format: [from]-[to],[from]-[to].
        /// For example, 1-3,10-12,15-20.</param>
        /// <returns>PageRangeSet</returns>
        public PageRangeSet CreatePageRangeSet(string range)
        {
            // The range text is parsed in the form "from-to,from-to", for example "1-3,10-12".
            return PageRangeSet.FromString(range);
        }

        /// <summary>
        /// Creates a new PageRangeSet.
        /// </summary>
        /// <returns>PageRangeSet</returns>
        public PageRangeSet CreatePageRangeSet()
        {
            // Returns an empty set for callers to fill in.
            return new PageRangeSet();
        }
    }
}
