/*
 * Produces the archive URL a viewer needs for a DICOM rendition, chosen by the viewer display
 * type. Both paths cast the rendition to the core Rendition type and use its first page and its
 * document's session.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.Canvas;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Core;
using Meldanix.Core.DICOM;
using Meldanix.Core.PlatterManagement;
using System;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class DICOMProvider : IDICOMProvider
    {
        public string GetUri(InitializationStrategyDataProvider dataProvider)
        {
            Guard.VerifyArgumentNotNull(dataProvider, nameof(dataProvider));

            var viewerDisplayType = dataProvider.DisplayType;
                
            // Only DicomVna and CloudDicom are handled; any other display type throws
            // NotSupportedException.
            switch (viewerDisplayType)
            {
                case UnityViewerDisplayType.DicomVna:
                    return this.GetVNADICOMUri(dataProvider);
                case UnityViewerDisplayType.CloudDicom:
                    return this.GetDICOMUri(dataProvider);
                default:
                    throw new NotSupportedException("ViewerDisplayType not supported.");
            }
        }

        private string GetDICOMUri(InitializationStrategyDataProvider dataProvider)
        {
            var rendition = (Rendition)dataProvider.Rendition;
            var session = rendition.Document.Session;
            var retrieval = Factory.GetRetrieval(session);
            var imagePage = rendition.Pages[0];

            // The page's stored content is opened as a stream and handed to the archive helper to
            // derive the URL. The stream is closed when the block exits.
            using (var imageStream = retrieval.GetDocStream(imagePage))
            {
                return VendorNeutralArchive.GetVendorNeutralArchiveUrl(session, imageStream);
            }
        }

        /// <summary>
        /// This path passes the first page itself to the study helper rather than its content
        /// stream.
        /// </summary>
        private string GetVNADICOMUri(InitializationStrategyDataProvider dataProvider)
        {
            var rendition = (Rendition)dataProvider.Rendition;
            var session = rendition.Document.Session;
            var dicomPage = rendition.Pages[0];

            return VNAStudy.GetVendorNeutralArchiveUrl(session, dicomPage);
        }
    }
}
