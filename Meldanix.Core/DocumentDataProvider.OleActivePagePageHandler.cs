/*
 * Serves pages of an OLE-embedded document. Image and PDF content types go through a private page
 * routine, and every other resolved type falls back to a DefaultPageHandler that returns the whole
 * document in its native format as page 0. GetPage never returns null: failures in the image path
 * are logged and produce an empty result.
 */
using Meldanix.Logging;
using Meldanix.Types;
using System;

namespace Meldanix.Core
{
    public sealed partial class DocumentDataProvider
    {
        private partial class OleActivePagePageHandler : ImagePageHandlerBase
        {
            /// <summary>
            /// Wraps the rendition's first page; it stays null when the rendition has no pages or a
            /// null page list.
            /// </summary>
            private IDocumentPageContext _docPageContext;
            public OleActivePagePageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, new ContentType[] { ContentType.TiffImage,
                                                                             ContentType.FaxImage,
                                                                             ContentType.BmpImage,
                                                                             ContentType.JpegImage,
                                                                             ContentType.PngImage,
                                                                             ContentType.PDF })
            {
                if (_renditionContext.Rendition.Pages != null && _renditionContext.Rendition.Pages.Count > 0)
                {
                    _docPageContext = new DocumentPageContext(_renditionContext.Rendition.Pages[0]);
                }
            }

            /// <summary>
            /// Always false, so callers cannot ask for pages one at a time.
            /// </summary>
            public override bool SupportsIndividualPageAccess
            {
                get
                {
                    return false;
                }
            }

            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                PageHandlerResults pageHandlerResult = null;
                // Resolves the requested type against the overlay settings, rendition and session,
                // so a request such as AutoDetect can land in either branch below.
                ContentType pageContentType = GetPageProperties.DetermineContentType(
                    properties.GeneralProperties.ContentType,
                    properties.OverlayProperties.OverlaySettings,
                    _renditionContext.Rendition,
                    _sessionContext.Session);

                switch (pageContentType)
                {
                    case ContentType.TiffImage:
                    case ContentType.FaxImage:
                    case ContentType.BmpImage:
                    case ContentType.JpegImage:
                    case ContentType.PngImage:
                    case ContentType.PDF:
                        // When this check is false, nothing is rendered: the licensing error is
                        // only logged, and the method falls through to return an empty result.
                        if (canRenderWithAspose)
                        {
                            try
                            {
                                // Any exception is logged at Error level and swallowed, which
                                // leaves pageHandlerResult null for the empty-result fallback
                                // below.
                                pageHandlerResult = privateGetPage(properties);
                            }
                            catch (Exception e)
                            {
                                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                            }
                        }
                        else
                        {
                            ErrorViewerWriter.Write(new InvalidLicensingException("No license present to convert OLE document to image"), null, Microsoft.Extensions.Logging.LogLevel.Error);
                        }

                        break;

                    default:
                        using (var handler = new DefaultPageHandler(_sessionContext, _renditionContext))
                        {
                            // The native format holds exactly one page. A null page number or page
                            // 0 is accepted, but page 1, for example, throws
                            // IndexOutOfRangeException naming the document ID; the using block
                            // still disposes the handler.
                            if (properties.GeneralProperties.PageNumber != null &&
                                properties.GeneralProperties.PageNumber > 0)
                            {
                                throw new IndexOutOfRangeException(
                                    String.Format("Document ID {0} can only be returned in it's native format. Page #{1} is out of range",
                                    _renditionContext.Rendition.DocumentID,
                                    properties.GeneralProperties.PageNumber.Value));
                            }
                            // Turns a null page number into 0 before delegating, so the default
                            // handler always receives a concrete page index.
                            properties.GeneralProperties.PageNumber = 0;
                            pageHandlerResult = handler.GetPage(properties);
                        }

                        break;
                }

                // Callers get a non-null result even after a swallowed rendering exception or a
                // missing licence.
                if (pageHandlerResult == null)
                    pageHandlerResult = new PageHandlerResults();

                return pageHandlerResult;
            }
        }
    }
}
