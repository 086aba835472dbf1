using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using Meldanix.Core;
using Meldanix.Core.PageHandler;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix;

namespace Meldanix.Core
{
    /// <summary>
    /// Class that can retrieve document content in a number of ways using any customization...
    /// </summary>
    public sealed partial class DocumentDataProvider
    {
        #region Members
        private ISessionContext _sessionContext;

        /// <summary>
        /// Stores the active document processor for cancelation purposes
        /// </summary>
        private DocumentProcessor _activeDocumentProcessor;

        #endregion

        #region Constructors.

        public DocumentDataProvider( Session session )
        {
            _sessionContext = new SessionContext( session );
            _activeDocumentProcessor = null;
        }

        public DocumentDataProvider( ISessionContext sessionContext )
        {
            _sessionContext = sessionContext;
            _activeDocumentProcessor = null;
        }

        #endregion

        /// <summary>
        /// Cancels the functionality of the active DocumentProcessor thread by
        /// setting its cancelled flag to true.
        /// </summary>
        public void CancelDocumentProcessor()
        {
            // set the active documentProcessor's cancelled variable
            if (_activeDocumentProcessor != null)
            {
                // Only sets a flag; the processor has to check it, and cancellation has no effect
                // when no call is running.
                _activeDocumentProcessor.Cancelled = true;
            }
        }

        /// <summary>
        /// Converts a page rotation into hundredths of a degree.
        /// </summary>
        /// <param name="rotation">The page rotation.</param>
        /// <returns>The rotation in hundredths of a degree, 0 for no or unknown rotation.</returns>
        internal static long ConvertRotationToHundredthDegrees(PageRotation rotation)
        {
            // Any value other than the three rotations, including no rotation, maps to 0.
            switch (rotation)
            {
                case PageRotation.Rotate90:
                    return 9000;
                case PageRotation.Rotate180:
                    return 18000;
                case PageRotation.Rotate270:
                    return 27000;
                default:
                    return 0;
            }
        }

        #region Unsafe Public Functions...

        /// <summary>
        /// Returns properties that define the characteristics of a document.
        /// </summary>
        /// <param name="properties">Properties object that will be used to set the document properties.</param>
        /// <param name="rendition">Rendition object that will be used to access the document.</param>
        /// <param name="queryParameters">Document QueryParameters object that can be used to define query parameters, typically used when paginating a document.</param>
        public void GetDocumentProperties(DocumentProperties properties, Rendition rendition, DocumentProperties.QueryParameters queryParameters)
        {
            using (DocumentProcessor dp = new DocumentProcessor(_sessionContext))
            {
                dp.GetDocumentProperties(properties, new RenditionContext(rendition), queryParameters);
            }
        }

        /// <summary>
        /// Determines whether a given content type can be retrieved for a given rendition.  Note:  Less reliable than 
        /// using the rendition extension methods for the same purpose.
        /// </summary>
        /// <param name="rendition">Rendition</param>
        /// <param name="contentType">ContentType</param>
        /// <returns>A boolean indicating whether or not the rendition supports that content type transition</returns>
        public bool ContentTypeSupported(Rendition rendition, ContentType contentType)
        {
            // Checks only the rendition; the content type is passed through as given.
            Meldanix.Common.Guard.VerifyArgumentNotNull(rendition, "rendition");

            using (DocumentProcessor dp = new DocumentProcessor(_sessionContext))
            {
                return dp.ContentTypeSupported(new RenditionContext(rendition), contentType);
            }
        }

        /// <summary>
        /// Retrieves an active cross-reference from a document type.
        /// </summary>
        /// <param name="doc">The Document containing the document type information to cross reference.</param>
        /// <param name="page">The page in which the overlay is located on in the document.</param>
        /// <param name="xOffset">The x-offset location on the page.</param>
        /// <param name="yOffset">The y-offset location on the page.</param>
        /// <param name="overlay">Turn on or off overlay lookup.</param>
        public CrossReferenceResults CrossReference(Document doc, long page, long xOffset, long yOffset, bool overlay)
        {
            // A target of -1 means any matching target, with the page and offsets given by the
            // caller.
            return this.executeCrossReference(doc, page, xOffset, yOffset, overlay, -1);
        }

        /// <summary>
        /// Retrieves an active cross-reference for a document to the given target document type.
        /// </summary>
        /// <param name="doc">The Document containing the document type information to cross reference.</param>
        /// <param name="targetDocumentTypeID">The ID of the target document type to which the source document should be cross-referenced.</param>
        public CrossReferenceResults CrossReference(Document doc, Int64 targetDocumentTypeID)
        {
            // target values:
            //   0 - no action
            //  >0 - target id
            //  <0 - blind any matching targets

            if (targetDocumentTypeID <= 0)
                throw new System.InvalidOperationException("The target document type ID cannot be zero.");

            // The page and offsets of -1 mean no position, and overlay is off when a target is
            // given.
            return this.executeCrossReference(doc, -1, -1, -1, false, targetDocumentTypeID);
        }

        /// <summary>
        /// Performs an active cross-reference analysis on the Document. If the Document has more than one cross reference on it
        /// the latest created one takes precedence.
        /// </summary>
        /// <param name="doc">The Document containing the document type information to cross reference.</param>
        public CrossReferenceResults CrossReference(Document doc)
        {
            // All position values of -1 and target -1 mean cross-reference the whole document
            // against any matching target.
            return this.executeCrossReference(doc, -1, -1, -1, false, -1);
        }

        /// <summary>
        /// Returns a PageData structure containing a stream to the document in its native format.
        /// </summary>
        public PageData GetDocument(Rendition rendition)
        {
            return this.GetDocument(rendition, ContentType.NativeFormat);
        }

        /// <summary>
        /// returns a PageData structure containing a stream to a GUnity containing a unity
        /// form with every of the document
        /// </summary>
        /// <param name="rendition">current rendition</param>
        /// <returns>PageData structure</returns>
        public PageData GetDocument(Rendition rendition, ContentType contentType)
        {
            return this.GetDocument(rendition, contentType, new GetDocumentProperties());
        }

        public PageData GetDocument(Rendition rendition, ContentType contentType, IGetDocumentProperties props)
        {
            return this.GetDocument(rendition, contentType, props, true);
        }

        /// <summary>
        /// Returns a PageData structure containing a stream to a unity form with every page of the document
        /// </summary>
        /// <param name="rendition">The rendition of the document that will be returned.</param>
        /// <param name="contentType">The return format of the document.</param>
        /// <param name="props">The properties that provide additional settings for rendering.</param>
        /// <param name="throwOnInvalidPage">indicates if trying to retrieve a document with an invalid page
        /// should result in an exception if true or return an empty PageData if false</param>
        /// <returns>PageData structure</returns>
        public PageData GetDocument(IRenditionContext rendition, ContentType contentType, IGetDocumentProperties props, bool throwOnInvalidPage)
        {
            try
            {
                // Compression and text encoding are changed only for the span of these using
                // blocks, and the disposables returned undo them when the blocks end.
                using (SetImageCompression(props.CompressionQuality))
                using (rendition.OverrideTextEncoding(props.TextEncoding))
                using (DocumentProcessor dp = new DocumentProcessor(_sessionContext, true))
                {
                    // The processor is recorded so CancelDocumentProcessor can reach it, and it is
                    // cleared in finally. A single field means overlapping calls on one instance
                    // overwrite each other's processor.
                    this._activeDocumentProcessor = dp;

                    return dp.GetDocument(rendition, contentType, props, throwOnInvalidPage);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so callers still see the original exception.
                ErrorViewerWriter.Write(ex);

                // rethrow the error
                throw;
            }
            finally
            {
                // Cleared after the processor's using block has ended, so a cancel after this
                // point does nothing.
                this._activeDocumentProcessor = null;
            }
        }

        /// <summary>
        /// Returns a PageData structure containing a stream to a unity form with every page of the document
        /// </summary>
        /// <param name="rendition">The rendition of the document that will be returned.</param>
        /// <param name="contentType">The return format of the document.</param>
        /// <param name="props">The properties that provide additional settings for rendering.</param>
        /// <param name="throwOnInvalidPage">indicates if trying to retrieve a document with an invalid page
        /// should result in an exception if true or return an empty PageData if false</param>
        /// <returns>PageData structure</returns>
        public PageData GetDocument(Rendition rendition, ContentType contentType, IGetDocumentProperties props, bool throwOnInvalidPage)
        {
            return GetDocument(new RenditionContext(rendition), contentType, props, throwOnInvalidPage);
        }

        /// <summary>
        /// A quality of zero or below means the default JPEG compression. The returned disposable
        /// scopes the setting and must be disposed.
        /// </summary>
        private IDisposable SetImageCompression(long compression)
        {
            if (compression > 0)
                return ImageUtility.SetJpegCompressionQuality(compression);

            return ImageUtility.SetJpegCompressionQuality((long)Meldanix.Drawing.ImageUtility.DefaultCompression);
        }

        /// <summary>
        /// returns a PageData structure containing a stream to the page
        /// </summary>
        /// <param name="rendition">Rendition of the page to retrieve.</param>
        /// <param name="page">Page number to retrieve.</param>
        /// <param name="contentType">The ContentType to retrieve the page as.</param>
        /// <param name="properties">The Properties object defining options for the operation. If null uses the default.</param>
        /// <returns>PageData structure</returns>
        public PageData GetPage(Rendition rendition, DocumentPage page, IGetPageProperties properties)
        {
            try
            {
                // Properties are read here before the null guards below run, so a null properties
                // argument fails first with a null reference, not a guard error.
                using (SetImageCompression(properties.ImageProperties.CompressionQuality))
                using (rendition.OverrideTextEncoding(properties.TextProperties.TextEncoding))
                {
                    // check the inputs
                    Meldanix.Common.Guard.VerifyArgumentNotNull(rendition, "rendition");
                    Meldanix.Common.Guard.VerifyArgumentNotNull(page, "DocumentPage");
                    Meldanix.Common.Guard.VerifyArgumentNotNull(properties, "IGetPageProperties");

                    // Set the page
                    properties.GeneralProperties.DocumentPage = page;

                    using (DocumentProcessor dp = new DocumentProcessor(_sessionContext))
                    {
                        this._activeDocumentProcessor = dp;

                        return dp.GetPage(new RenditionContext(rendition), properties).PageData;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);

                // rethrow the error
                throw;
            }
            finally
            {
                this._activeDocumentProcessor = null;
            }
        }

        /// <summary>
        /// Returns a PageData structure containing a stream to a page of the document
        /// </summary>
        /// <param name="rendition">current rendition</param>
        /// <param name="page">document page to retrieve</param>
        /// <param name="properties">properties used for rendering</param>
        /// <returns>PageData structure</returns>
        public PageData GetPage(Rendition rendition, long page, IGetPageProperties properties)
        {
            return GetPage(new RenditionContext(rendition), page, properties);
        }

        public PageData GetPage(IRenditionContext renditionContext, long page, IGetPageProperties properties)
        {
            // These guards run before the try block, so argument errors are not written to the
            // error viewer.
            Meldanix.Common.Guard.VerifyArgumentNotNull(renditionContext, "renditionContext");
            Meldanix.Common.Guard.VerifyArgumentNotNull(properties, "IGetPageProperties");

            try
            {
                using (SetImageCompression(properties.ImageProperties.CompressionQuality))
                using (renditionContext.OverrideTextEncoding(properties.TextProperties.TextEncoding))
                using (DocumentProcessor dp = new DocumentProcessor(_sessionContext))
                {
                    this._activeDocumentProcessor = dp;
                    // The page number is written into the caller's properties object and stays set
                    // after the call.
                    properties.GeneralProperties.PageNumber = page;

                    return dp.GetPage(renditionContext, properties).PageData;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);

                // rethrow the error
                throw;
            }
            finally
            {
                this._activeDocumentProcessor = null;
            }
        }

        /// <summary>
        /// Retrieves a list of page data structures containing streams to pages of the document
        /// </summary>
        /// <param name="rendition">current rendition</param>
        /// <param name="pageRanges">range set of pages to print</param>
        /// <param name="properties">value containing new image properties</param>
        /// <returns>PageDataList class</returns>
        public PageDataList GetPages(Rendition rendition, PageRangeSet pageRanges, IGetPageProperties properties)
        {
            PageDataList pdl = new PageDataList();
            // UseTiffInfoCache is forced on for this call and restored in the finally block, so
            // the caller's properties object keeps its original value.
            bool oldVal = properties.ImageProperties.UseTiffInfoCache; // restore end of routine
            
            try
            {
                using (SetImageCompression(properties.ImageProperties.CompressionQuality))
                using (rendition.OverrideTextEncoding(properties.TextProperties.TextEncoding))
                using (DocumentProcessor dp = new DocumentProcessor(_sessionContext, true))
                {
                    // When retrieving pages use the info cache for more speed
                    properties.ImageProperties.UseTiffInfoCache = true;

                    this._activeDocumentProcessor = dp;

                    // TIFF output from a TIFF rendition is fetched as one multipage document and
                    // then split, instead of rendering each page on its own.
                    if ((rendition.DisplayType == DisplayType.FromTiff) && (properties.GeneralProperties.ContentType == ContentType.TiffImage))
                    {
                        IGetDocumentProperties docProps = new GetDocumentProperties();
                        // Page options are copied into document properties so the single document
                        // call renders with the same settings as per-page calls would.
                        docProps = FillDocumentPropertiesFromPageProperties(docProps, properties);
                        docProps.PageRanges = pageRanges;
                        using (PageData pd = dp.GetDocument(new RenditionContext(rendition), ContentType.TiffImage, docProps))
                        {
                            convertUnityFormPageDataToPagedPageDataList(pdl, pd, pageRanges);
                        }
                    }
                    else
                    {
                        // page thru the range set page by page
                        foreach (long index in pageRanges)
                        {
                            properties.GeneralProperties.PageNumber = index;
                            PageHandlerResults phr = dp.GetPage(new RenditionContext(rendition), properties);

                            // A page with no data ends the loop, so pages after the first missing
                            // one are never requested and the list can be shorter than the range.
                            if (phr.PageData == null)
                            {
                                break;
                            }
                            else
                            {
                                pdl.Add(phr.PageData);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                // On failure, pages already gathered are disposed and the list is emptied before
                // rethrowing, so the caller never receives open streams.
                cleanUpCollection(pdl);
                pdl.Clear();

                // rethrow the error
                throw;
            }
            finally
            {
               this._activeDocumentProcessor = null;
               properties.ImageProperties.UseTiffInfoCache = oldVal;
            }

            return pdl;
        }

        /// <summary>
        /// Retrieves a list of page data structures containing streams to pages of the document
        /// </summary>
        /// <param name="rendition">current rendition</param>
        /// <param name="pages">an indexable list of pages to print</param>
        /// <param name="properties">value containing new image properties</param>
        /// <returns>PageDataList class</returns>
        public PageDataList GetPages(Rendition rendition, DocumentPageList pages, IGetPageProperties properties)
        {
            PageDataList pdl = new PageDataList();
            bool oldVal = properties.ImageProperties.UseTiffInfoCache; // restore end of routine

            try
            {
                using (SetImageCompression(properties.ImageProperties.CompressionQuality))
                using (rendition.OverrideTextEncoding(properties.TextProperties.TextEncoding))
                using (DocumentProcessor dp = new DocumentProcessor(_sessionContext, true))
                {

                    properties.ImageProperties.UseTiffInfoCache = true;

                    this._activeDocumentProcessor = dp;

                    // page thru the range set page by page
                    foreach (DocumentPage page in pages)
                    {
                        properties.GeneralProperties.DocumentPage = page;
                        PageHandlerResults phr = dp.GetPage(new RenditionContext(rendition), properties);
                        // Unlike the range overload, a null page data is added here, so the list
                        // has one entry per requested page.
                        pdl.Add(phr.PageData);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                // Disposes each entry before clearing; the list can hold nulls from the loop
                // above.
                cleanUpCollection(pdl);
                pdl.Clear();

                // rethrow the error
                throw;
            }
            finally
            {
                this._activeDocumentProcessor = null;
                properties.ImageProperties.UseTiffInfoCache = oldVal;
            }

            return pdl;
        }

        /// <summary>
        /// returns a image from the designated page(s) of the document
        /// </summary>
        /// <param name="rendition">current rendition</param>
        /// <param name="page">the first page to return</param>
        /// <param name="properties">value containing new image properties</param>
        /// <param name="keepPageHandler">indicates if image should survive after pagehandler sessioncontext is disposed</param>
        /// <returns>Image class</returns>
        internal Meldanix.Drawing.IImage GetImage(Rendition rendition, long page, IGetPageProperties properties, bool keepPageHandler)
        {
            // ReturnPageType is changed to Image for this call only and restored in the finally
            // block.
            GetPageProperties.PageType pt = properties.ImageProperties.ReturnPageType;

            try
            {
                using (SetImageCompression(properties.ImageProperties.CompressionQuality))
                {
                    // check the inputs
                    Meldanix.Common.Guard.VerifyArgumentNotNull(rendition, "rendition");
                    Meldanix.Common.Guard.VerifyArgumentNotNull(properties, "IGetPageProperties");

                    // keepPageHandler is passed to the processor so the image can stay valid after
                    // the processor is disposed.
                    using (DocumentProcessor dp = new DocumentProcessor(_sessionContext, keepPageHandler))
                    {
                        properties.ImageProperties.ReturnPageType = GetPageProperties.PageType.Image;

                        this._activeDocumentProcessor = dp;
                        properties.GeneralProperties.PageNumber = page;

                        return dp.GetPage(new RenditionContext(rendition), properties).Image;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);

                // rethrow the error
                throw;
            }
            finally
            {
                this._activeDocumentProcessor = null;
                properties.ImageProperties.ReturnPageType = pt;
            }
        }

        /// <summary>
        /// returns a list of images from the designated page(s) of the document
        /// </summary>
        /// <param name="rendition">current rendition</param>
        /// <param name="pageCount">the maximum number of pages to examine</param>
        /// <param name="props">value containing new image properties</param>
        /// <returns>ImageList</returns>
        public Meldanix.Drawing.ImageList GetImages(Rendition rendition, int pageCount, IGetPageProperties props)
        {
            Meldanix.Drawing.ImageList imageList = new Meldanix.Drawing.ImageList();

            try
            {
                using (SetImageCompression(props.ImageProperties.CompressionQuality))
                using (DocumentProcessor dp = new DocumentProcessor(_sessionContext, true))
                {
                    // Pages are numbered from zero here; pageCount limits how many are requested,
                    // and a document with fewer pages may fail or return empty results.
                    for (int pageIndex = 0; pageIndex < pageCount; pageIndex++)
                    {
                        props.GeneralProperties.PageNumber = pageIndex;

                        // The results are disposed after the image is taken, so the image added
                        // here must not depend on them.
                        using (PageHandlerResults results = dp.GetPage( new RenditionContext( rendition ), props))
                        {
                            imageList.Add( results.Image );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                // Images already added are disposed before rethrowing so the partial list does not
                // leak.
                cleanUpCollection(imageList);
                imageList.Clear();

                // rethrow the error
                throw;
            }

            return imageList;
        }

        /// <summary>
        /// Gets two packages, one to archive unused Documents and one to archive used Documents
        /// </summary>
        /// <param name="renditionList">List of Rendition </param>
        /// <param name="packageProperties">The properties describing how the package works </param> 
        /// <returns>PageData structure</returns>
        public PageData GetPackagedDocuments(List<Rendition> renditionList, GetPackagedDocumentProperties packageProperties)
        {
            PageData pagedata = null;

            try
            {
                using (SetImageCompression(Meldanix.Drawing.ImageUtility.DefaultCompression))
                {
                    Meldanix.Common.Guard.VerifyArgumentNotNull(packageProperties, "You must specify GetPackagedDocumentProperties");

                    using (DocumentProcessor dp = new DocumentProcessor(_sessionContext))
                    {
                        this._activeDocumentProcessor = dp;

                        pagedata = dp.GetPackagedDocuments(renditionList, packageProperties);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);

                // rethrow the error
                throw;
            }
            finally
            {
                this._activeDocumentProcessor = null;
            }

            return pagedata;
        }
        #endregion

        #region Internal functions...

        public static void GetTransform(Session session, Rendition rend, TransformProperties transformProps)
        {
            using (DocumentProcessor dp = new DocumentProcessor(new SessionContext(session)))
            {
                dp.GetTransform(new RenditionContext(rend), transformProps);
            }
        }

        /// <summary>
        /// Performs a text-search query on the current document rendition.
        /// </summary>
        /// <param name="document">The current Document object containing the rendition to search.</param>
        /// <param name="caseSensitive">True for case-sensitive search, otherwise false.</param>
        /// <param name="wildCard">True for wildcard search, otherwise false.</param>
        /// <param name="searchString">The text search query string.</param>
        /// <returns>Returns one IndexSearchResults object which is possibly null.</returns>
        public ITextSearchResults TextSearch(Document document, bool caseSensitive, bool wildCard, string searchString)
        {
            // Null or empty search text returns null without touching the document.
            if (String.IsNullOrEmpty(searchString))
                return null;

            // Setup and use 'default' TextSearchProperties...
            TextSearchProperties searchProperties = new TextSearchProperties
                {
                    CaseSensitive = caseSensitive,
                    WildcardSearch = wildCard,
                    SearchString = searchString
                };

            // In this case we don't really care if they actually have privileges.. because they can
            //  already load the document ... so this doesn't expose anything more...
            ISecurityOverride sec = _sessionContext.Session.Security;
            List<DocumentPrivilege> priv = new List<DocumentPrivilege>();
            priv.Add(DocumentPrivilege.DPRIVREAD);
            priv.Add(DocumentPrivilege.DPRIVCONTENT);
            // Read and content privilege checks are skipped only for the duration of this search;
            // disposing the override ends it.
            using (sec.OverrideDocumentTypePrivilegeChecks(priv))
            {
                // Always searches the default rendition of the latest revision.
                return TextSearch(document.DefaultRenditionOfLatestRevision, searchProperties);
            }
        }
        
        /// <summary>
        /// Performs a text-search query on the current document rendition.
        /// </summary>
        /// <param name="rendition">The rendition to search.</param>
        /// <param name="props">Text search query properties.</param>
        /// <returns>Returns one IndexSearchResults object which is possibly null.</returns>
        public ITextSearchResults TextSearch(Rendition rendition, TextSearchProperties props)
        {
            using (DocumentProcessor dp = new DocumentProcessor(_sessionContext))
            {
                return dp.TextSearch( new RenditionContext(rendition), props );
            }
        }

        internal static void SetOverlayProperties(Session session, Rendition rendition, TextSearchProperties props)
        {
            // only set the margin information for overlay on
            if(props.GetPageProperties != null && props.GetPageProperties.OverlayProperties.OverlaySettings == OverlaySetting.OverlayOn)
            {
                // 1. get the overlay (Meldanix.Core.OverlayItem) from the document
                // 2. set the margins in the props object
                // 3. get this.Width/this.Height for overlay and set ImageWidth/ImageHeight
                // 4. get the dpi's from the overlay file...set them

                // 1.
                OverlayItem oi = rendition.Document.GetOverlayItem();

                // dont allow them to set overlayon if there is no overlay
                if(oi == null)
                    throw new System.InvalidOperationException("There are no overlay set for the document");

                // 2.
                props.LeftMargin =  oi.LeftMarginView;
                props.RightMargin = oi.RightMarginView;
                props.TopMargin = oi.TopMarginView;
                props.BottomMargin = oi.BottomMarginView;

                // 3.
                Meldanix.Drawing.BITMAPINFO ol = OverlayCache.GetOverlayInfo(session, oi.OverlayIDView, 0);
                // Width and height grow by the right and bottom margins only, as in the
                // cross-reference case.
                props.ImageWidth = ol.Header.Width + oi.RightMarginView;
                props.ImageHeight = ol.Header.Height + oi.BottomMarginView;

                // 4.
                Meldanix.Drawing.BITMAPINFOHEADER olH = OverlayCache.GetOverlayHeader(session, oi.OverlayIDView, 0);
                // The header's pixels-per-meter values are copied into the DPI properties without
                // conversion.
                props.XDPI = olH.XPelsPerMeter;
                props.YDPI = olH.YPelsPerMeter;
            }
        }

        #endregion

        #region Private functions...

        private CrossReferenceResults executeCrossReference(Document doc, long page, long xOffset, long yOffset, bool overlay, long targetDocumentTypeID)
        {
            // A document type with no cross-references gets empty results without creating a
            // processor.
            if (doc.DocumentType.GetCrossReferences(this._sessionContext.Session).Count < 1)
            {
                return new CrossReferenceResults();
            }

            CrossReferenceProperties crp = new CrossReferenceProperties();

            // target the parameter values:
            //   0 - no action
            //  >0 - target id
            //  <0 - blind any matching targets

            if (targetDocumentTypeID > 0)
            {
                crp.TargetDocumentTypeID = targetDocumentTypeID;
            }

            else
            {
                crp.XOffset = xOffset;
                crp.YOffset = yOffset;
                crp.PageNumber = page;
                
                if (overlay)
                {
                    OverlayItem oi = doc.GetOverlayItem();

                    // dont allow them to set overlayon if there is no overlay
                    if (oi == null)
                        throw new System.InvalidOperationException("There are no overlay set for the document");

                    // set the margins in the props object
                    crp.LeftMargin =  oi.LeftMarginView;
                    crp.RightMargin = oi.RightMarginView;
                    crp.TopMargin = oi.TopMarginView;
                    crp.BottomMargin = oi.BottomMarginView;

                    // Overlay info is read for the given page here, while SetOverlayProperties
                    // always reads page 0.
                    Meldanix.Drawing.BITMAPINFO ol = OverlayCache.GetOverlayInfo(this._sessionContext.Session, oi.OverlayIDView, page);
                    // The image size adds the right and bottom margins to the overlay size, for
                    // example a 1700 pixel wide overlay with a 50 pixel right margin gives 1750.
                    crp.ImageWidth = ol.Header.Width + oi.RightMarginView;
                    crp.ImageHeight = ol.Header.Height + oi.BottomMarginView;

                    Meldanix.Drawing.BITMAPINFOHEADER olH = OverlayCache.GetOverlayHeader(this._sessionContext.Session, oi.OverlayIDView, page);
                    // These are pixels-per-meter values from the bitmap header, stored into DPI
                    // properties unchanged.
                    crp.XDPI = olH.XPelsPerMeter;
                    crp.YDPI = olH.YPelsPerMeter;
                }
            }

            using (DocumentProcessor dp = new DocumentProcessor(this._sessionContext))
            {
                return dp.ExecuteCrossReference(new RenditionContext(doc.DefaultRenditionOfLatestRevision), crp);
            }
        }

        /// <summary>
        /// This function checks to see if the PageData structure passed in is a unity form(container for many pages).
        /// If so, it will convert the PageData structure which contains a unity form stream of pagedata, to a 
        /// list of individual memory based pages. This list is then returned in the same list as was passed in.
        /// </summary>
        /// <param name="pdl">Pagedata.PageDataList to be filled with PageData structure</param>
        /// <param name="pd">PageData structure to be examined and placed in above list.</param>
        private void convertUnityFormPageDataToPagedPageDataList(PageDataList pdl, PageData pd, PageRangeSet prs)
        {
            // An explicit all-pages set is replaced by the real range read from the stream, for
            // example a 5-page TIFF gives pages 0 to 4, so the loop below runs once for each page
            // present.
            if (prs.IsExplicitAllPages)
            {
                long pageCount = ImageUtilities.GetPageCount( pd.Stream );
                prs = PageRangeSet.FromPageRange( 0, pageCount - 1 );
            }

            // The source index counts separately from the page numbers in the range, because the
            // TIFF in pd holds only the pages that were requested, in order. Page numbers 3 and 7
            // read frames 0 and 1.
            long index = 0;

            // for every page in the range set
            foreach (long pageNum in prs)
            {
                // write the page out to a file
                string filename = Meldanix.Common.TempFileStorage.GetFullTempFileName(Meldanix.Common.Core.ExtensionString.tif);
                try
                {
                    using (Meldanix.Drawing.IImage i = Meldanix.Drawing.Image.FromStream(pd.Stream, 0, index))
                    {
                        Meldanix.Drawing.BITMAPINFOHEADER header = i.GetBitmapInfoHeader();
                        // Both axes are set to the larger resolution, so a 200 by 100
                        // pixels-per-meter page is saved at 200 by 200.
                        long resolution = System.Math.Max(header.XPelsPerMeter, header.YPelsPerMeter);

                        Meldanix.Drawing.ImageSaveProps sp = new Meldanix.Drawing.ImageSaveProps();
                        sp.FileType = Meldanix.Drawing.ImageFileType.FaxG42DPerPage;
                        sp.FileName = filename;
                        header.XPelsPerMeter = (int)resolution;
                        header.YPelsPerMeter = (int)resolution;
                        i.SaveToFile(sp);
                    }
                }
                catch
                {
                    if (System.IO.File.Exists(filename))
                        System.IO.File.Delete(filename);
                    throw;
                }

                index++;

                // create the object on the stream (caller responsible for cleanup) (delete the file when the stream closes)
                pdl.Add(PageData.CreatePageDataOnStream(new System.IO.FileStream(filename, System.IO.FileMode.Open,
                    System.IO.FileAccess.Read, System.IO.FileShare.Read, 4096, System.IO.FileOptions.DeleteOnClose),
                    Meldanix.Common.Core.ExtensionString.tif));
            }
        }

        /// <summary>
        /// Determines if the given page can be returned as a raw image or not
        /// </summary>
        ///<param name="session">current session</param>
        ///<param name="rendition">current rendition</param>
        ///<param name="docPage">the current document page</param>
        ///<param name="stream">the page stream</param>
        ///<param name="properties">properties used for rendering</param>
        ///<param name="pageCount">if the image can be returned as an image, this will be
        ///the number of pages that will be returned, if no page, 0 is returned
        ///it is passed out regardless if it can be returned as an image or not, if it can't be returned as an image its value should0</param>
        ///<returns>true if the image can be returned as an image, false otherwise</returns>
        public bool CanReturnAsRawImage(Session session, Rendition rendition, DocumentPage docPage, System.IO.Stream stream, IGetPageProperties properties, long physicalPage, out long pageCount)
        {
            // A fresh image page handler is built with its own session context from the session
            // given, not from this instance's context.
            using( ImagePageHandler dp = new ImagePageHandler( new SessionContext( session ), new RenditionContext( rendition ) ) )
            {
                return dp.CanReturnAsRawImage(session, rendition, docPage, stream, properties, physicalPage, out pageCount);
            }
        }

        public bool IndividualPageConversionSupported(Rendition rendition, ContentType contentType)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(rendition, "rendition");

            using (DocumentProcessor dp = new DocumentProcessor(_sessionContext))
            {
                return dp.IndividualPageConversionSupported(new RenditionContext(rendition), contentType);
            }
        }

        #endregion

        #region Images...

        ///<summary>
        /// Opens the given jpeg and returns a base64 string of its value
        ///</summary>
        ///<param name="stream">stream containing the image to convert to base64</param>
        ///<returns>a base64 string representation of the image</returns>
        private static string streamTo64(System.IO.Stream stream)
        {
            // convert the image into a base64 stream
            byte[] jpegBits = new byte[stream.Length];
            // Reads the whole stream in one call from its current position; a null stream, which
            // staple returns for other document IDs, throws here.
            stream.Read(jpegBits, 0, jpegBits.Length);

            return Convert.ToBase64String(jpegBits);
        }

        /// <summary>
        /// Bitmap icon IDs served with a built-in staple image (BitmapIconUtility passes 8 and 9).
        /// </summary>
        private enum DocumentID : long
        {
            Redaction = 8,
            Note_Redaction = 9,
        }

        /// <summary>
        /// Returns the staple image
        /// </summary>
        /// <param name="docId">Given Document ID</param>
        /// <returns>The stapling image</returns>
        public static System.IO.Stream staple(long docId)
        {
            string[] names = Assembly.GetExecutingAssembly().GetManifestResourceNames();

            System.IO.Stream stapleStream = null;
            // Only the two redaction IDs have a staple image; every other ID gets null.
            if (docId == (long)DocumentID.Redaction)
            {
                stapleStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Meldanix.Core.PageHandler.Staple 32x32.png");
            }
            else if (docId == (long)DocumentID.Note_Redaction)
            {
                stapleStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Meldanix.Core.PageHandler.backstaple 32x32.png");
            }

            return stapleStream;
        }
        /// <summary>
        /// Returns the base 64 string representation of the current staple header image
        /// </summary>
        /// <param name="docID">The document ID for the staple header image</param>
        /// <returns>the base 64 string representation of the current staple header image</returns>
        public static string StapleString(long docID)
        {
            return streamTo64(DocumentDataProvider.staple(docID));
        }

        #endregion

        #region Private helpers

        /// <summary>
        /// Disposes every item but does not clear the list; the callers clear it afterwards.
        /// </summary>
        private void cleanUpCollection(IEnumerable<IDisposable> list)
        {
            foreach (IDisposable o in list)
            {
                o.Dispose();
            }
        }

        /// <summary>
        /// Takes a IGetDocumentProperties and a IGetPageProperties and fills a IGetPageProperties object with the
        /// values.
        /// </summary>
        /// <param name="contentType">The desired content type of the resulting page properties object.</param>
        /// <param name="props">The document properties to fill the page properties from.</param>
        /// <param name="pageProps">The page properties to fill from document properties.</param>
        /// <returns>A IGetPageProperties that contains the filled properties.</returns>
        private static IGetPageProperties FillPagePropertiesFromDocumentProperties(ContentType contentType, IGetDocumentProperties props, IGetPageProperties pageProps)
        {
            pageProps.GeneralProperties.ContentType = contentType;

            // Fill GeneralProperties
            pageProps.GeneralProperties.PageSectionExtent = props.PageSectionExtent;
            pageProps.GeneralProperties.RenderNoteAnnotations = props.RenderNoteAnnotations;
            pageProps.GeneralProperties.RenderNoteText = props.RenderNoteText;
            pageProps.GeneralProperties.ForceToBackingFileStream = props.ForceToBackingFileStream;
            pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream = props.TakeOwnershipOfBackingFileStream;
            pageProps.GeneralProperties.PDFProperties = props.PDFProperties;
            pageProps.GeneralProperties.ForPrinting = props.Print;

            // Fill OverlayProperties
            pageProps.OverlayProperties.OverlaySettings = props.OverlaySettings;
            pageProps.OverlayProperties.OverlayAllPages = props.OverlayAllPages;

            // Fill TextProperties
            pageProps.TextProperties.ConvertSpaceToTab = props.ConvertSpaceToTab;
            pageProps.TextProperties.MakeOneParagraph = props.ConvertToSingleParagraph;
            pageProps.TextProperties.RemoveHeaderLine = props.RemoveHeaderLine;
            pageProps.TextProperties.RemoveFooterLine = props.RemoveFooterLine;
            pageProps.TextProperties.SpaceToTabCount = props.SpaceToTabCount;
            pageProps.TextProperties.PreserveFormFeeds = props.PreserveFormFeeds;
            pageProps.TextProperties.AutonomyFullTextProperties = props.AutonomyFullTextProperties;

            // Fill ImageProperties
            if (props.RequestedEncoding != null)
            {
                pageProps.TextProperties.RequestedEncoding = props.RequestedEncoding;
            }
            pageProps.ImageProperties.RenderingStrategy = props.RenderingStrategy;
            pageProps.ImageProperties.CompressionQuality = props.CompressionQuality;
            pageProps.ImageProperties.RenderImageMasks = props.RenderImageMasks;
            pageProps.ImageProperties.DotsPerInch = props.DotsPerInch;
            pageProps.ImageProperties.ResizeInformation = props.ResizeInformation;

            // Fill HtmlProperties
            pageProps.HtmlProperties.HtmlCssMediaOption = props.HtmlCssMediaOption;

            // Fill PageProperties
            if (props.PageRanges == null)
            {
                props.PageRanges = PageRangeSet.AllPages();
            }

            return pageProps;
        }

        /// <summary>
        /// Takes a IGetDocumentProperties and a IGetPageProperties and fills a IGetDocumentProperties object with the
        /// values.
        /// </summary>
        /// <param name="props">The desired document properties that will be filled.</param>
        /// <param name="pageProps">The page properties from which the IGetDocumentProperties will be filled from.</param>
        /// <returns>A IGetDocumentProperties that contains the filled properties.</returns>
        private static IGetDocumentProperties FillDocumentPropertiesFromPageProperties(IGetDocumentProperties props, IGetPageProperties pageProps)
        {
            // Fill GeneralProperties
            props.PageSectionExtent = pageProps.GeneralProperties.PageSectionExtent;
            props.RenderNoteAnnotations = pageProps.GeneralProperties.RenderNoteAnnotations;
            props.RenderNoteText = pageProps.GeneralProperties.RenderNoteText;
            props.ForceToBackingFileStream = pageProps.GeneralProperties.ForceToBackingFileStream;
            props.TakeOwnershipOfBackingFileStream = pageProps.GeneralProperties.TakeOwnershipOfBackingFileStream;
            props.PDFProperties = pageProps.GeneralProperties.PDFProperties;
            props.Print = pageProps.GeneralProperties.ForPrinting;

            // Fill OverlayProperties
            props.OverlaySettings = pageProps.OverlayProperties.OverlaySettings;
            props.OverlayAllPages = pageProps.OverlayProperties.OverlayAllPages;

            // Fill TextProperties
            props.ConvertSpaceToTab = pageProps.TextProperties.ConvertSpaceToTab;
            props.ConvertToSingleParagraph = pageProps.TextProperties.MakeOneParagraph;
            props.RemoveHeaderLine = pageProps.TextProperties.RemoveHeaderLine;
            props.RemoveFooterLine = pageProps.TextProperties.RemoveFooterLine;
            props.SpaceToTabCount = pageProps.TextProperties.SpaceToTabCount;
            props.PreserveFormFeeds = pageProps.TextProperties.PreserveFormFeeds;
            props.AutonomyFullTextProperties = pageProps.TextProperties.AutonomyFullTextProperties;
            if (pageProps.TextProperties.RequestedEncoding != null)
            {
                props.RequestedEncoding = pageProps.TextProperties.RequestedEncoding;
            }

            // Fill ImageProperties
            props.RenderingStrategy = pageProps.ImageProperties.RenderingStrategy;
            props.CompressionQuality = pageProps.ImageProperties.CompressionQuality;
            props.RenderImageMasks = pageProps.ImageProperties.RenderImageMasks;
            props.DotsPerInch = pageProps.ImageProperties.DotsPerInch;

            // Fill HtmlProperties
            props.HtmlCssMediaOption = pageProps.HtmlProperties.HtmlCssMediaOption;

            // Fill PageProperties
            if (props.PageRanges == null)
            {
                props.PageRanges = PageRangeSet.AllPages();
            }

            return props;
        }

        #endregion

        #region Nested classes

        private partial class HTMLFormPageHandler : PageHandler
        {
            /// <summary>
            /// Page handler for HTML, MHT and electronic forms. The content is rendered once as a
            /// single document and then, if requested, converted to an image or PDF.
            /// </summary>
            public HTMLFormPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(
                    sessionContext,
                    renditionContext,
                    new ContentType[]
                        {
                            ContentType.TextHtml, ContentType.TiffImage, ContentType.FaxImage,
                            ContentType.BmpImage, ContentType.JpegImage, ContentType.PngImage,
                            ContentType.PDF
                        }
                    )
            {
                // The handler always works from document page context zero, whatever page number
                // is requested.
                _page = _renditionContext.GetDocumentPageContext(0);
            }

            private IDocumentPageContext _page;

            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                // Every page number above zero returns empty results, so the rendered form is
                // always served as page zero; a null page number counts as zero through
                // GetValueOrDefault and renders.
                if ((properties.GeneralProperties.PageNumber.GetValueOrDefault() > 0) && (properties.GeneralProperties.PageNumber != null))
                {
                    return new PageHandlerResults();
                }
                else
                {
                    HTMLPageParameters hpp = new HTMLPageParameters();
                    hpp.GetPageProperties = properties;

                    getPage(hpp);
                    
                    return hpp.Results;
                }

            }

            private void getPage(HTMLPageParameters threadParams)
            {
                try
                {
                    IGetPageProperties properties = threadParams.GetPageProperties;
                    properties.HtmlProperties.ImageType = _page.ImageType;

                    Meldanix.Core.PageHandler.Context.Interfaces.IHtmlFormRenderer hfr = _sessionContext.GetHtmlFormRenderer(this._renditionContext, this._page, properties);

                    // MHT is checked before the electronic form test, so an MHT page is rendered
                    // as MHT even if the renderer reports an electronic form.
                    if (_page.IsMHT)
                    {
                        threadParams.Results = hfr.RenderMhtDocument();
                    }
                    else if (hfr.IsEForm)
                    {
                        threadParams.Results = hfr.RenderElectronicFormDocument();
                    }
                    else
                    {
                        threadParams.Results = hfr.RenderHtmlDocument();
                    }

                    Meldanix.Core.PageHandler.Context.Interfaces.IFileTypeContext ftc = _sessionContext.GetFileTypeContext(Meldanix.FileTypes.HTML_FILE_HTMLFILE);
                    Meldanix.Rendering.Convertors.IConverter converter = Meldanix.Rendering.Convertors.ConverterFactory.GetConverter(ftc.DisplayType, ftc.FileTypeID);
                    Meldanix.Rendering.Convertors.ConversionProperties convProps = getConversionPropertiesHTML(properties);

                    if (isImageContentTypeRequested(properties))
                    {
                        using (System.IO.Stream pageStream = converter.ConvertTo(threadParams.Results.PageData.Stream, Meldanix.Rendering.Convertors.TargetFileType.Image, convProps))
                        {
                            // A failed conversion is only logged here; the page count call below
                            // then gets a null stream, and any exception it raises is caught and
                            // logged by the outer handler.
                            if (pageStream == null)
                                Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Image conversion failed for Document {0}", _renditionContext.Document.ID), Microsoft.Extensions.Logging.LogLevel.Error);
                            long pageCount = ImageUtilities.GetPageCount(pageStream);

                            string contentType = null, extension = null;
                            ImageFileType imageFileType = ImageFileType.Tiff;
                            ImageSaveProps saveProps = new ImageSaveProps
                                                         {
                                                             FileType = imageFileType,
                                                             CompressionQuality = properties.ImageProperties.CompressionQuality,
                                                             JPEGTIFFSystemSetting = false
                                                         };

                            for (long pageIndex = 0; pageIndex < pageCount; pageIndex++)
                            {
                                using (Meldanix.Drawing.IImage tempImage = Meldanix.Drawing.Image.FromStream(pageStream, 0, pageIndex, true))
                                {
                                    // Pages that fail to load are skipped, so the saved file can
                                    // hold fewer pages than pageCount.
                                    if (tempImage == null)
                                        continue;

                                    // The output file type, content type, extension and temp file
                                    // name are fixed from the first page only; later pages are
                                    // saved with the same settings, and on the first page
                                    // ContentType is forced to TiffImage before the type is
                                    // chosen.
                                    if (pageIndex == 0)
                                    {
                                        properties.GeneralProperties.ContentType = ContentType.TiffImage;
                                        imageFileType = ImageUtilities.DetermineOutputImageFileType(properties, tempImage, out contentType, out extension);
                                        saveProps.FileType = imageFileType;
                                        saveProps.FileName = Meldanix.Common.TempFileStorage.GetFullTempFileName(extension);
                                    }

                                    using (Meldanix.Drawing.IImage finalImage = this.performImageManipulations(tempImage, _page, properties))
                                    {
                                        finalImage.SaveToFile(saveProps);
                                    }
                                }
                            }
                            threadParams.Results.PageData.GeneralProperties.Extension = extension;
                            threadParams.Results.PageData.GeneralProperties.ContentType = contentType;
                            threadParams.Results.PageData.Stream.Dispose();
                            // The converted image stream is disposed when this using block ends,
                            // so the page data is replaced by a stream over the temp file written
                            // above; DeleteOnClose removes that file when the caller closes the
                            // stream. If no page was saved, saveProps.FileName is still null here.
                            threadParams.Results.PageData.Stream = new System.IO.FileStream(
                                saveProps.FileName
                                , System.IO.FileMode.OpenOrCreate
                                , System.IO.FileAccess.ReadWrite
                                , System.IO.FileShare.None
                                , 4096
                                , System.IO.FileOptions.DeleteOnClose);
                        }
                    }
                    else if (properties.GeneralProperties.ContentType == ContentType.PDF)
                    {
                        // This stream is not wrapped in using because it becomes the returned page
                        // data's stream and the caller owns it from then on.
                        System.IO.Stream pageStream = converter.ConvertTo(threadParams.Results.PageData.Stream, Meldanix.Rendering.Convertors.TargetFileType.Pdf, convProps);
                        // On failure the error is logged and the null stream is still stored as
                        // the result stream.
                        if (pageStream == null)
                            Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("PDF conversion failed for Document {0}", _renditionContext.Document.ID), Microsoft.Extensions.Logging.LogLevel.Error);

                        // The rendered HTML stream is disposed before it is replaced, so only the
                        // converted stream stays open.
                        threadParams.Results.PageData.Stream.Dispose();
                        threadParams.Results.PageData.Stream = pageStream;
                        threadParams.Results.PageData.GeneralProperties.Extension = Meldanix.Common.Core.ExtensionString.pdf;
                        threadParams.Results.PageData.GeneralProperties.ContentType = _sessionContext.GetContentType(Meldanix.FileTypes.PDF_FILE_PDFFILE);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and rethrown, so GetPage never returns results that
                    // are null or only partly converted.
                    Meldanix.Logging.ErrorViewerWriter.Write(ex);
                    throw;
                }
            }
        }


        #endregion

    }
}
