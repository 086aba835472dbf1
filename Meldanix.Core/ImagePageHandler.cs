/*
 * Renders and describes the pages of image documents. GetPage resolves the page context and
 * physical page and opens the page stream. It then either returns the stored bytes as a raw image,
 * or decodes the page, applies the requested manipulations and encodes new output. Before either
 * path, updateDocumentPageInformationIfNecessary backfills missing page type, resolution and size,
 * saving only the columns that changed. The same page metadata drives GetDocumentProperties, which
 * reports size, page count and native-format availability, and CrossReference and GetTransform,
 * which turn viewer coordinates into page terms using resolution, rotation and any overlay.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Utility;
using Meldanix.Data;
using Meldanix.Drawing;
using Meldanix.Rendering;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core;
using DocumentPage = Meldanix.Core.DocumentPage;
using static Meldanix.Rendering.RenderEngine;
using Doc = Meldanix.Core.Document;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides functionality to convert particular file types to images so that they can be viewed and displayed in some way.
    /// </summary>
    public sealed partial class DocumentDataProvider
    {
        /// <summary>
        /// Image handler for the TIFF, fax, BMP, JPEG and PNG content types; it adds metadata
        /// backfilling for core document pages to the shared image handling in
        /// ImagePageHandlerBase.
        /// </summary>
        private class ImagePageHandler : ImagePageHandlerBase
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ImagePageHandler"/> class.
            /// </summary>
            public ImagePageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, ContentType.TiffImage, ContentType.FaxImage, ContentType.BmpImage,
                       ContentType.JpegImage, ContentType.PngImage)
            {
            }

            /// <inheritdoc/>
            public bool CanReturnAsRawImage(Session session, Rendition rendition, Meldanix.Core.DocumentPage docPage, System.IO.Stream stream, IGetPageProperties properties,
                long physicalPage, out long pageCount)
            {
                // Wraps the page in a context and delegates to the base rule; the session and
                // rendition arguments are not used.
                return canReturnAsRawImage(new DocumentPageContext(docPage), stream, properties, physicalPage, out pageCount);
            }

            /// <inheritdoc/>
            protected override void updateDocumentPageInformationIfNecessary(
                ISessionContext session, IRenditionContext rendition, IDocumentPageContext docPage, System.IO.Stream optionalDocumentStream, bool isStreamCRTAccessible, long pageCount, long physicalPage)
            {
                // Only core document pages are updated; other page contexts are left as they are.
                if (docPage.IsCoreDocumentPage)
                {
                    long hdpi = 0,
                         vdpi = 0;
                    int width = 0,
                        height = 0;
                    ImageFileType imgType = ImageFileType.Invalid;
                    // Page data is read only when a stored resolution is negative or a stored size
                    // is not positive, and only once the rendition's pages are loaded. Otherwise
                    // the read values stay 0 and none of the updates below apply.
                    if (docPage.HorizontalDPI < 0 || docPage.VerticalDPI < 0
                        || docPage.Width <= 0 || docPage.Height <= 0)
                    {
                        if (_renditionContext.Rendition.PagesLoaded)
                        {
                            // Without a stream the page is read from its file; with one, it is
                            // read at the page's offset within that stream.
                            if (optionalDocumentStream == null)
                            {
                                getPageInfoFromFile(docPage, physicalPage, out hdpi, out vdpi,
                                    out width, out height, out imgType);
                            }
                            else
                            {
                                getPageInfoFromStream(optionalDocumentStream, physicalPage, docPage.GetOffsetForDocumentPage(isStreamCRTAccessible),
                                    out hdpi, out vdpi, out width, out height, out imgType);
                            }
                        }
                    }

                    List<string> updatedPageFields = new List<string>();
                    // The page type is set only for an image rendition of a core document whose
                    // type is still invalid and whose page count is known. A single page at
                    // physical page 0 becomes Single; more pages, or a later physical page such as
                    // 2 with a count of 1, becomes Multi.
                    if (pageCount > 0 && rendition.DisplayType == DisplayType.Image &&
                        docPage.Type == PageType.Invalid && docPage.IsCoreDocument)
                    {
                        docPage.Type = (pageCount > 1 || physicalPage != 0) ? PageType.Multi : PageType.Single;
                        updatedPageFields.Add((string)(DatabaseColumn)itemdatapage.Columns.IMAGETYPE);
                    }

                    // Each value is written only when the read value is positive and differs from
                    // the stored one, and its column name is recorded for the save.
                    if (hdpi > 0 && docPage.HorizontalDPI != hdpi)
                    {
                        docPage.HorizontalDPI = hdpi;
                        updatedPageFields.Add((string)(DatabaseColumn)itemdatapage.Columns.XDPI);
                    }
                    if (vdpi > 0 && docPage.VerticalDPI != vdpi)
                    {
                        docPage.VerticalDPI = vdpi;
                        updatedPageFields.Add((string)(DatabaseColumn)itemdatapage.Columns.YDPI);
                    }
                    if (width > 0 && docPage.Width != width)
                    {
                        docPage.Width = width;
                        updatedPageFields.Add((string)(DatabaseColumn)itemdatapage.Columns.IMAGEWIDTH);
                    }
                    if (height > 0 && docPage.Height != height)
                    {
                        docPage.Height = height;
                        updatedPageFields.Add((string)(DatabaseColumn)itemdatapage.Columns.IMAGEHEIGHT);
                    }

                    // The page is saved once, naming only the changed columns; nothing is written
                    // when no field changed.
                    if (updatedPageFields.Count > 0)
                    {
                        docPage.SaveDocumentPage(session, updatedPageFields.ToArray());
                    }
                }
            }
        }

        private abstract partial class ImagePageHandlerBase : DocumentDataProvider.PageHandler
        {
            private bool _isDisposed;

            /// <summary>
            /// Initializes a new instance of the <see cref="ImagePageHandlerBase"/> class.
            /// </summary>
            protected ImagePageHandlerBase(ISessionContext sessionContext, IRenditionContext renditionContext, params ContentType[] contentTypes)
                : base(sessionContext, renditionContext, contentTypes)
            {
            }

            #region public methods

            /// <inheritdoc/>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                // A request must name a page object or a page number; with neither, the guard is
                // called with the throw option.
                if (properties.GeneralProperties.DocumentPage == null)
                {
                    if (!properties.GeneralProperties.PageNumber.HasValue)
                    {
                        CommonCoreGuard.ThrowOptionalArgumentException(
      $"No {nameof(properties.GeneralProperties.DocumentPage)} or {nameof(properties.GeneralProperties.PageNumber)} specified", FailureOptions.Throw);
                    }
                }

                IDocumentPageContext docPageContext;
                // Resolves the page context and the physical page inside the page's file; a
                // missing context means the page does not exist.
                long physicalPageNumber = _renditionContext.DetermineDocumentPageAndPhysicalPageNumber(properties, _sessionContext, out docPageContext);
                if (docPageContext == null)
                {
                    return new PageHandlerResults(); // results that have no IsAvailable set...  should mean "not there"
                }

                // A negative page offset is rejected before any stream is opened.
                if (docPageContext.Offset < 0)
                {
                    throw new InvalidOperationException("The document page offset cannot be negative");
                }

                bool isStreamCRTAccessible;
                long pageCount;
                // Must keep this stream valid throughout execution of this method
                Stream stream = docPageContext.GetStreamForDocumentPage(_sessionContext, out isStreamCRTAccessible);

                // The raw-image decision is made first because it also yields the page count the
                // metadata update needs to set the page type.
                bool canReturnRaw = canReturnAsRawImage(docPageContext, stream, properties, physicalPageNumber, out pageCount);

                updateDocumentPageInformationIfNecessary(_sessionContext, _renditionContext, docPageContext, stream, isStreamCRTAccessible, pageCount, physicalPageNumber);
                // On the raw path the stream passes into the result's PageData; on the processed
                // path it is disposed when processing ends.
                if (canReturnRaw)
                {
                    return getRawImage(docPageContext, stream, properties);
                }
                else
                {
                    return getProcessedImage(docPageContext, stream, properties, isStreamCRTAccessible, physicalPageNumber);
                }
            }

            private PageHandlerResults getRawImage(IDocumentPageContext docPageContext, Stream stream, IGetPageProperties props)
            {
                // The stored extension is used as is. Only when it is missing is the stream
                // inspected for MIME type and extension, so the MIME type otherwise stays empty.
                String extension = docPageContext.GetExtensionForDocumentPage();

                string mimeType = string.Empty;
                if (String.IsNullOrEmpty(extension))
                {
                    getImageType(stream, out mimeType, out extension);
                }

                PageData pageData = new PageData(stream, extension);
                pageData.ImageProperties.IsRawImage = true;

                pageData.ImageProperties.CompressionQuality = props.ImageProperties.CompressionQuality;
                // The color format is 40 for the ColorImageAsJpegTiff strategy and 9 otherwise,
                // and compression quality is copied from the request.
                pageData.ImageProperties.ColorFormat = (props.ImageProperties.RenderingStrategy
                                                        == ImageRenderingStrategy.ColorImageAsJpegTiff)
                                                           ? 40
                                                           : 9;
                return createResults(docPageContext, props, null, pageData, mimeType);
            }

            private PageHandlerResults getProcessedImage(IDocumentPageContext docPageContext, Stream stream, IGetPageProperties properties,
                bool isStreamCRTAccessible, long physicalPageNumber)
            {
                IImage image = null;

                // The stream is disposed when this method ends, after the image has been decoded
                // from it.
                using (stream)
                {
                    try
                    {
                        string mimeType = "image/tiff";
                        String extension = docPageContext.GetExtensionForDocumentPage();
                        var headerCache = docPageContext.GetHeaderCache(_sessionContext);
                        // Whether the TIFF header is parsed depends on the page and the stream;
                        // the page context's header cache is passed to the decoder.
                        var shouldParseHeader = shouldParseTiffInfoHeader(docPageContext, stream);

                        long offset = docPageContext.GetOffsetForDocumentPage(isStreamCRTAccessible);
                        // The page is decoded by physical page number, starting at the page's
                        // offset in the stream.
                        image = Meldanix.Rendering.RenderEngine.Image.FromStream(stream, offset, physicalPageNumber, shouldParseHeader, headerCache);
                        if (!properties.ImageProperties.IgnoreRendering)
                        {
                            // Manipulations may return a new image, so the variable is reassigned
                            // and the finally block works on the final image.
                            image = performImageManipulations(image, docPageContext, properties);
                        }

                        // The output encoder replaces the initial MIME type and extension through
                        // its out parameters.
                        PageData pageData = createOutput(properties, image, out mimeType, out extension);

                        return createResults(docPageContext, properties, image, pageData, mimeType);
                    }
                    finally
                    {
                        // Runs on success and on failure; the image is kept only when the request
                        // asks for it to be returned or assigned.
                        disposeImageIfRequired(image, properties);
                    }
                }
            }

            /// <inheritdoc/>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                // The native content type is the same fixed value for every image document.
                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Document))
                {
                    properties.GeneralInfo.NativeContentType = "image/vnd.onbase";
                }

                if (FlagUtility.IsFlagSet(properties.Flags, DocumentProperties.QueryFlags.Rendering))
                {
                    // Try / Catch -- if there is an exception make sure we have defaults
                    try
                    {
                        // Any exception in this block is swallowed, keeping whatever properties
                        // were set before the failing step, including a page count already stored.
                        String mimeType = String.Empty;
                        String extension = String.Empty;

                        // Without query parameters, the first page is described.
                        long page = queryParameters != null ? queryParameters.PageNumber : 0;
                        DocumentPage docPage;
                        long pageCount = 0;
                        // With minimal revision information, the page and count are fetched for
                        // the rendition through the session. Otherwise they come from the loaded
                        // page collection, where an out-of-range page throws and falls into the
                        // catch.
                        if (_renditionContext.Rendition.Document.LoadMinimalRevisionInformation)
                        {
                            docPage = DocumentPage.GetDocumentPageForRendition(_sessionContext.Session, _renditionContext.Rendition, page);
                            pageCount = DocumentPage.GetPageCountForRendition(_sessionContext.Session, _renditionContext.Rendition);
                        }
                        else
                        {
                            docPage = _renditionContext.Rendition.Pages[(int)page];
                            pageCount = _renditionContext.Rendition.Pages.Count;
                        }

                        if (docPage == null)
                        {
                            // Throwing here sends control to the catch below, so the caller gets
                            // default properties.
                            throw new InvalidOperationException($"Failed to obtain page #({page}) for document #({_renditionContext.Rendition.Document.ID}) from collection");
                        }

                        properties.RenderingInfo.PageCount = pageCount;

                        bool isStreamCRTAccessible;
                        // The stream is only sniffed for its image type and passed to the metadata
                        // update; it is disposed once the rendering properties are filled.
                        using (FileStream stream = getStreamForDocumentPage(docPage, out isStreamCRTAccessible))
                        {
                            ImageFileType imgFileType = ImageUtility.GetFileType(stream);

                            mimeType = ImageUtility.GetMimeType(imgFileType);
                            extension = ImageUtility.GetFileExtension(imgFileType);

                            if (properties.RenderingInfo.AllowNativeFormat)
                            {
                                // The native format stays allowed only for a page flagged Single
                                // in a one-page document, with no image masks applying to its
                                // document type.
                                if (!FlagUtility.IsFlagSet(docPage.Type, PageType.Single) || pageCount != 1)
                                {
                                    properties.RenderingInfo.AllowNativeFormat = false;
                                }

                                if (properties.RenderingInfo.AllowNativeFormat && docPage.Document.DocumentType.DoIApplyImageMasks(_sessionContext.Session))
                                {
                                    properties.RenderingInfo.AllowNativeFormat = false;
                                }
                            }

                            IDocumentPageContext pageContext = new DocumentPageContext(docPage);
                            // A page count of 0 keeps the metadata update from changing the page
                            // type here; only resolution and size can be backfilled.
                            updateDocumentPageInformationIfNecessary(_sessionContext, _renditionContext, pageContext, stream, isStreamCRTAccessible, 0, docPage.PhysicalPage);
                            fillImageRenderingProperties(properties, queryParameters, pageContext);
                        }

                        // MIME type and extension are stored only after every earlier step has
                        // succeeded.
                        properties.RenderingInfo.MimeType = mimeType;
                        properties.RenderingInfo.MappedExtension = extension;
                    }
                    catch
                    {
                        // Go with default imaging for properties
                    }
                }
            }

            protected void fillImageRenderingProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters, IDocumentPageContext docPageContext)
            {
                // Without query parameters, no overlay is considered.
                OverlayType overlayType = (queryParameters != null) ? queryParameters.OverlayOption : OverlayType.None;

                // Generic properties
                properties.RenderingInfo.ImageHeight = docPageContext.Height;
                // The page's own size is the default; an overlay or a sideways rotation replaces
                // it below.
                properties.RenderingInfo.ImageWidth = docPageContext.Width;

                if (overlayType != OverlayType.None)
                {
                    GetPageProperties overlayCacheProperties = new GetPageProperties();
                    overlayCacheProperties.OverlayProperties.OverlaySettings = OverlaySetting.OverlayOn;
                    overlayCacheProperties.OverlayProperties.OverlayType = overlayType;
                    OverlayProperties overlayProperties = OverlayCache.GetOverlayProperties(_renditionContext.Rendition, overlayCacheProperties);

                    // When the overlay is allowed, its header size for the requested page replaces
                    // the page size. queryParameters is non-null here because a null value forces
                    // OverlayType.None.
                    if (overlayProperties.AllowOverlay)
                    {
                        var overlayHeader = OverlayCache.GetOverlayHeader(_sessionContext.Session, overlayProperties.OverlayID, queryParameters.PageNumber);
                        properties.RenderingInfo.ImageHeight = overlayHeader.Height;
                        properties.RenderingInfo.ImageWidth = overlayHeader.Width;
                    }
                }
                else
                {
                    // Flip the page information as needed
                    if (docPageContext.Rotation == PageRotation.SIDEWAYS
                        || docPageContext.Rotation == PageRotation.SIDEWAYSINVERTED)
                    {
                        // Sideways rotations swap height and width; this swap is not applied when
                        // an overlay type is requested.
                        properties.RenderingInfo.ImageHeight = docPageContext.Width;
                        properties.RenderingInfo.ImageWidth = docPageContext.Height;
                    }
                }
            }

            /// <inheritdoc/>
            public override CrossReferenceResults CrossReference(CrossReferenceProperties properties)
            {
                // A target document type other than -1 skips coordinate handling and
                // cross-references by document type.
                if (properties.TargetDocumentTypeID != -1)
                {
                    return Meldanix.Core.CrossReference.ExecuteTargetedDocumentTypeCrossReference(_renditionContext.Rendition.Document, properties.TargetDocumentTypeID);
                }

                long xOffset = properties.XOffset;
                long yOffset = properties.YOffset;

                // 300 DPI is assumed unless the page supplies its own resolution.
                long hdpiDocument = 300;
                long vdpiDocument = 300;

                // Page resolution is used only when RespectImageDPI is on and the page number
                // indexes the loaded pages.
                bool pageNumberIsValid = properties.PageNumber > -1 && properties.PageNumber < _renditionContext.Rendition.Pages.Count;

                if (RespectImageDPI && pageNumberIsValid)
                {
                    DocumentPage docPage = _renditionContext.Rendition.Pages[(int)properties.PageNumber];
                    if (docPage == null)
                    {
                        throw new InvalidOperationException("Failed to obtain specified page from document");
                    }

                    // The metadata is refreshed first, so a page missing its resolution can gain
                    // one from the image file.
                    updateDocumentPageInformationIfNecessary(_sessionContext, _renditionContext, new DocumentPageContext(docPage), null, false, 0, docPage.PhysicalPage);
                    if (docPage.HorizontalDPI > 0 && docPage.VerticalDPI > 0)
                    {
                        hdpiDocument = docPage.HorizontalDPI;
                        vdpiDocument = docPage.VerticalDPI;
                    }
                }

                // xOffset is calculated in hdpiDocument
                // assume the xOffset was returned in hdpiWindow so need to:
                // Scale the Offsets to the source document
                xOffset = Convert.ToInt64((xOffset / (float)hdpiDocument) * 100.0f);
                // Each offset is divided by its resolution and multiplied by 100, giving
                // hundredths of an inch: x 600 at 300 DPI becomes 200. Convert.ToInt64 rounds to
                // the nearest whole value.
                yOffset = Convert.ToInt64((yOffset / (float)vdpiDocument) * 100.0f);

                return Meldanix.Core.CrossReference.ExecuteImageCrossReference(_renditionContext.Rendition.Document, xOffset, yOffset);
            }

            /// <summary>
            /// Maps special page IDs to indexes: -3 is the last page and -2 the first. Values below
            /// -3 throw, and all others, -1 included, pass through. For a five-page rendition, -3
            /// becomes 4.
            /// </summary>
            private int unescapeMagicPagenums(int pageID)
            {
                if (pageID < -3)
                    throw new InvalidOperationException("The document pageID is invalid");

                switch (pageID)
                {
                    case -3: // last page
                        {
                            // The count comes from the session when only minimal revision
                            // information is loaded, otherwise from the loaded pages; an empty
                            // rendition yields -1.
                            if (_renditionContext.Rendition.Document.LoadMinimalRevisionInformation)
                            {
                                return Convert.ToInt32(DocumentPage.GetPageCountForRendition(_sessionContext.Session, _renditionContext.Rendition) - 1);
                            }
                            else
                            {
                                return _renditionContext.Rendition.Pages.Count - 1;
                            }
                        }

                    case -2: // first page
                        return 0;

                    default:
                        return pageID;
                }
            }

            /// <inheritdoc/>
            public override void GetTransform(TransformProperties dimensionTransform)
            {
                GetPageProperties pageProperties = new GetPageProperties();
                // Special page IDs are turned into a page index before the page is resolved.
                pageProperties.GeneralProperties.PageNumber = unescapeMagicPagenums(Convert.ToInt32(dimensionTransform.PageID));

                IDocumentPageContext docPage;
                long physicalPageNumber = _renditionContext.DetermineDocumentPageAndPhysicalPageNumber(pageProperties, _sessionContext, out docPage);
                if (docPage == null)
                {
                    // No page context means the page does not exist, so no transform is set.
                    return;
                }

                // Metadata is backfilled so resolution and size are current before the scales are
                // computed.
                updateDocumentPageInformationIfNecessary(_sessionContext, _renditionContext, docPage, null, false, 0, physicalPageNumber);

                // Scales start at 1 and stay there whenever a branch below returns early.
                dimensionTransform.XScale = 1;
                dimensionTransform.YScale = 1;

                long vdpi = docPage.VerticalDPI;
                long hdpi = docPage.HorizontalDPI;
                bool swapXY = (docPage.Rotation == PageRotation.SIDEWAYS
                                    || docPage.Rotation == PageRotation.SIDEWAYSINVERTED);

                // Overlay scaling applies only when an overlay option is requested and the
                // document has an overlay item.
                if (dimensionTransform.OverlayOption != OverlayType.None
                    && _renditionContext.Rendition.Document.GetOverlayItem() != null)
                {
                    overlayScale(dimensionTransform, docPage, swapXY);
                }
                else
                {
                    // Equal resolutions need no correction and a resolution below 1 cannot be
                    // used; both cases return before the rotation is copied.
                    if (vdpi == hdpi || vdpi < 1 || hdpi < 1)
                    {
                        return;
                    }

                    nonOverlayScale(dimensionTransform, vdpi, hdpi, swapXY);
                }
                // Rotation is recorded only on the paths that reach this line.
                dimensionTransform.PageRotation = docPage.Rotation;
            }

            /// <summary>
            /// Sets the scales that map the page's pixel size onto its size in the viewer, for
            /// pages shown with an overlay.
            /// </summary>
            private static void overlayScale(TransformProperties xformInOut, IDocumentPageContext docPage, bool swapXY)
            {
                //dimensionTransform's page width and height should be set in the viewer; means page width and height or any sort of thumbnail sizing has been accounted for if
                //dimensionTransform sets new xy scaling values.  On the off hand chance that they're not set we'll treat the scaling values as 1 (already set).
                long minDimensionValue = new long[] { xformInOut.PageWidthInViewer, xformInOut.PageHeightInViewer, docPage.Width, docPage.Height }.FindMin(x => { return x; });
                // If any of the four sizes is not positive, the scales are left as the caller set
                // them.
                if (minDimensionValue <= 0)
                {
                    return;
                }

                long pageWidth = docPage.Width;
                long pageHeight = docPage.Height;
                // Interlocked.Exchange stores the width in pageHeight and returns the old height
                // into pageWidth, so the two values trade places.
                if (swapXY)
                {
                    //the existing page width needs to be swapped with the page height, as we are effectively rotating the page by 90 or 270 degrees
                    pageWidth = Interlocked.Exchange(ref pageHeight, pageWidth);
                }

                // Each scale is viewer size over page size, so a 1700 by 2200 page shown at 850 by
                // 1100 gets 0.5 on both axes.
                xformInOut.XScale = (double)xformInOut.PageWidthInViewer / (double)pageWidth;
                xformInOut.YScale = (double)xformInOut.PageHeightInViewer / (double)pageHeight;
            }

            /// <summary>
            /// Corrects unequal horizontal and vertical resolution by scaling one axis by the ratio
            /// of the larger to the smaller value. Its only caller passes unequal resolutions of at
            /// least 1, so the ratio exceeds 1 and there is no division by zero.
            /// </summary>
            private static void nonOverlayScale(TransformProperties xformInOut, long verticalDPI, long horizontalDPI, bool swappedXY, bool dpiAlwaysCorrected = false)
            {
                // Renormalization requested on the transform forces the X-axis correction below.
                dpiAlwaysCorrected |= xformInOut.WillAllBeRenormalized;

                xformInOut.YScale = 1;
                xformInOut.XScale = 1;
                // Get the value to scale
                double dpiDelta = (double)Math.Max(verticalDPI, horizontalDPI) / (double)Math.Min(verticalDPI, horizontalDPI);

                // When the vertical resolution is lower on an unturned page, or higher on a turned
                // one, the Y scale becomes the ratio: 200 vertical and 400 horizontal, unturned,
                // gives Y scale 2.
                if ((verticalDPI > horizontalDPI) == swappedXY)
                {
                    xformInOut.YScale = dpiDelta;
                    return;
                }

                // In the remaining cases X grows by the ratio when correction is forced; otherwise
                // Y shrinks by it. So 400 vertical and 200 horizontal, unturned, gives X scale 2
                // or Y scale 0.5.
                if (dpiAlwaysCorrected)
                {
                    xformInOut.XScale = dpiDelta;
                }
                else
                {
                    xformInOut.YScale = 1d / dpiDelta;
                }
            }

            #endregion public methods

            /// <summary>
            /// A ReturnPageType of 0 means the caller does not keep the image, so it is disposed;
            /// any other value leaves the image alive for the returned results. A null image is
            /// ignored.
            /// </summary>
            protected void disposeImageIfRequired(IImage image, IGetPageProperties properties)
            {
                //If the image is not set to Return or Assign then we need to throw away any data we've already loaded in the program
                bool fReturnOrAssign = (properties.ImageProperties.ReturnPageType != 0);
                if (!fReturnOrAssign && image != null)
                {
                    image.Dispose();
                }
            }
        }
    }
}
