/*
 * Adds the GetFirstPageThumbnail request to the image viewer handler: it asks a
 * ThumbnailViewerModule for the first page image, passing maxWidth and maxHeight, logs the view,
 * then returns the image.
 */
using Meldanix.Canvas.Foundation.Services.ThumbnailViewer;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Services;

namespace Meldanix.Canvas.Foundation.Services
{
    public partial class ImageViewerServiceHandler : ServiceClassBase
    {
        #region Service Methods

        [ServiceMethod("GetFirstPageThumbnail")]
        [ServiceParameter("documentID", true)]
        [ServiceParameter("revisionID", false)]
        [ServiceParameter("maxWidth", true)]
        [ServiceParameter("maxHeight", true)]
        [ServiceParameter("imagePageData", true)]
        private void GetFirstPageThumbnail()
        {
            var documentId = GetRequestProperty("documentID", -1L);
            // revisionID may be omitted; it and the other numeric inputs fall back to -1 when
            // absent.
            var revisionId = GetRequestProperty("revisionID", -1L);
            var maxWidth = GetRequestProperty("maxWidth", -1L);
            var maxHeight = GetRequestProperty("maxHeight", -1L);
            var imagePageDataModel = new ThumbnailViewerModule(Session).GetFirstPageImage(documentId, revisionId, maxWidth, maxHeight);
            var imagePayLoad = imagePageDataModel.BackingElement;
            // A second module instance records the view; because this runs after the image is
            // fetched, a fetch that throws is never logged.
            var service = new ThumbnailViewerModule(Session);
            service.LogThumbnailViewerDocumentViewed(documentId);
            SoaResponse.AddParameter("imagePageData", imagePayLoad);
        }
        #endregion
    }
}
