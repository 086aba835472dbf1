/*
 * Serves the image viewer requests under Core\ImageViewer; the ServiceClass attribute here covers
 * every part of the partial class, including the thumbnail method. Reading page data and saving
 * page transformations both locate a rendition first, then pass it to an ImageViewerModule created
 * by ResolveModule.
 */
using Meldanix.Canvas.Foundation.Services.Modules;
using Meldanix.Canvas.Foundation.Services.Providers;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Services;
using Meldanix.Canvas.Foundation.Services.ThumbnailViewer;

namespace Meldanix.Canvas.Foundation.Services
{
    [ServiceClass(typeof(CanvasFoundationProvider), @"Core\ImageViewer")]
    public partial class ImageViewerServiceHandler : ServiceClassBase
    {
        #region Service Methods

        [ServiceMethod("GetImagePageData")]
        [ServiceParameter("properties", true)]
        [ServiceParameter("imagePageData", true)]
        private void GetImagePageData()
        {
            var imagePageDataModel = new GetImagePageDataModel(GetRequestElement("properties"));
            // The rendition comes from RenditionCache, using the three IDs carried inside the
            // properties element.
            var rendition = RenditionCache.GetRendition(Session, imagePageDataModel.DocumentID, imagePageDataModel.RevisionID, imagePageDataModel.RenditionID);
            var viewerModule = ResolveModule();
            SoaResponse.AddParameter("imagePageData", viewerModule.GetImagePageDataModel(rendition, imagePageDataModel).BackingElement);
        }
        [ServiceMethod("SavePageTransformations")]
        [ServiceParameter("documentID", true)]
        [ServiceParameter("revisionID", false)]
        [ServiceParameter("renditionID", false)]
        [ServiceParameter("pageTransformations", true)]
        private void SavePageTransformations()
        {
            var documentId = GetRequestProperty("documentID", -1L);
            var revisionId = GetRequestProperty("revisionID", -1L);
            var renditionId = GetRequestProperty("renditionID", -1L);
            var pageTransformations = new ModelListBase<PageTransformationModel>(GetRequestElementList("pageTransformations"));
            // Unlike GetImagePageData, this looks the rendition up through DocumentHelper, with
            // the IDs read one by one and each falling back to -1 when absent.
            var rendition = Meldanix.Core.Canvas.DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false, false);
            // Nothing is added to the response; the transformations are only saved.
            ResolveModule().SavePageTransformations(rendition, pageTransformations);
        }

        #endregion

        #region Helper methods

        private ImageViewerModule ResolveModule()
        {
            // A new module with fresh providers is built for each request; this helper is private,
            // so it cannot be overridden.
            return new ImageViewerModule(new ImagePageDataProviderFactory(), new DocumentPageEditorProvider());
        }

        #endregion

    }
}
