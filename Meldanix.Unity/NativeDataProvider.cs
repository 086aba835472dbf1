namespace Meldanix.Unity
{
    /// <summary>
    /// Provides methods to drag document contents in the native rendition format.
    /// Used to get documents from Unity.
    /// </summary>
    public sealed class NativeDataProvider : DataProvider
    {
        internal NativeDataProvider(Application app)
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

            // Only the rendition is checked; fetching the native content is left to the service.
            return Application.CoreContext.DataProviderServiceAccess.NativeGetDocument(rendition);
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

            return Application.CoreContext.DataProviderServiceAccess.NativeGetPage(rendition, page);
        }

        /// <summary>
        /// Gets the specified Pages for the rendition with the given DataProviderType.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="pageRanges">The list of page keys denoting the pages to be retrieved</param>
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

            return Application.CoreContext.DataProviderServiceAccess.NativeGetPages(rendition, pageRanges);
        }

        /// <summary>
        /// No null or range check is done on documentId, and the call is internal only.
        /// </summary>
        internal PageData GetIcon(long documentId)
        {
            return Application.CoreContext.DataProviderServiceAccess.GetIcon(documentId);
        }
    }
}
