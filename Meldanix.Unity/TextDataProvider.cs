namespace Meldanix.Unity
{
    /// <summary>
    /// Provides methods to Get Document, Page and Pages data in Text rendition format.
    /// Used to get documents from Unity.
    /// </summary>
    public sealed class TextDataProvider : DataProvider
    {
        internal TextDataProvider(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Create a new TextGetDocumentProperties instance.
        /// </summary>
        /// <returns>TextGetDocumentProperties</returns>
        public TextGetDocumentProperties CreateTextGetDocumentProperties()
        {
            // Its constructor is internal, so this factory is the only public way to get an
            // instance.
            return new TextGetDocumentProperties();
        }

        /// <summary>
        /// Gets a Document (all pages) with the Text Rendition format.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <returns>PageData</returns>
        public PageData GetDocument(Rendition rendition)
        {
            return GetDocument(rendition, null);
        }

        /// <summary>
        /// Gets a Document (all pages) with the Text Rendition format.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="optionalProperties">Optional parameters to pass in with the request.</param>
        /// <returns>PageData</returns>
        public PageData GetDocument(Rendition rendition, TextGetDocumentProperties optionalProperties)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            return Application.CoreContext.DataProviderServiceAccess.TextGetDocument(rendition, optionalProperties);
        }

        /// <summary>
        /// Gets a single page.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="page">The page.</param>
        /// <returns>PageData</returns>
        public PageData GetPage(Rendition rendition, long page)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            return Application.CoreContext.DataProviderServiceAccess.TextGetPage(rendition, page);
        }

        /// <summary>
        /// Gets specified pages.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="pageRanges">The page ranges.</param>
        /// <returns>PageDataList</returns>
        public PageDataList GetPages(Rendition rendition, PageRangeSet pageRanges)
        {
            return GetPages(rendition, pageRanges, null);
        }

        /// <summary>
        /// Gets the specified page data.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="pageRanges">The page ranges.</param>
        /// <param name="optionalProperties">The optional properties.</param>
        /// <returns>PageDataList</returns>
        public PageDataList GetPages(Rendition rendition, PageRangeSet pageRanges,
                                     TextGetDocumentProperties optionalProperties)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            if (pageRanges == null)
            {
                throw ArgumentExceptions.ObjectNull("pageRanges");
            }

            return
                Application.CoreContext.DataProviderServiceAccess.TextGetPages(rendition, pageRanges, optionalProperties);
        }

        /// <summary>
        /// Searches the rendition for a text string.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="searchString">The Search string.</param>
        /// <param name="options">The text search options.</param>
        /// <returns>TextSearchResults</returns>
        public TextSearchResults TextSearch(Rendition rendition, string searchString, TextSearchOptions options)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            // searchString and options are passed on unchecked; only the rendition must be
            // non-null.
            return Application.CoreContext.DataProviderServiceAccess.TextSearch(rendition, searchString, options);
        }
    }
}
