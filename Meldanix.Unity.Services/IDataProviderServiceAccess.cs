/*
 * Declares how rendition content is fetched. Each format family (default, image, native, PDF and
 * text) has a whole-document call, a single-page call and a page-range call, returning PageData or
 * PageDataList. Cross-referencing, icon retrieval and text search sit alongside these, keyed by
 * document ID or by rendition.
 */
namespace Meldanix.Unity.Services
{
    internal interface IDataProviderServiceAccess
    {
        DocumentList CrossReference(long documentId, long page, long maxHits, long xOffset, long yOffset);
        PageData DefaultGetDocument(Rendition rendition);
        PageData DefaultGetPage(Rendition rendition, long page);
        /// <summary>
        /// Multi-page calls select pages through a PageRangeSet rather than a start and a count,
        /// and return a PageDataList instead of a single PageData.
        /// </summary>
        PageDataList DefaultGetPages(Rendition rendition, PageRangeSet pageRanges);
        PageData GetIcon(long documentId);

        PageData ImageGetDocument(
            Rendition rendition,
            ImageGetDocumentProperties properties,
            ImageContentType contentType);

        /// <summary>
        /// Unlike ImageGetDocument, the page call takes no ImageGetDocumentProperties, and its
        /// content type comes before the page number.
        /// </summary>
        PageData ImageGetPage(Rendition rendition, ImageContentType imageContentType, long page);

        PageDataList ImageGetPages(
            Rendition rendition,
            PageRangeSet pageRanges,
            ImageGetDocumentProperties properties,
            ImageContentType contentType);

        PageData NativeGetDocument(Rendition rendition);    
        PageData NativeGetPage(Rendition rendition, long page);
        PageDataList NativeGetPages(Rendition rendition, PageRangeSet pageRanges);
        PageData PdfGetDocument(Rendition rendition, PDFGetDocumentProperties properties);
        PageData PdfGetPage(Rendition rendition, long page);
        PageDataList PdfGetPages(Rendition rendition, PageRangeSet pageRanges, PDFGetDocumentProperties properties);
        PageData TextGetDocument(Rendition rendition, TextGetDocumentProperties properties);
        PageData TextGetPage(Rendition rendition, long page);
        PageDataList TextGetPages(Rendition rendition, PageRangeSet pageRanges, TextGetDocumentProperties properties);

        TextSearchResults TextSearch(Rendition rendition, string searchString, TextSearchOptions options);
    }
}
