/*
 * Builds whole-document and single-page output from a rendition. GetDocument settles the overlay
 * setting and the content type, picks a page handler, then hands off by content type to range
 * builders for text, TIFF, native PDF and image-based PDF. Each range builder pulls pages one at a
 * time through GetRangedPageData, which calls GetPage and stops on cancellation or a missing page.
 * The builder writes the result to a temp file, and createPageDataOnFile wraps that file in a read
 * stream. The overlay helpers decide whether an overlay applies to a page and draw it onto a
 * rendered image, reusing the _pageHandler field that GetDocument also assigns.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.PDF;
using Meldanix.Rendering;
using Meldanix.Drawing;
using Meldanix.Security;
using Meldanix.Rendering.Convertors;
using Datalogics.PDFL;
using System.Collections.Generic;
using Meldanix.Core.PDF.Datalogics;
using System.Resources;
using System.Drawing.Imaging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    /// <summary>
    /// The DocumentDataProvider provides access to a document's data (both images and text)
    /// through the use of an IRenditionContext<see cref="IRenditionContext"/> object and an IGetPageProperties
    /// object<see cref="IGetPageProperties"/>.
    /// </summary>
    public sealed partial class DocumentDataProvider
    {
        private partial class DocumentProcessor : IDisposable
        {
            #region Methods

            /// <summary>
            /// Rewraps a single page as a standalone PDF when the requested content type is PDF.
            /// Any other type except PDFA is returned untouched.
            /// </summary>
            private PageHandlerResults convertPageDataIfRequired(PageHandlerResults phResults, long page, IGetPageProperties properties)
            {
                // PDFA output is rejected for single pages with an InvalidOperationException
                // before any work or disposal is done.
                if (properties.GeneralProperties.ContentType == ContentType.PDFA)
                    throw new InvalidOperationException("Content Type of PDFA is not supported when getting an individual page of a document");

                if (properties.GeneralProperties.ContentType == ContentType.PDF)
                {
                    // The incoming results are disposed when this block exits, so the caller must
                    // use only the new PageHandlerResults returned from inside it.
                    using (phResults)
                    {
                        // The PDFLibrary scope is held for the whole lifetime of the PDFDocument
                        // created inside it, and is released after the document is disposed.
                        using (PDFLibrary.GetPDFLibrary())
                        {
                            using (PDFDocument document = new PDFDocument())
                            {
                                // Security is applied to the empty document before the page is
                                // inserted, so the saved file carries the owner and user
                                // passwords.
                                if (properties.GeneralProperties.PDFProperties.Encrypt)
                                {
                                    // XOR with All clears the high-quality printing and form-field
                                    // entry bits, and every other permission in All stays granted.
                                    document.Secure(PDFDocument.PDFPermissionsFlags.All ^ (PDFDocument.PDFPermissionsFlags.HighQualityPrinting | PDFDocument.PDFPermissionsFlags.FormFieldEntry), properties.GeneralProperties.PDFProperties.OwnerPassword, properties.GeneralProperties.PDFProperties.UserPassword);
                                }

                                // Inserting after index -1 places the page stream as the first
                                // page of the empty document.
                                document.InsertPageAfter(-1, phResults.PageData.Stream);

                                // document.Save returns a file path, which createPageDataOnFile
                                // opens for reading. Unless the caller takes ownership of the
                                // backing file, that file is deleted when its stream closes.
                                PageData result = createPageDataOnFile(document.Save(properties.GeneralProperties.PDFProperties.ContentType), ExtensionString.pdf, "application/pdf", properties.GeneralProperties.TakeOwnershipOfBackingFileStream);
                                // The page number is copied onto the new PageData so that the
                                // rewrapped page still reports which page it came from.
                                result.GeneralProperties.PageNumber = page;
                                return new PageHandlerResults(result);
                            }
                        }
                    }
                }

                // Non-PDF content types reach this point and get the original results back, still
                // undisposed.
                return phResults;
            }

            /// <summary>
            /// Renders the page as a raw image with overlay-sized text settings, draws the overlay
            /// image onto it, and returns either the IImage or encoded PageData, depending on the
            /// caller's requested ReturnPageType.
            /// </summary>
            private PageHandlerResults getOverlayPage(IRenditionContext renditionContext, IImage overlayImage, OverlayProperties overlayProperties, IGetPageProperties properties)
            {
                // The two image settings are saved here because they are overwritten below and
                // must be put back in the finally block on every exit path.
                GetPageProperties.PageType returnPageType = properties.ImageProperties.ReturnPageType;
                bool returnRawImageIfPossible = properties.ImageProperties.ReturnRawImageIfPossible;

                // Only ReturnPageType and ReturnRawImageIfPossible are restored afterwards. The
                // text, overlay and content-type settings assigned in this block stay on the
                // caller's properties object.
                try
                {
                    //Hard code the page type to IImage, because we need to overlay
                    //  before the image gets set over the content type.
                    properties.ImageProperties.ReturnPageType = GetPageProperties.PageType.Image;
                    //In this case, we want to use the raw image data, this image is called "finalImage",
                    //  and it will replace the raw image whether we like it or not.
                    properties.ImageProperties.ReturnRawImageIfPossible = false;

                    // The overlay's bitmap header sets the canvas for text rendering, so text
                    // lines up with the overlay rather than with the document's own page size.
                    BITMAPINFOHEADER overlayImageBMIH = overlayImage.GetBitmapInfoHeader();

                    properties.TextProperties.YOffset = overlayProperties.TopMargin;
                    properties.TextProperties.XOffset = overlayProperties.LeftMargin;
                    // Width and height are the overlay size plus the right and bottom margins. For
                    // example, an overlay 1700 pixels wide with a right margin of 50 gives a text
                    // width of 1750.
                    properties.TextProperties.Width = overlayImageBMIH.Width + overlayProperties.RightMargin;
                    properties.TextProperties.Height = overlayImageBMIH.Height + overlayProperties.BottomMargin;
                    // The DPI values are copied from the pels-per-meter fields of the overlay
                    // header.
                    properties.TextProperties.XDPI = overlayImageBMIH.XPelsPerMeter;
                    properties.TextProperties.YDPI = overlayImageBMIH.YPelsPerMeter;
                    properties.TextProperties.UseOverlayFont = true;
                    properties.OverlayProperties.OverlaySettings = OverlaySetting.OverlayOn;
                    properties.TextProperties.BitsPerPixel = (uint)overlayImageBMIH.BitCount;

                    // _pageHandler is created lazily for TIFF content and kept on the instance, so
                    // later calls reuse the same handler until diposePageHandlerIfNecessary drops
                    // it.
                    if (_pageHandler == null)
                    {
                        _pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, ContentType.TiffImage);
                        PageHandlerFactory.UpdatePCLOverlay(_pageHandler);
                    }

                    using (PageHandlerResults tempResults = _pageHandler.GetPage(properties))
                    {
                        // setShouldkeepPageHandler sees every result first, before the finally
                        // block calls diposePageHandlerIfNecessary.
                        setShouldkeepPageHandler(tempResults);
                        IImage initialImage = null;
                        // TIFF is the default extension. It is replaced by the extension the
                        // handler reports, when it reports one.
                        string finalExtension = ExtensionString.tif;

                        // Handlers can return either encoded PageData or a decoded IImage. Encoded
                        // data is decoded here so that both cases lead to one IImage to draw on.
                        if (tempResults.Type == ResultsType.PageData)
                        {
                            finalExtension = tempResults.PageData.GeneralProperties.Extension;
                            initialImage = getImage(tempResults.PageData);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(tempResults.GeneralProperties.Extension))
                            {
                                finalExtension = tempResults.GeneralProperties.Extension;
                            }

                            initialImage = tempResults.Image;
                        }

                        // A handler that yields no image produces empty results instead of an
                        // exception, so callers must check for an empty result.
                        if (initialImage == null)
                        {
                            return new PageHandlerResults();
                        }

                        using (initialImage)
                        {
                            SizeF scalingFactor = new SizeF();
                            // The overlay is told whether the rendition is text-format. The scale
                            // it used between document and overlay is reported through
                            // scalingFactor.
                            IImage finalImage = initialImage.OverlayImage(overlayImage, overlayProperties, (renditionContext.Rendition.FileType.DisplayType == DisplayType.TextFormat), out scalingFactor);

                            // The scale is stored on the shared properties so that later steps can
                            // map document coordinates onto the overlay.
                            properties.OverlayProperties.DocumentToOverlayScale = scalingFactor;

                            //If it is an image, we don't have to save the file, just return the IImage
                            if (GetPageProperties.PageType.Image == returnPageType)
                            {
                                // finalImage is not disposed on this path, so ownership passes to
                                // the caller through the returned results.
                                return new PageHandlerResults(finalImage)
                                {
                                    GeneralProperties = tempResults.GeneralProperties,
                                    ImageProperties = tempResults.ImageProperties
                                };
                            }

                            using (finalImage)
                            {
                                // The content type is worked out again now that OverlayOn is set,
                                // because DetermineContentType considers the overlay setting
                                // together with the rendition and session.
                                properties.GeneralProperties.ContentType = GetPageProperties.DetermineContentType(properties.GeneralProperties.ContentType, properties.OverlayProperties.OverlaySettings, renditionContext.Rendition, _sessionContext.Session);

                                string contentType;
                                ImageFileType imageFileType = ImageUtilities.DetermineOutputImageFileType(properties, finalImage, out contentType, out finalExtension);

                                // A file type of -1 from DetermineOutputImageFileType falls back
                                // to TIFF, and the content type and extension are set to match.
                                if ((int)imageFileType == -1)
                                {
                                    imageFileType = ImageFileType.Tiff;
                                    contentType = "image/tiff";
                                    finalExtension = ExtensionString.tif;
                                }

                                PageData pageData = getPageData(finalImage, finalExtension, imageFileType);

                                // The general and image metadata of the rendered page are carried
                                // over to the encoded result, taken from whichever form the
                                // handler returned.
                                if (tempResults.Type == ResultsType.PageData)
                                {
                                    pageData.GeneralProperties = tempResults.PageData.GeneralProperties;
                                    pageData.ImageProperties = tempResults.PageData.ImageProperties;
                                }
                                else if (tempResults.Type == ResultsType.Image)
                                {
                                    pageData.GeneralProperties = tempResults.GeneralProperties;
                                    pageData.ImageProperties = tempResults.ImageProperties;
                                }

                                // The content type is set after the metadata copy, so it is not
                                // overwritten by the copied general properties.
                                pageData.GeneralProperties.ContentType = contentType;

                                //returns PageData
                                return new PageHandlerResults(pageData);
                            }
                        }
                    }
                }
                finally
                {
                    properties.ImageProperties.ReturnPageType = returnPageType;
                    properties.ImageProperties.ReturnRawImageIfPossible = returnRawImageIfPossible;
                    // Runs on every exit, including early returns and exceptions, after the two
                    // saved image settings are put back.
                    diposePageHandlerIfNecessary();
                }
            }

            /// <summary>
            /// Reads the per-data-source system setting for color JPEG compression, which is false
            /// when the setting is not present. It is looked up again on every access.
            /// </summary>
            private bool IsColorTiffJpeg
            {
                get
                {
                    return SystemSettings.GetSystemSettings(_sessionContext.Session.DataSourceName).GetSetting(SystemSetting.OLViewColorJpegCompression, false);
                }
            }

            /// <summary>
            /// Encodes an image into an in-memory PageData using the given file type and extension.
            /// </summary>
            private PageData getPageData(Meldanix.Drawing.IImage finalImage, string extension, ImageFileType fileFormat)
            {
                ImageSaveProps saveProps = new ImageSaveProps
                {
                    FileType = fileFormat,
                    JPEGTIFFSystemSetting = (fileFormat == ImageFileType.Tiff) ? IsColorTiffJpeg : false,
                };

                return new PageData(finalImage.SaveToMemoryStream(saveProps), extension);
            }

            /// <summary>
            /// Decodes a PageData stream into an IImage. Seekable streams are rewound first,
            /// because an earlier read or write may have left the position at the end.
            /// </summary>
            private IImage getImage(PageData pageData)
            {
                Stream stream = pageData.Stream;
                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }

                return Meldanix.Drawing.Image.FromStream(stream);
            }
            #region Overlay
            /// <summary>
            /// Decides whether an overlay may be drawn on this page. The check has three stages:
            /// the display type must be on an allow list, the first-page-only rule is applied, and
            /// the overlay item's flags for the current overlay type are tested.
            /// </summary>
            private bool checkPageToAllowOverlay(IRenditionContext renditionContext, long page, IGetPageProperties properties, OverlayItem overlayItem)
            {
                OverlayType overlayType = OverlayType.None;
                // With null properties the overlay type stays None, so the item's view flags are
                // used.
                if (properties != null)
                {
                    overlayType = properties.OverlayProperties.OverlayType;
                }

                DisplayType displayType = renditionContext.DisplayType;
                bool retval = true;

                // Display types outside this list never get an overlay, whatever the flags say.
                if (displayType != DisplayType.WordPerfect &&
                    displayType != DisplayType.MicrosoftWord &&
                    displayType != DisplayType.TextFormat &&
                    displayType != DisplayType.TIFF &&
                    displayType != DisplayType.DcoProcessed &&
                    displayType != DisplayType.OpenXmlWordprocessingml &&
                    displayType != (DisplayType)ExternalDisplayType.Excel &&
                    displayType != DisplayType.GIF &&
                    displayType != DisplayType.JPEG &&
                    displayType != DisplayType.PNG &&
                    displayType != DisplayType.BMP)
                {
                    retval = false;
                }
                else if (renditionContext.AutoDisplayOverlayOnFirstPageOnly && page > 0)
                {
                    retval = properties.OverlayProperties.OverlayAllPages;
                }
                //If it passes the other checks, we need to take a look at the overlay flags to
                //  find out if we can display an overlay at this time.
                if (retval == true)
                {
                    // View flags apply by default. Fax and print requests check the item's fax or
                    // print flags instead.
                    OverlayItem.Flags overlayFlags = overlayItem.ViewFlags;
                    if (overlayType == OverlayType.FaxCompatible)
                    {
                        overlayFlags = overlayItem.FaxFlags;
                    }
                    else if (overlayType == OverlayType.Print)
                    {
                        overlayFlags = overlayItem.PrintFlags;
                    }

                    // An overlay marked image-not-available is blocked on TIFF display, and one
                    // marked text-not-available is blocked on text display. For example, print
                    // flags carrying ImageNotAvailable on a TIFF page give false.
                    if ((FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.ImageNotAvailable) && displayType == DisplayType.TIFF) ||
                        (FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.TextNotAvailable) && displayType == DisplayType.TextFormat))
                    {
                        retval = false;
                    }
                }

                return retval;
            }

            /// <summary>
            /// Decides whether a print or fax request must carry the overlay. A request qualifies
            /// only when the setting is OverlayOn or SystemDefault and the display type maps to a
            /// text or image flag set.
            /// </summary>
            private bool checkPageToForcePrintOverlay(IRenditionContext renditionContext, IGetPageProperties properties, OverlayItem overlayItem)
            {
                // A missing overlay item never forces an overlay.
                if (overlayItem == null)
                {
                    return false;
                }

                bool forcePrintOverlay = false;
                bool overlayOnBehavior = properties.OverlayProperties.OverlaySettings == OverlaySetting.OverlayOn ||
                                         properties.OverlayProperties.OverlaySettings == OverlaySetting.SystemDefault;

                if (properties != null)
                {
                    if ((properties.OverlayProperties.OverlayType == OverlayType.Print ||
                         properties.OverlayProperties.OverlayType == OverlayType.FaxCompatible) && overlayOnBehavior)
                    {
                        DisplayType displayType = renditionContext.DisplayType;
                        OverlayItem.Flags overlayFlags = properties.OverlayProperties.OverlayType == OverlayType.Print
                            ? overlayItem.PrintFlags
                            : overlayItem.FaxFlags;

                        OverlayItem.Flags onFlag = OverlayItem.Flags.None;
                        OverlayItem.Flags offFlag = OverlayItem.Flags.None;
                        OverlayItem.Flags requiredFlag = OverlayItem.Flags.None;
                        bool sanityCheckPassed = true;

                        // Text display checks the text flag triple, and the listed image-like
                        // display types check the image triple. Any other display type fails the
                        // check and returns false.
                        switch (displayType)
                        {
                            case DisplayType.TextFormat:
                                onFlag = OverlayItem.Flags.TextDefaultOn;
                                requiredFlag = OverlayItem.Flags.TextRequired;
                                offFlag = OverlayItem.Flags.TextDefaultOff;
                                break;

                            case DisplayType.TIFF:
                            case DisplayType.WordPerfect:
                            case DisplayType.MicrosoftWord:
                            case DisplayType.DcoProcessed:
                            case (DisplayType)ExternalDisplayType.JPEG:
                            case DisplayType.GIF:
                            case (DisplayType)ExternalDisplayType.Excel:
                            case DisplayType.OpenXmlWordprocessingml:
                            case (DisplayType)ExternalDisplayType.PNG:
                            case DisplayType.BMP:
                                onFlag = OverlayItem.Flags.ImageDefaultOn;
                                requiredFlag = OverlayItem.Flags.ImageRequired;
                                offFlag = OverlayItem.Flags.ImageDefaultOff;
                                break;

                            default:
                                sanityCheckPassed = false;
                                break;
                        }

                        if (sanityCheckPassed)
                        {
                            // The required flag forces the overlay. Either default flag, on or
                            // off, forces it as well, so any one of the three flags for the
                            // display kind yields true. For example, print flags with only
                            // ImageDefaultOff on a TIFF page give true.
                            if (FlagUtility.IsFlagSet<OverlayItem.Flags>(overlayFlags, requiredFlag))
                            {
                                forcePrintOverlay = true;
                            }
                            else if(properties.OverlayProperties.OverlayType != OverlayType.None && (FlagUtility.IsFlagSet<OverlayItem.Flags>(overlayFlags, offFlag) ||
                                    FlagUtility.IsFlagSet<OverlayItem.Flags>(overlayFlags, onFlag)))
                            {
                                forcePrintOverlay = true;
                            }
                        }
                    }
                }

                return forcePrintOverlay;
            }
            #endregion
            #region Properties-Driven Document Methods

            /// <summary>
            /// Render the Document properties represented by the passed DocumentProperties.
            /// </summary>
            /// <param name="properties"><see cref="DocumentProperties"/></param>
            /// <param name="renditionContext">required, used to initialize the appropriate PageHandler</param>
            /// <param name="queryParameters">Properties-Driven Query parameters for the current query</param> 
            /// <remarks>
            /// Overlay and printing will have no effect.
            /// </remarks>
            public void GetDocumentProperties(DocumentProperties properties, IRenditionContext renditionContext, DocumentProperties.QueryParameters queryParameters)
            {
                // A native-format handler is created just for this query and is disposed as soon
                // as it returns.
                using (PageHandler pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, ContentType.NativeFormat))
                {
                    pageHandler.GetDocumentProperties(properties, queryParameters);
                }
            }
            /// <summary>
            /// The calling app will pass in properties in which will
            /// determine the content type being returned.  This method
            /// will be able to convert the content to the requested
            /// content type and return a PageData
            /// which holds the bytes for the content type requested,
            /// and an enum telling what that content type was.
            /// </summary>
            /// <param name="renditionContext"> - required, used to initialize the appropriate PageHandler
            /// and provide rendition specific data to the calling code</param>
            /// <param name="contentType">the requested content type</param>
            /// <returns>PageData</returns>
            internal PageData GetDocument(IRenditionContext renditionContext, ContentType contentType, IGetDocumentProperties props)
            {
                // This overload always throws on an invalid page, instead of returning null for a
                // range that yields nothing.
                return GetDocument(renditionContext, contentType, props, true);
            }

            /// <summary>
            /// Produces the whole document in the requested content type. The steps run in order:
            /// the IRD override, resolving a SystemDefault overlay setting, working out the content
            /// type, adjusting the overlay flags, choosing a handler, and dispatching to a range
            /// builder. Several branches return null when nothing can be produced.
            /// </summary>
            internal PageData GetDocument(IRenditionContext renditionContext, ContentType contentType, IGetDocumentProperties props, bool throwOnInvalidPage)
            {
                // Any nonzero IRD type overrides the requested content type with IRDImage. Only
                // documents whose type ID is 29 are accepted; any other ID throws an
                // ArgumentException.
                if (props.IrdType != 0)
                {
                    if (renditionContext.Rendition.Document.DocumentTypeID != 29)
                        throw new ArgumentException("IRD printing requires documents to be of the 'Check Image' document type");

                    contentType = ContentType.IRDImage;
                }

                // SystemDefault is turned into an explicit OverlayOn or OverlayOff here, using
                // checkDocumentToAllowOverlay, so every step below sees a concrete setting.
                if (props.OverlaySettings == OverlaySetting.SystemDefault)
                {
                    if (checkDocumentToAllowOverlay(renditionContext, props.Print) == true)
                    {
                        props.OverlaySettings = OverlaySetting.OverlayOn;
                    }
                    else
                    {
                        props.OverlaySettings = OverlaySetting.OverlayOff;
                    }
                }

                // DetermineContentType runs after the overlay setting is resolved, because its
                // result depends on that setting.
                contentType = GetPageProperties.DetermineContentType(contentType, props.OverlaySettings, renditionContext.Rendition, _sessionContext.Session);
               
                // OverlayAllPages only makes sense with the overlay on, so it is cleared for any
                // other setting.
                if (props.OverlaySettings != OverlaySetting.OverlayOn)
                {
                    props.OverlayAllPages = false;
                }

                // Plain-text output never carries an overlay, whatever was requested.
                if (contentType == ContentType.PlainText)
                {
                    props.OverlaySettings = OverlaySetting.OverlayOff;
                    props.OverlayAllPages = false;
                }

                // The handler is stored in the shared _pageHandler field, which GetPage and the
                // overlay path may also use.
                _pageHandler = getPageHandler(_sessionContext, renditionContext, contentType);

                // Get the page properties from the doc properties
                IGetPageProperties pp = new GetPageProperties();
                // Every page request made from this document call uses the TIFF info cache.
                pp.ImageProperties.UseTiffInfoCache = true;
                pp.OverlayProperties.OverlayType = props.OverlayType;

                switch (contentType)
                {
                    case ContentType.NativeFormat:
                    case ContentType.PrintFormat:
                    case ContentType.SVG:
                        // These formats come back as one page: the first page in the requested
                        // range, or page 0 when there is no range or it is empty. For example, a
                        // range listing 3, 4 and 5 uses index 3 of Pages.
                        long page = 0;

                        if (props.PageRanges != null)
                        {
                            List<long> requestedPages = props.PageRanges.ToPageList();
                            if (requestedPages.Count > 0)
                            {
                                page = requestedPages[0];
                            }
                        }

                        pp.GeneralProperties.DocumentPage = renditionContext.Rendition.Pages[(int)page];
                        pp.GeneralProperties.MediaStreamGeneratorProperties = props.MediaStreamGeneratorProperties;
                        return _pageHandler.GetPage(pp).PageData;

                    case ContentType.TextXml:
                    case ContentType.IRDImage:
                        pp.GeneralProperties.ContentType = contentType;
                        return _pageHandler.GetPage(pp).PageData;

                    case ContentType.Html:
                    case ContentType.Mhtml:
                        // HTML and MHTML are always rendered from the rendition's first page, and
                        // the print flag is passed through.
                        pp.GeneralProperties.DocumentPage = renditionContext.Rendition.Pages[0];
                        pp.GeneralProperties.ForPrinting = props.Print;

                        // Unity Form pages ask for static HTML rendering.
                        if (renditionContext.Rendition.Pages[0].DisplayTypeID == DisplayType.UnityForm)
                        {
                            pp.HtmlProperties.UnityFormStaticHtmlRendering = true;
                        }
                        return _pageHandler.GetPage(pp).PageData;

                    case ContentType.PlainText:
                        // FillPagePropertiesFromDocumentProperties copies the document-level
                        // options onto the page properties before each range builder runs.
                        pp = FillPagePropertiesFromDocumentProperties(contentType, props, pp);
                        return getTextPageDataFromRange(renditionContext, pp, props, props.PageRanges, throwOnInvalidPage);

                    case ContentType.TiffImage:
                        pp = FillPagePropertiesFromDocumentProperties(contentType, props, pp);

                        // Unity Form renditions come as one multi-frame TIFF from page 0, so they
                        // take their own range path instead of page-by-page rendering.
                        if (renditionContext.Rendition.DisplayType == DisplayType.UnityForm)
                        {
                            return getUnityFormImagePageDataFromRange(renditionContext, props.PageRanges, pp);
                        }
                        return getImagePageDataFromRange(renditionContext, pp, props.PageRanges, throwOnInvalidPage);

                    case ContentType.OLEPDF:
                    case ContentType.PDF:
                        {
                            // Without an overlay, the native or converted PDF path is tried first.
                            // When an overlay is requested, pages must be rasterized so the
                            // overlay can be drawn on them.
                            if (!isRequestingOverlay(props))
                            {
                                if (isAlreadyPDF(renditionContext) || ConverterFactory.CanConvertTo(renditionContext.DisplayType, renditionContext.FileTypeID, FileTypes.PDF))
                                {
                                    pp = FillPagePropertiesFromDocumentProperties(contentType, props, pp);
                                    return getOLEPDFPageDataFromRange(renditionContext, pp, props, throwOnInvalidPage);
                                }
                                else if(PDFUtility.CanConvertToPDFUsingDatalogics(renditionContext.Rendition.FileType))
                                {
                                    // A file type that only Datalogics can convert to PDF gets
                                    // null from this method.
                                    return null;
                                }
                            }

                            // The fallback rasterizes pages as TIFF images and embeds them in a
                            // new PDF. Renditions that cannot be converted to images get null.
                            if (!renditionContext.Rendition.FileType.CanConvertToImage)
                                return null;

                            pp = FillPagePropertiesFromDocumentProperties(ContentType.TiffImage, props, pp);
                            return getImagePDFFromRange(renditionContext, pp, props, props.PageRanges, throwOnInvalidPage);
                        }
                    default:
                        throw new System.InvalidOperationException("Unsupported ContentType: " + contentType.ToString());
                }
            }

            /// <summary>
            /// Determine if the Rendition should be converted to PDF or if we should use the native
            /// document to produce our PDF.
            /// </summary>
            private bool isAlreadyPDF(IRenditionContext renditionContext)
            {
                // A rendition counts as PDF when either its file type or its display type is one
                // of the PDF-family values.
                return renditionContext.FileTypeID == FileTypes.ADF ||
                    renditionContext.FileTypeID == FileTypes.PDF ||
                    renditionContext.FileTypeID == FileTypes.SmallPDF ||
                    renditionContext.DisplayType == DisplayType.Adobe ||
                    renditionContext.DisplayType == DisplayType.SmallPDF ||
                    renditionContext.DisplayType == DisplayType.ADF ||
                    renditionContext.DisplayType == DisplayType.PDF;
            }

            /// <summary>
            /// Check if the user is requesting for annotations or notes to be renderd.
            /// </summary>
            private bool isRequestingNotesOrAnnotations(IGetDocumentProperties props)
            {
                // True when note annotations or note text were requested.
                return props.RenderNoteAnnotations || props.RenderNoteText;
            }


            private bool isRequestingOverlay(IGetDocumentProperties props)
            {
                // Only an explicit OverlayOn counts as an overlay request. SystemDefault has
                // already been resolved by GetDocument before this is called.
                return props.OverlaySettings == OverlaySetting.OverlayOn;
            }

            /// <summary>
            /// Builds the PDF output from a single native or converted PDF stream. Pages are copied
            /// into a fresh, optionally encrypted document, with shortcuts for unchanged native
            /// PDFs and a separate path when notes must be rendered.
            /// </summary>
            private PageData getOLEPDFPageDataFromRange(IRenditionContext renditionContext, IGetPageProperties pageProps, IGetDocumentProperties props, bool throwOnInvalidPage)
            {
                PageData pdfData = null;
                // disposePageData stays true unless the original stream itself becomes the result,
                // in which case the finally block must not close it.
                bool disposePageData = true;

                // -1 is the page number passed to GetPage when the rendition is not already PDF.
                long page = -1;

                if (isAlreadyPDF(renditionContext))
                {
                    if (!isRequestingNotesOrAnnotations(props))
                    {
                        pageProps.GeneralProperties.ContentType = ContentType.NativeFormat;
                        page = 0;

                        // An all-pages request for an unencrypted native PDF returns the native
                        // data directly, without re-saving it.
                        if (props.PageRanges.IsExplicitAllPages && !props.PDFProperties.Encrypt)
                        {
                            pageProps.GeneralProperties.PageNumber = page;
                            return GetPage(renditionContext, pageProps).PageData;
                        }
                    }
                    else
                    {
                        // Notes and annotations need page-by-page rendering, so the whole range is
                        // built through getPDFFromRange instead.
                        return getPDFFromRange(renditionContext, pageProps, props, props.PageRanges, throwOnInvalidPage);
                    }
                }
               
                pageProps.GeneralProperties.PageNumber = page;

                PageData pageData = GetPage(renditionContext, pageProps).PageData;

                try
                {
                    using (PDFLibrary.GetPDFLibrary())
                    {
                        // The existing PDF is opened from the page stream, and its pages are
                        // appended to a new document so that encryption and the title can be
                        // applied.
                        using (PDFDocument existingDocument = new PDFDocument(pageData.Stream, true))
                        {
                            using(PDFDocument pdf = createNewPDF(props))
                            {
                                if (props.PageRanges.IsExplicitAllPages)
                                {
                                   pdf.Append(existingDocument, true, true);
                                }
                                else
                                {
                                    int numberOfPages = existingDocument.PageCount;

                                    // Pages are appended in range order. The loop stops at the
                                    // first index past the end of the document and skips any later
                                    // entries. For example, with 3 pages and a range of 1, 3 and
                                    // 4, only page 1 is copied.
                                    foreach (long p in props.PageRanges)
                                    {
                                        int page1 = (int)p;

                                        if (page1 >= numberOfPages)
                                        {
                                            break;
                                        }
                                    
                                        pdf.Append(existingDocument.GetPage(page1), true);
                                    }
                                }

                                pdfData = savePDFtoPageData(pdf, renditionContext, pageProps, props, throwOnInvalidPage);
                            }
                        }
                    }
                }
                catch (LibraryException libraryException)
                {
                    // For these three library error codes, an all-pages request falls back to
                    // returning the unmodified source PDF. A partial range raises
                    // InvalidPageRangeException with the code and document ID.
                    if (libraryException.ErrorCode == 1073938558
                        || libraryException.ErrorCode == 1073938472
                        || libraryException.ErrorCode == 1073938471)
                    {
                        if ((props.PageRanges != null) && props.PageRanges.IsExplicitAllPages)
                        {
                            disposePageData = false;
                            pdfData = pageData;
                        }
                        else
                        {
                            throw new Meldanix.Core.InvalidPageRangeException(string.Format("Unable to retrieve page(s) from PDF due to protection flag {0} on Document {1}", libraryException.ErrorCode, renditionContext.Rendition.Document.ID));
                        }
                    }
                    else if (throwOnInvalidPage)
                    {
                        throw libraryException;
                    }
                }
                finally
                {
                    // The source PageData is disposed on every path except the fallback that
                    // returns it as the result.
                    if (disposePageData)
                    {
                        pageData.Dispose();
                    }
                }

                return pdfData;
            }

            /// <summary>
            /// Builds a PDF by rendering each page in the range as a single-page PDF, then copying
            /// its first page into the new document in range order.
            /// </summary>
            private PageData getPDFFromRange(IRenditionContext renditionContext, IGetPageProperties pageProps, IGetDocumentProperties props, PageRangeSet range, bool throwOnInvalidPage)
            {
                using (PDFLibrary.GetPDFLibrary())
                {
                    using (PDFDocument pdf = createNewPDF(props))
                    {
                        // currentPage++ passes the old value, so the pages are inserted after -1,
                        // 0, 1 and so on, which appends each page at the end in order.
                        int currentPage = -1;

                        // GetRangedPageData is lazy, so each page is rendered only when the loop
                        // asks for it, and it is disposed before the next one is fetched.
                        foreach (PageHandlerResults tempPhResults in GetRangedPageData(renditionContext, range, pageProps, throwOnInvalidPage))
                        {
                            using (tempPhResults)
                            {
                                // create a temp document with pdf data and insert into the pdf document
                                using (PDFDocument tempDocument = new PDFDocument(tempPhResults.PageData.Stream))
                                {
                                    using (PDFPage tempPage = tempDocument.GetPage(0))
                                    {
                                        pdf.InsertPageAfter(currentPage++, tempPage);
                                    }
                                }
                            }
                        }

                        return savePDFtoPageData(pdf, renditionContext, pageProps, props, throwOnInvalidPage);
                    }
                }
            }

            /// <summary>
            /// Builds an image-only PDF by inserting each rendered page image from the range as a
            /// new page.
            /// </summary>
            private PageData getImagePDFFromRange(IRenditionContext renditionContext, IGetPageProperties pageProps, IGetDocumentProperties props, PageRangeSet range, bool throwOnInvalidPage)
            {
                using (PDFLibrary.GetPDFLibrary())
                {
                    using (PDFDocument pdf = createNewPDF(props))
                    {
                        //specify JPEG compression for color images
                        pageProps.ImageProperties.RenderingStrategy = ImageRenderingStrategy.ColorImageAsJpeg;
                        pageProps.PrintFontID = props.PrintFontID;

                        int currentPage = -1;
                        foreach (PageHandlerResults tempPhResults in GetRangedPageData(renditionContext, range, pageProps, throwOnInvalidPage))
                        {
                            using (tempPhResults)
                            {
                                // add the image to the pdf document
                                pdf.InsertPageAfter(currentPage++, tempPhResults.PageData.Stream);
                            }
                        }
                        return savePDFtoPageData(pdf, renditionContext, pageProps, props, throwOnInvalidPage);
                    }
                }
            }

            /// <summary>
            /// Creates an empty PDFDocument. When encryption is requested, it is secured with the
            /// same permission mask used for single pages. The caller owns and disposes the
            /// document.
            /// </summary>
            private PDFDocument createNewPDF(IGetDocumentProperties props)
            {
                PDFDocument document = new PDFDocument();
                if (props.PDFProperties.Encrypt)
                {
                    document.Secure(PDFDocument.PDFPermissionsFlags.All ^ (PDFDocument.PDFPermissionsFlags.HighQualityPrinting | PDFDocument.PDFPermissionsFlags.FormFieldEntry), props.PDFProperties.OwnerPassword, props.PDFProperties.UserPassword);
                }
                return document;
            }

            private PageData savePDFtoPageData(PDFDocument pdf, IRenditionContext renditionContext, IGetPageProperties pageProps, IGetDocumentProperties props, bool throwOnInvalidPage)
            {
                // With no pages and no throwing, null is returned instead of an empty PDF file.
                // When throwOnInvalidPage is set, even an empty document is saved.
                if (!throwOnInvalidPage && (pdf.PageCount == 0))
                {
                    return null;
                }
                else
                {
                    //Set the PDF title
                    pdf.Document.Title = props.PDFProperties.Title ?? renditionContext.NameLocalized;

                    string tempFile = pdf.Save(props.PDFProperties.ContentType);                    
                    return createPageDataOnFile(tempFile, ExtensionString.pdf, "application/pdf", pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream);
                }
            }

            /// <summary>
            /// Check to see if DocumentDataProvider can provide the ContentType given the passed Rendition.
            /// </summary>
            /// <param name="renditionContext">The rendition context representing the data.</param>
            /// <param name="contentType">The ContentType representing the Content type to verify.</param>
            public bool ContentTypeSupported(IRenditionContext renditionContext, ContentType contentType)
            {
                // Starts as unsupported, so any later check has to turn it on explicitly.
                bool isSupported = false;
                using (PageHandler pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, contentType))
                {
                    isSupported = pageHandler.ContentTypeSupported(contentType);
                    // Text and image handlers that reject PDF are still reported as supporting it.
                    // The handler is identified by comparing its runtime type name.
                    if (!isSupported && (pageHandler.GetType().Name == "TextPageHandler" || pageHandler.GetType().Name == "ImagePageHandler"))
                    {
                        //For a text or image rendition, we may want to return PDF by taking the rendition,
                        //  overlaying it and returning it as a PDF, even when the content type was not supported
                        if (contentType == ContentType.PDF)
                        {
                            isSupported = true;
                        }
                    }
                }
                return isSupported;
            }
            /// <summary>
            /// Check to see if DocumentDataProvider can convert the ContentType given the passed Rendition.
            /// </summary>
            public bool IndividualPageConversionSupported(IRenditionContext renditionContext, ContentType contentType)
            {
                // The answer depends only on the handler the factory picks for this content type;
                // contentType itself is not checked any further.
                using (PageHandler pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, contentType))
                {
                    return pageHandler.SupportsIndividualPageAccess;
                }
            }

            /// <summary>
            /// Lazily yields one page result per page in the range, setting PageNumber on the
            /// shared page properties before each GetPage call. Callers must dispose each result
            /// they receive.
            /// </summary>
            private IEnumerable<PageHandlerResults> GetRangedPageData(IRenditionContext renditionContext, PageRangeSet range, IGetPageProperties pageProps, bool throwOnInvalidPage)
            {
                foreach (long page in range)
                {
                    // Cancellation ends the sequence quietly, so callers see a shorter range and
                    // no error.
                    if (Cancelled)
                    {
                        break;
                    }

                    pageProps.GeneralProperties.PageNumber = page;
                    PageHandlerResults tempPhResults = GetPage(renditionContext, pageProps);

                    if (tempPhResults.IsEmpty)
                    {
                        // For an explicit all-pages range, an empty result just marks the end of
                        // the document.
                        if (range.IsExplicitAllPages)
                        {
                            break;
                        }

                        // The message shows one-based page numbers, so zero-based page 4 is
                        // reported as Page # 5.
                        string message = string.Format("Page # {0} does not exist on document: {1}", page + 1, renditionContext.Rendition);

                        if (throwOnInvalidPage)
                        {
                            throw new InvalidPageRangeException(message);
                        }
                        else
                        {
                            // When invalid pages should not throw, the missing page is logged and
                            // the sequence stops, keeping any pages already yielded.
                            ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
                            break;
                        }
                    }

                    yield return tempPhResults;
                }
            }

            /// <summary>
            /// Renders the whole document as one TIFF using page number -1. It then copies either
            /// every page or only the requested range into a temp TIFF file.
            /// </summary>
            private PageData getImagePageDataUsingAspose(IRenditionContext renditionContext, IGetPageProperties pageProps, PageRangeSet range)
            {
                pageProps.ImageProperties.ReturnPageType = GetPageProperties.PageType.PageData;
                pageProps.GeneralProperties.PageNumber = -1;

                using (PageHandlerResults asposePhResults = GetPage(renditionContext, pageProps))
                {
                    string fileName = TempFileStorage.GetFullTempFileName(ExtensionString.tif);
                    using (asposePhResults)
                    {
                        //Since we are going to be pulling the whole document, we want to just copy the stream
                        //  to the file if we are going to need the data.

                        if (range.IsExplicitAllPages)
                        {
                            // The whole stream is copied byte for byte because every page is
                            // wanted.
                            using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
                            {
                                asposePhResults.PageData.Stream.CopyTo(fs);
                            }
                        }
                        else
                        {
                            saveImagePageDataToFile(asposePhResults.PageData, range, fileName);
                        }
                    }

                    return createPageDataOnFile(fileName, ExtensionString.tif, "image/tiff", pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream);
                }
            }

            /// <summary>
            /// Builds a multi-page TIFF for the range. When a converter to TIF exists for the file
            /// type, the whole-document path is used. Otherwise each page is rendered as an image
            /// and saved into one shared temp file.
            /// </summary>
            private PageData getImagePageDataFromRange(IRenditionContext renditionContext, IGetPageProperties pageProps, PageRangeSet range, bool throwOnInvalidPage)
            {
                if (ConverterFactory.CanConvertTo(renditionContext.Rendition.FileType.DisplayType, renditionContext.Rendition.FileType.FileTypeID, FileTypes.TIF))
                {
                    return getImagePageDataUsingAspose(renditionContext, pageProps, range);
                }

                pageProps.ImageProperties.ReturnPageType = GetPageProperties.PageType.Image;
                string fileName = TempFileStorage.GetFullTempFileName(ExtensionString.tif);
                int savedPageCount = 0;
                foreach (PageHandlerResults tempPhResults in GetRangedPageData(renditionContext, range, pageProps, throwOnInvalidPage))
                {
                    using (tempPhResults)
                    {
                        // Every page goes to the same fileName, so saveDataToFile is expected to
                        // append frames. The color-JPEG setting is read for each page.
                        saveDataToFile(tempPhResults, pageProps, fileName, IsColorTiffJpeg);
                        savedPageCount++;
                    }
                }

                // With nothing saved and no throwing, null is returned, so the caller gets no
                // empty TIFF file.
                if (!throwOnInvalidPage && savedPageCount == 0)
                {
                    return null;
                }
                else
                {
                    return createPageDataOnFile(fileName, ExtensionString.tif, "image/tiff", pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream);
                }
            }

            /// <summary>
            /// Gets the Unity Form as one multi-frame TIFF from page 0, then copies either all of
            /// it or the selected range into a temp file. A null range counts as all pages.
            /// </summary>
            private PageData getUnityFormImagePageDataFromRange(IRenditionContext renditionContext, PageRangeSet range, IGetPageProperties pageProps)
            {
                pageProps.ImageProperties.ReturnPageType = GetPageProperties.PageType.PageData;
                pageProps.GeneralProperties.PageNumber = 0;

                using (PageHandlerResults unityFormPhResults = getStandardPageData(renditionContext, 0, pageProps))
                {
                    string fileName = TempFileStorage.GetFullTempFileName(ExtensionString.tif);
                    // The stream is rewound before copying, because rendering may have left it at
                    // the end.
                    unityFormPhResults.PageData.Stream.Seek(0, SeekOrigin.Begin);

                    if (range == null || range.IsExplicitAllPages)
                    {
                        using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                           unityFormPhResults.PageData.Stream.CopyTo(fs);
                        }
                    }
                    else
                    {
                        saveImagePageDataToFile(unityFormPhResults.PageData, range, fileName);

                        // If range extraction produced no file, null is returned.
                        if (!File.Exists(fileName))
                            return null;
                    }

                    return createPageDataOnFile(fileName, ExtensionString.tif, "image/tiff", pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream);
                }
            }

            /// <summary>
            /// Extracts one zero-based page of a Unity Form as a PNG. It renders the full TIFF,
            /// selects that frame and saves it to a temp PNG file.
            /// </summary>
            private PageData getUnityFormImagePageDataForPngImagePage(IRenditionContext renditionContext, long page, IGetPageProperties properties)
            {
                ContentType originalContentType = properties.GeneralProperties.ContentType;

                // The content type on the caller's properties is switched to TIFF so that the
                // Unity Form path renders image data.
                properties.GeneralProperties.ContentType = ContentType.TiffImage;

                PageData convertedPageData = null;
                string fileName = TempFileStorage.GetFullTempFileName(ExtensionString.png);
                using (PageData pngData = getUnityFormImagePageDataFromRange(renditionContext, null, properties))
                {
                    pngData.Stream.Seek(0, SeekOrigin.Begin);

                    using (System.Drawing.Image image = System.Drawing.Image.FromStream(pngData.Stream))
                    {
                        int pages = image.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);

                        // A page at or past the frame count yields null. For example, page 3 of a
                        // 3-frame image returns null.
                        if (page >= pages)
                            return null;

                        image.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, (int)page);
                        image.Save(fileName, ImageFormat.Png);
                    }

                    // The result is backed by the PNG temp file and tagged as image/png.
                    convertedPageData = new PageData(fileName);
                    convertedPageData.GeneralProperties.ContentType = "image/png";
                }

                return convertedPageData;
            }

            /// <summary>
            /// Joins the text of every page in the range into one temp file. Byte order marks are
            /// dropped from every page after the first, so the file has at most one mark.
            /// </summary>
            private PageData getTextPageDataFromRange(IRenditionContext renditionContext, IGetPageProperties pageProps, IGetDocumentProperties props, PageRangeSet range, bool throwOnInvalidPage)
            {
                if (props.ConvertSpaceToTab)
                {
                    // A space-to-tab conversion needs a tab count, which is checked before any
                    // page is rendered.
                    Guard.VerifyArgumentNotNull(props.SpaceToTabCount, "Space To Tab Count");
                }
                string fileName = TempFileStorage.GetFullTempFileName(ExtensionString.txt);
                bool savedPageData = false;

                using (FileStream fs = new FileStream(fileName, FileMode.OpenOrCreate))
                {
                    foreach (PageHandlerResults tempPhResults in GetRangedPageData(renditionContext, range, pageProps, throwOnInvalidPage))
                    {
                        using (tempPhResults)
                        {
                            if (savedPageData == true)
                            {
                                //XML pages cannot be appended, only the first page is kept
                                if (pageProps.GeneralProperties.ContentType == ContentType.TextXml)
                                {
                                    break;
                                }

                                //Append data, remove BOM first
                                //Detect if the text includes a byte order mark (BOM), if so, we need to skip it for appending to the next page
                                int bomLength = StreamUtils.DetermineByteOrderMarkLength(tempPhResults.PageData.Stream);

                                tempPhResults.PageData.Stream.Seek(bomLength, SeekOrigin.Begin);
                            }

                            tempPhResults.PageData.Stream.CopyTo(fs);

                            savedPageData = true;
                        }
                    }
                }

                // With no pages saved and no throwing, null is returned instead of an empty text
                // file.
                if (!throwOnInvalidPage && !savedPageData)
                {
                    return null;
                }
                else
                {
                    return createPageDataOnFile(fileName, ExtensionString.txt, "text/plain", pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream);
                }
            }

            #endregion

            #region Helpers

            /// <summary>
            /// Opens a temp file as a read-only PageData stream with shared read access. Without
            /// ownership, DeleteOnClose removes the file when the stream closes. With ownership,
            /// the file remains and the caller must remove it.
            /// </summary>
            private static PageData createPageDataOnFile(string tempFile, string extension, string contentType, bool takeOwnershipOfFile)
            {
                PageData result = null;

                if (takeOwnershipOfFile)
                {
                    result = new PageData(new FileStream(tempFile, FileMode.Open, FileAccess.Read, FileShare.Read, 4096), extension);
                }
                else
                {
                    result = new PageData(
                        new FileStream(tempFile, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose),
                        extension);
                }

                // The backing file path is recorded in both cases, so owners can find the file on
                // disk.
                result.GeneralProperties.BackingFile = tempFile;
                result.GeneralProperties.ContentType = contentType;

                return result;
            }

            /// <summary>
            /// Saves one page result into tempFile, preferring a decoded image over encoded data.
            /// When the result has neither, an empty string is returned and nothing is written.
            /// </summary>
            private static string saveDataToFile(PageHandlerResults results, IGetPageProperties pageProps, string tempFile, bool useJpegCompression = false)
            {
                if (results.Image != null)
                {
                    return saveImageToFile(results.Image, pageProps, tempFile, useJpegCompression);
                }
                else if (results.PageData != null)
                {
                    // Encoded page data is saved with a range built from 0 and 0.
                    return saveImagePageDataToFile(results.PageData, PageRangeSet.FromPageRange(0,0), tempFile);
                }

                return string.Empty;
            }

            #endregion
        }
        #endregion
    }
}
