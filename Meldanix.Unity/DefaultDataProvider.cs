namespace Meldanix.Unity
{
    /// <summary>
    /// Provides methods to drag document contents in the rendition's default format.
    /// Used to get documents from Unity.
    /// </summary>
    public sealed class DefaultDataProvider : DataProvider
    {
        internal DefaultDataProvider(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Gets a Document (all pages) with the given DataProviderType.
        /// </summary>
        /// <param name="rendition">The rendition to get.</param>
        /// <returns>
        /// PageData The contents (all pages) of the Rendition.
        /// </returns>
        public PageData GetDocument(Rendition rendition)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            // The default format is chosen by the service layer; this method only checks for null.
            return Application.CoreContext.DataProviderServiceAccess.DefaultGetDocument(rendition);
        }

        /// <summary>
        /// Gets the specified Page for the rendition with the given DataProviderType.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="page">The page.</param>
        /// <returns>
        /// PageData The contents of the requested page within the Rendition.
        /// </returns>
        public PageData GetPage(Rendition rendition, long page)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            // page is passed through unchecked, so out-of-range pages are for the service to
            // handle.
            return Application.CoreContext.DataProviderServiceAccess.DefaultGetPage(rendition, page);
        }

        /// <summary>
        /// Gets the specified Pages for the rendition with the given DataProviderType.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="pageRanges">A list of page keys denoting the pages to be retrieved.</param>
        /// <returns>PageDataList</returns>
        public PageDataList GetPages(Rendition rendition, PageRangeSet pageRanges)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            if (pageRanges == null)
            {
                throw ArgumentExceptions.ObjectNull("pageRanges");
            }

            // Both the rendition and the range set must be non-null; validating the ranges
            // themselves is left to the service.
            return Application.CoreContext.DataProviderServiceAccess.DefaultGetPages(rendition, pageRanges);
        }
    }
}
