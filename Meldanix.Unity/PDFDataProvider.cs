namespace Meldanix.Unity
{
    /// <summary>
    /// Provides methods to Get Document, Page and Pages data in PDF rendition format.
    /// Used to get documents from Unity.
    /// </summary>
    public sealed class PDFDataProvider : DataProvider
    {
        internal PDFDataProvider(Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Create a new PDFGetDocumentProperties
        /// </summary>
        /// <returns>
        /// PDFGetDocumentProperties
        /// </returns>
        public PDFGetDocumentProperties CreatePDFGetDocumentProperties()
        {
            return new PDFGetDocumentProperties();
        }

        /// <summary>
        /// Gets a Document (all pages) with options.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <returns>PageData</returns>
        public PageData GetDocument(Rendition rendition)
        {
            // A null options object means the service applies its own defaults.
            return GetDocument(rendition, null);
        }

        /// <summary>
        /// Gets a Document (all pages) with options.
        /// </summary>
        /// <param name="rendition">The rendition.</param>
        /// <param name="optionalProperties">Optional parameters to pass in with the request.</param>
        /// <returns>PageData</returns>
        public PageData GetDocument(Rendition rendition, PDFGetDocumentProperties optionalProperties)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            return Application.CoreContext.DataProviderServiceAccess.PdfGetDocument(rendition, optionalProperties);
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

            // The single-page path takes no options, so overlay and note-rendering settings cannot
            // apply to it.
            return Application.CoreContext.DataProviderServiceAccess.PdfGetPage(rendition, page);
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
                                     PDFGetDocumentProperties optionalProperties)
        {
            if (rendition == null)
            {
                throw ArgumentExceptions.ObjectNull("rendition");
            }

            if (pageRanges == null)
            {
                throw ArgumentExceptions.ObjectNull("pageRanges");
            }

            return Application.CoreContext.DataProviderServiceAccess.PdfGetPages(rendition, pageRanges, optionalProperties);
        }
    }
}
