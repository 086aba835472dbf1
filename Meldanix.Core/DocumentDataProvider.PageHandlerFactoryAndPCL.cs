/*
 * Chooses a page handler for a rendition and implements the handler for print-stream formats such
 * as PCL, which hands parsing, rendering, text search and cross-referencing to native exports.
 * GetPageHandler first applies license checks, then maps the display type to a handler class; for
 * CAD and FOCUS file types the display type is overridden, and for some display types the file
 * type or requested content type also decides. The PCL handler treats the whole stream as the
 * rendition's first DocumentPage, counts its pages natively when the stored count is zero, and
 * saves that count. Per-page offset, font and orientation arrays are cached per data source under
 * a key built from the document and rendition IDs. They are copied into scratch arrays before a
 * native call and merged back after rendering, so later calls start from the stored values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement;
using StreamCallbacks = Meldanix.Core.PlatterManagement.StreamCallbacks;
using Meldanix.Core.Text;
using Meldanix.Drawing;
using Meldanix.Logging;
using Schema = FenteLor;

namespace Meldanix.Core
{
    public sealed partial class DocumentDataProvider
    {
        private static partial class PageHandlerFactory
        {
            /// <summary>
            /// Returns a new handler for the rendition and never returns null: every path through
            /// the switch assigns one, and unmatched display types fall to DefaultPageHandler.
            /// Licensing exceptions are thrown before any handler is built.
            /// </summary>
            internal static DocumentDataProvider.PageHandler GetPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext, ContentType contentType)
            {
                long documentTypeID = renditionContext.DocumentTypeID;
                FileTypes fileTypeID = renditionContext.FileTypeID;
                DisplayType displayType = renditionContext.DisplayType;
                // License restrictions are checked only for document type IDs of 0 or above 100,
                // so IDs from 1 to 100 skip the data source's system properties entirely.
                if (documentTypeID > 100L || documentTypeID == 0L)
                {
                    SystemProperties systemProperties = SystemProperties.GetSystemProperties(sessionContext.Session.DataSourceName);
                    // A COLD-only license rejects document type 0 even when its display type is
                    // COLD, so this test must come before the display-type test below.
                    if (systemProperties.IsCOLDOnly && documentTypeID == 0L)
                    {
                        throw new InvalidOperationException("Database is licensed for COLD only. This document cannot be rendered.");
                    }
                    if (systemProperties.IsCOLDOnly && displayType != DisplayType.COLD)
                    {
                        throw new InvalidOperationException("Database is licensed for COLD only. This document cannot be rendered.");
                    }
                    // An Imaging-only license accepts only the Imaging display type; both license
                    // flags are read from the session's data source.
                    if (systemProperties.IsImagingOnly && displayType != DisplayType.Imaging)
                    {
                        throw new InvalidOperationException("Database is licensed for Imaging only. This document cannot be rendered.");
                    }
                }
                DocumentDataProvider.PageHandler pageHandler = null;
                // The file type overrides the display type only after the license checks, so those
                // checks always see the rendition's original display type. A FOCUS file therefore
                // ends up in the PDF handler branch below.
                if (fileTypeID == FileTypes.CAD)
                {
                    displayType = DisplayType.CAD;
                }
                else if (fileTypeID == FileTypes.FOCUS)
                {
                    displayType = DisplayType.FOCUS;
                }
                switch (displayType)
                {
                    case DisplayType.COLD:
                        pageHandler = new DocumentDataProvider.TextPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.Imaging:
                        // The IRD handler is used only when both document type 29 and the IRDImage
                        // content type match; any other Imaging request, including document type
                        // 29 with another content type, gets the ordinary image handler.
                        if (documentTypeID == 29L && contentType == ContentType.IRDImage)
                        {
                            pageHandler = new DocumentDataProvider.IRDPageHandler(sessionContext, renditionContext);
                            break;
                        }
                        pageHandler = new DocumentDataProvider.ImagePageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.FormBrowser:
                    case DisplayType.HtmlBrowser:
                    case DisplayType.MarkupRenderer:
                    case DisplayType.DocumentHtmlDocumentRenderer:
                        // Four browser-style display types share one HTML form handler; HTML and
                        // XML files under the OleDoc, Native and OfficeDocument types are sent to
                        // the same handler below.
                        pageHandler = new DocumentDataProvider.HTMLFormPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.UnityForm:
                        pageHandler = new DocumentDataProvider.UnityFormHtmlPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.DynamicDocument:
                        pageHandler = new DocumentDataProvider.DynamicDocPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.PCL:
                    case DisplayType.CalsTableRenderer:
                    case DisplayType.Metacode:
                    case DisplayType.LineData:
                    case DisplayType.PostScript:
                    case DisplayType.XeroxLCDS:
                    case DisplayType.PrintStream:
                        // All of these print-stream display types share PCLPageHandler, which
                        // always produces TIFF pages.
                        pageHandler = new DocumentDataProvider.PCLPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.JDEBrowser:
                        pageHandler = new DocumentDataProvider.DJDEPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.AFP:
                        pageHandler = new DocumentDataProvider.AFPPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.XML:
                    case DisplayType.FDF:
                    case DisplayType.InteractiveFormsXml:
                        pageHandler = new DocumentDataProvider.XMLPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.DICOM:
                        pageHandler = new DocumentDataProvider.DICOMPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.VNA_DICOM:
                        pageHandler = new DocumentDataProvider.VNADICOMPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.OleDoc:
                    case DisplayType.Native:
                    case DisplayType.OfficeDocument:
                        // For OleDoc, Native and OfficeDocument display types the file type picks
                        // the handler: HTML and XML go to the HTML form handler, the listed
                        // Office-style formats to the OLE active-page handler, PDF to the PDF
                        // handler, and anything else to the default handler.
                        switch (fileTypeID)
                        {
                            case FileTypes.HTML:
                            case FileTypes.XML:
                                pageHandler = new DocumentDataProvider.HTMLFormPageHandler(sessionContext, renditionContext);
                                break;
                            case FileTypes.MICROSOFTWORD:
                            case FileTypes.MICROSOFTEXCEL:
                            case FileTypes.RICHTEXT:
                            case FileTypes.MICROSOFTPOWERPOINT:
                            case FileTypes.HYPERMETAFILE:
                            case FileTypes.MICROSOFTVISIO:
                                pageHandler = new DocumentDataProvider.OleActivePagePageHandler(sessionContext, renditionContext);
                                break;
                            case FileTypes.PDF:
                                pageHandler = new DocumentDataProvider.PDFPageHandler(sessionContext, renditionContext);
                                break;
                            default:
                                pageHandler = new DocumentDataProvider.DefaultPageHandler(sessionContext, renditionContext);
                                break;
                        }
                        break;
                    case DisplayType.ActiveDocument:
                        pageHandler = new DocumentDataProvider.OleActivePagePageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.PDF:
                    case DisplayType.FOCUS:
                        pageHandler = new DocumentDataProvider.PDFPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.Mediastream:
                        pageHandler = new DocumentDataProvider.MediaStreamPageHandler(sessionContext, renditionContext);
                        break;
                    case DisplayType.AutoCAD:
                    case DisplayType.CADHtmlViewer:
                    case DisplayType.DWF:
                        // The CAD viewer handler is used only when the caller did not ask for DWG
                        // content and the rendition's file type is not set to use an external
                        // viewer. If either condition fails, the default handler serves the file
                        // instead.
                        if (contentType != ContentType.DWG && !renditionContext.Rendition.FileType.UseExternalViewer)
                        {
                            pageHandler = new DocumentDataProvider.CADDocumentPageHandler(sessionContext, renditionContext);
                        }
                        else
                        {
                            pageHandler = new DocumentDataProvider.DefaultPageHandler(sessionContext, renditionContext);
                        }
                        break;
                    case DisplayType.FileShareLibrary:
                        // File share library entries get a placeholder handler rather than one
                        // that reads page content.
                        pageHandler = new DocumentDataProvider.PlaceholderPageHandler(sessionContext, renditionContext);
                        break;
                    default:
                        pageHandler = new DocumentDataProvider.DefaultPageHandler(sessionContext, renditionContext);
                        break;
                }
                return pageHandler;
            }
        }

        private partial class PCLPageHandler : DocumentDataProvider.PageHandler
        {
            /// <summary>
            /// The handler renders pages as TIFF images.
            /// </summary>
            public PCLPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, ContentType.TiffImage)
            {
            }

            /// <summary>
            /// Result code compared against RenderPage's return in getRenderedPage, where it yields
            /// an empty result instead of an exception. It is also passed to ThrowPCLError when the
            /// stream or image library cannot be obtained.
            /// </summary>
            public const int E_FAIL = -2147467259;
            /// <summary>
            /// Cache keys take the document ID and rendition ID; for document 42 and rendition 3
            /// the offset, font and orientation keys are "42-3", "42-3-F" and "42-3-P". All three
            /// kinds share one CacheMap and are told apart only by these suffixes.
            /// </summary>
            private const string PCLDocIDFormat = "{0}-{1}";
            private const string PCLFontIDFormat = "{0}-{1}-F";
            private const string PCLPageOrientationIDFormat = "{0}-{1}-P";
            /// <summary>
            /// Parsing flags passed to every native call through the marshal package. setFlags only
            /// ever adds to them, and HasImageOverlay can set or clear its bit, so the value
            /// persists for the handler's lifetime.
            /// </summary>
            private DocumentDataProvider.PCLPageHandler.PCLParsingFlags _parsingFlags;

            /// <summary>
            /// Native renderer that writes one page to the given TIFF path. The three arrays are
            /// marshalled in and out, so values the native side fills in are copied back into the
            /// managed arrays after the call. A zero return means success.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("OBCorePCL.dll", EntryPoint = "RenderPage", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            private static extern int RenderPage(string _szOutputFilename, Meldanix.Core.PlatterManagement.StreamCallbacks.PageHandlerMarshalPackage _marshalPackage, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lOffsets, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lFonts, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lPageorientation);

            /// <summary>
            /// Native search that returns a hit count and a pointer to a block of PCLSearchHit
            /// records. TextSearch copies those records out and frees the block.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("OBCorePCL.dll", EntryPoint = "TextSearch", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern int TextSearch(string _szSearchString, Meldanix.Core.PlatterManagement.StreamCallbacks.PageHandlerMarshalPackage _marshalPackage, out int pNumHits, out System.IntPtr ppSearchHits, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lOffsets, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lFonts, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lPageorientation);

            /// <summary>
            /// Native cross-reference lookup that writes its result text into the StringBuilder;
            /// CrossReference allocates the builder with a capacity of 256.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("OBCorePCL.dll", EntryPoint = "CrossReference", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern int CrossReference(Meldanix.Core.PlatterManagement.StreamCallbacks.PageHandlerMarshalPackage _marshalPackage, System.Text.StringBuilder szOutString, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lOffsets, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lFonts, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] long[] _lPageorientation);

            /// <summary>
            /// Native page count; getAndUpdatePageCount treats a return of -1 as an invalid
            /// document.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("OBCorePCL.dll", EntryPoint = "CountPages", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern int CountPages(Meldanix.Core.PlatterManagement.StreamCallbacks.PageHandlerMarshalPackage _marshalPackage);

            /// <summary>
            /// Writes the five version parts of the native library through the pointers, in the
            /// same order as CheckVersion's parameters.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("OBCorePCL.dll", EntryPoint = "GetDLLVersion", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern unsafe void GetDLLVersion(int* pMajor, int* pMinor, int* pIncr, int* build, int* subBuild);

            /// <summary>
            /// Loads the imaging library by path; getRenderedPage calls it with bForceInit false
            /// before every render and treats -1 as failure.
            /// </summary>
            [System.Runtime.InteropServices.DllImport("OBCorePCL.dll", EntryPoint = "LoadObImgLib", CharSet = System.Runtime.InteropServices.CharSet.Unicode, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
            internal static extern int LoadObImgLib(string _szObImgLibPath, bool bForceInit);

            /// <summary>
            /// Reads and writes the overlay bit of _parsingFlags; the false branch ANDs the flags
            /// with a complement mask so every other flag is kept.
            /// </summary>
            public bool HasImageOverlay
            {
                get
                {
                    return ((Enum)this._parsingFlags).HasFlag(DocumentDataProvider.PCLPageHandler.PCLParsingFlags.HASIMAGEOVERLAY);
                }
                set
                {
                    if (value)
                    {
                        this._parsingFlags |= DocumentDataProvider.PCLPageHandler.PCLParsingFlags.HASIMAGEOVERLAY;
                    }
                    else
                    {
                        this._parsingFlags &= (DocumentDataProvider.PCLPageHandler.PCLParsingFlags)~4L;
                    }
                }
            }

            /// <summary>
            /// Raw stored bytes are returned only when native format is requested and the session's
            /// security overrides native-format restrictions; every other request is rendered to
            /// TIFF.
            /// </summary>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                PageHandlerResults result;
                if (properties.GeneralProperties.ContentType == ContentType.NativeFormat && this._sessionContext.Session.Security.IsNativeFormatSecurityOveridden())
                {
                    result = base.GetRawPageData(properties);
                }
                else
                {
                    result = this.getRenderedPage(properties);
                }
                return result;
            }

            /// <summary>
            /// Renders one page to a temporary TIFF file with the native library, then loads it as
            /// an image with the requested DPI. The whole stream is read from the rendition's first
            /// DocumentPage. Cached parse positions are passed into the render and merged back into
            /// the cache afterwards.
            /// </summary>
            private PageHandlerResults getRenderedPage(IGetPageProperties properties)
            {
                DocumentPage page = this._renditionContext.Rendition.Pages[0];
                this.setFlags();
                string tempFileName = TempFileStorage.GetFullTempFileName(ExtensionString.tiff);
                // The requested page number defaults to 1 and is shifted up by one here; it is
                // used only to size the scratch arrays below.
                long pageNumber = properties.GeneralProperties.PageNumber.GetValueOrDefault(1L) + 1L;
                // The image library must load before RenderPage is called; a -1 result throws with
                // E_FAIL.
                if (DocumentDataProvider.PCLPageHandler.LoadObImgLib(OBIMGLIBNative.LibraryName, false) == -1)
                {
                    this.ThrowPCLError(DocumentDataProvider.PCLPageHandler.E_FAIL);
                }
                using (Stream fullFileStreamNoTemp = base.getFullFileStreamNoTemp(page))
                {
                    if (fullFileStreamNoTemp == null)
                    {
                        this.ThrowPCLError(DocumentDataProvider.PCLPageHandler.E_FAIL);
                    }
                    StreamCallbacks.PMStreamCallbacks pmstreamCallbacks = new StreamCallbacks.PMStreamCallbacks(fullFileStreamNoTemp);
                    // The marshal package wraps the stream callbacks with the page, request
                    // properties and current parsing flags; it is the handle every native call in
                    // this class receives.
                    StreamCallbacks.PageHandlerMarshalPackage pageHandlerMarshalPackage = pmstreamCallbacks.CreateMarshalPackageForPageHandler(page, properties, 1, (long)this._parsingFlags);
                    // A stored count of zero means the stream has not been counted yet. The native
                    // count is saved to the page and the database, then pushed into the package so
                    // the render sees it.
                    if (page.PageCount == 0L)
                    {
                        page.PageCount = (long)this.getAndUpdatePageCount(pageHandlerMarshalPackage);
                        pageHandlerMarshalPackage.UpdatePageCount((int)page.PageCount);
                    }
                    // Sizes the scratch arrays to the requested page plus two, capped at the page
                    // count. For example, page 3 gives 3 + 1 + 1 = 5 entries, and a 4-page
                    // document caps that at 4.
                    long entryCount = pageNumber + 1L;
                    if (entryCount > page.PageCount)
                    {
                        entryCount = page.PageCount;
                    }
                    // The cached arrays are sized to the full page count when first created, while
                    // the scratch arrays hold only the prefix up to entryCount.
                    long[] offsetList = this.getOffsetList(this.makeListID(page.DocumentID, page.Rendition.ID), page.PageCount);
                    long[] offsets = new long[entryCount];
                    long[] fontList = this.getFontList(this.makeFontListID(page.DocumentID, page.Rendition.ID), page.PageCount);
                    long[] fonts = new long[entryCount];
                    long[] pageOrientationList = this.getPageOrientationList(this.makePageOrientationListID(page.DocumentID, page.Rendition.ID), page.PageCount);
                    long[] orientations = new long[entryCount];
                    // Each cached array is locked while its prefix is copied; the update methods
                    // lock the same arrays through SyncRoot, which for a .NET array is the array
                    // itself.
                    lock (offsetList)
                    {
                        for (int i = 0; i < offsets.Length; i++)
                        {
                            if (i >= page.PageCount)
                            {
                                break;
                            }
                            offsets[i] = offsetList[i];
                        }
                    }
                    lock (fontList)
                    {
                        for (int j = 0; j < fonts.Length; j++)
                        {
                            if (j >= page.PageCount)
                            {
                                break;
                            }
                            fonts[j] = fontList[j];
                        }
                    }
                    lock (pageOrientationList)
                    {
                        for (int k = 0; k < orientations.Length; k++)
                        {
                            if (k >= page.PageCount)
                            {
                                break;
                            }
                            orientations[k] = pageOrientationList[k];
                        }
                    }
                    // An exception from the native call is only logged, leaving renderResult at 0,
                    // so execution continues to open the TIFF file as if the render succeeded.
                    int renderResult = 0;
                    try
                    {
                        renderResult = DocumentDataProvider.PCLPageHandler.RenderPage(tempFileName, pageHandlerMarshalPackage, offsets, fonts, orientations);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    if (renderResult != 0)
                    {
                        // E_FAIL returns an empty result without throwing and without deleting the
                        // temporary file; any other non-zero code deletes the file if present and
                        // then throws.
                        if (renderResult == DocumentDataProvider.PCLPageHandler.E_FAIL)
                        {
                            return new PageHandlerResults();
                        }
                        if (File.Exists(tempFileName))
                        {
                            File.Delete(tempFileName);
                        }
                        this.ThrowPCLError(renderResult);
                    }
                    // Keeps the callback object reachable until the native render has returned, so
                    // the garbage collector cannot reclaim it while native code may still call
                    // into it.
                    GC.KeepAlive(pmstreamCallbacks);
                    // Merges the offsets, fonts and orientations the native render filled in back
                    // into the shared cache; this happens only after a zero result.
                    this.updateOffsetList(this.makeListID(page.DocumentID, page.Rendition.ID), offsets, page.PageCount);
                    this.updateFontList(this.makeFontListID(page.DocumentID, page.Rendition.ID), fonts, page.PageCount);
                    this.updatePageOrientationList(this.makePageOrientationListID(page.DocumentID, page.Rendition.ID), orientations, page.PageCount);
                }
                // DeleteOnClose removes the temporary TIFF when this stream is closed, so the
                // file's lifetime follows the image's stream.
                Meldanix.Drawing.IImage image = Meldanix.Drawing.Image.FromStream(new FileStream(tempFileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose));
                // A DotsPerInch of zero or less falls back to 96 for both axes.
                image.SetXDPI((long)((properties.ImageProperties.DotsPerInch > 0) ? properties.ImageProperties.DotsPerInch : 96));
                image.SetYDPI((long)((properties.ImageProperties.DotsPerInch > 0) ? properties.ImageProperties.DotsPerInch : 96));
                PageData pageData = image.SaveToPageData(ImageFileType.TIFF, ExtensionString.tiff, properties.GeneralProperties.ForceToBackingFileStream, properties.GeneralProperties.TakeOwnershipOfBackingFileStream);
                // The returned page number is the caller's original request (default 1), not the
                // shifted value used for sizing arrays.
                long requestedPageNumber = properties.GeneralProperties.PageNumber.GetValueOrDefault(1L);
                pageData.GeneralProperties.PageNumber = requestedPageNumber;
                pageData.GeneralProperties.ContentType = "image/tiff";
                return new PageHandlerResults(pageData);
            }

            /// <summary>
            /// Runs the native cross-reference for non-negative page numbers. If it produces text,
            /// a text cross-reference is executed on that text; otherwise the lookup falls back to
            /// the target document type.
            /// </summary>
            public override CrossReferenceResults CrossReference(CrossReferenceProperties properties)
            {
                this.setFlags();
                StringBuilder stringBuilder = new StringBuilder(256);
                // A page number of -1 or less skips the native call, leaves the builder empty, and
                // goes straight to the targeted document type lookup.
                if (properties.PageNumber > -1L)
                {
                    DocumentPage page = this._renditionContext.Rendition.Pages[0];
                    using (Stream fullFileStreamNoTemp = base.getFullFileStreamNoTemp(page))
                    {
                        if (fullFileStreamNoTemp == null)
                        {
                            this.ThrowPCLError(DocumentDataProvider.PCLPageHandler.E_FAIL);
                        }
                        StreamCallbacks.PMStreamCallbacks pmstreamCallbacks = new StreamCallbacks.PMStreamCallbacks(fullFileStreamNoTemp);
                        StreamCallbacks.PageHandlerMarshalPackage pageHandlerMarshalPackage = pmstreamCallbacks.CreateMarshalPackageForPageHandler(page, properties, 1, (long)this._parsingFlags);
                        if (page.PageCount == 0L)
                        {
                            page.PageCount = (long)this.getAndUpdatePageCount(pageHandlerMarshalPackage);
                            pageHandlerMarshalPackage.UpdatePageCount((int)page.PageCount);
                        }
                        // Unlike rendering, the cross-reference and search paths pass fresh zeroed
                        // arrays sized to the full page count and never read or update the cache.
                        long[] offsets = new long[page.PageCount];
                        long[] fonts = new long[page.PageCount];
                        long[] orientations = new long[page.PageCount];
                        int result = 0;
                        result = DocumentDataProvider.PCLPageHandler.CrossReference(pageHandlerMarshalPackage, stringBuilder, offsets, fonts, orientations);
                        if (result != 0)
                        {
                            this.ThrowPCLError(result);
                        }
                    }
                }
                // Whatever the native call wrote decides the path: non-empty text is
                // cross-referenced from offset 0, an empty builder uses
                // properties.TargetDocumentTypeID.
                if (!string.IsNullOrEmpty(stringBuilder.ToString()))
                {
                    return Meldanix.Core.CrossReference.ExecuteTextCrossReference(this._renditionContext.Rendition.Document, stringBuilder.ToString(), 0L);
                }
                return Meldanix.Core.CrossReference.ExecuteTargetedDocumentTypeCrossReference(this._renditionContext.Rendition.Document, properties.TargetDocumentTypeID);
            }

            /// <summary>
            /// Searches the whole stream natively, copies each returned hit record into managed
            /// objects, frees the native block, and wraps the hits as TextSearchItems with their
            /// position and size.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties)
            {
                this.setFlags();
                int hitCount = 0;
                IntPtr hitsPointer = IntPtr.Zero;
                int result = 0;
                DocumentPage page = this._renditionContext.Rendition.Pages[0];
                using (Stream fullFileStreamNoTemp = base.getFullFileStreamNoTemp(page))
                {
                    if (fullFileStreamNoTemp == null)
                    {
                        this.ThrowPCLError(DocumentDataProvider.PCLPageHandler.E_FAIL);
                    }
                    // Search options are combined as bit flags; wildcard and case-sensitive
                    // options can both be set. At most one of the number, form and dollar flags is
                    // added, and other search types add none.
                    DocumentDataProvider.PCLPageHandler.SearchParameters searchParameters = (DocumentDataProvider.PCLPageHandler.SearchParameters)0;
                    if (properties.WildcardSearch)
                    {
                        searchParameters |= DocumentDataProvider.PCLPageHandler.SearchParameters.UseWildcards;
                    }
                    if (properties.CaseSensitive)
                    {
                        searchParameters |= DocumentDataProvider.PCLPageHandler.SearchParameters.CaseSensitive;
                    }
                    switch (properties.SearchType)
                    {
                        case SearchType.Number:
                            searchParameters |= DocumentDataProvider.PCLPageHandler.SearchParameters.NumberSearch;
                            break;
                        case SearchType.Form:
                            searchParameters |= DocumentDataProvider.PCLPageHandler.SearchParameters.FormNumber;
                            break;
                        case SearchType.Dollar:
                            searchParameters |= DocumentDataProvider.PCLPageHandler.SearchParameters.Dollar;
                            break;
                    }
                    StreamCallbacks.PMStreamCallbacks pmstreamCallbacks = new StreamCallbacks.PMStreamCallbacks(fullFileStreamNoTemp);
                    // This overload of the package carries the search option bits instead of
                    // request properties.
                    StreamCallbacks.PageHandlerMarshalPackage pageHandlerMarshalPackage = pmstreamCallbacks.CreateMarshalPackageForPageHandler(page, 1, (long)this._parsingFlags, (int)searchParameters);
                    if (page.PageCount == 0L)
                    {
                        page.PageCount = (long)this.getAndUpdatePageCount(pageHandlerMarshalPackage);
                        pageHandlerMarshalPackage.UpdatePageCount((int)page.PageCount);
                    }
                    long[] offsets = new long[page.PageCount];
                    long[] fonts = new long[page.PageCount];
                    long[] orientations = new long[page.PageCount];
                    result = DocumentDataProvider.PCLPageHandler.TextSearch(properties.SearchString, pageHandlerMarshalPackage, out hitCount, out hitsPointer, offsets, fonts, orientations);
                    if (result != 0)
                    {
                        this.ThrowPCLError(result);
                    }
                }
                // hitCount and hitsPointer keep their initial 0 and zero pointer unless the native
                // search sets them; with zero hits no record is read.
                DocumentDataProvider.PCLPageHandler.PCLSearchHit[] hits = new DocumentDataProvider.PCLPageHandler.PCLSearchHit[hitCount];
                IntPtr current = hitsPointer;
                for (int i = 0; i < hitCount; i++)
                {
                    hits[i] = new DocumentDataProvider.PCLPageHandler.PCLSearchHit();
                    // Each record is copied into a preallocated object, so PCLSearchHit must stay
                    // a class with sequential layout whose field order matches the native records.
                    Marshal.PtrToStructure<DocumentDataProvider.PCLPageHandler.PCLSearchHit>(current, hits[i]);
                    // Every hit's page is reduced by one before it becomes a TextSearchItem, so
                    // native page 1 is reported as page 0.
                    hits[i].page--;
                    // Each record is destroyed in place after copying. Once all records are read,
                    // the whole block is released with FreeCoTaskMem, so the native side must
                    // allocate it with the COM task allocator.
                    Marshal.DestroyStructure(current, typeof(DocumentDataProvider.PCLPageHandler.PCLSearchHit));
                    // Advances by the marshalled record size: five ints make 20 bytes, so the
                    // third hit starts 40 bytes after hitsPointer.
                    current = (IntPtr)((long)current + (long)Marshal.SizeOf<DocumentDataProvider.PCLPageHandler.PCLSearchHit>(hits[i]));
                }
                Marshal.FreeCoTaskMem(hitsPointer);
                List<TextSearchItem> list = new List<TextSearchItem>();
                for (int j = 0; j < hitCount; j++)
                {
                    // Hits carry only page, position and size; the three zero arguments are fixed
                    // for every hit, and the search string is repeated in each item.
                    list.Add(new TextSearchItem((long)hits[j].page, 0L, 0L, 0L, properties.SearchString, (long)hits[j].xpos, (long)hits[j].ypos, new System.Drawing.Size(hits[j].width, hits[j].height)));
                }
                return new DocumentDataProvider.PCLPageHandler.PCLTextSearchResults(list);
            }

            /// <summary>
            /// Adds the zero-batch flag when the document's batch ID is 0. Nothing here removes it,
            /// so once set it stays for later calls on this instance.
            /// </summary>
            private void setFlags()
            {
                if (this._renditionContext.Rendition.Document.BatchID == 0L)
                {
                    this._parsingFlags |= DocumentDataProvider.PCLPageHandler.PCLParsingFlags.BATCHNUMZEROS;
                }
            }

            /// <summary>
            /// Native format is always reported as unavailable for these documents, and text search
            /// is always reported as available. The page count is filled in only when rendering
            /// info is requested, with a native count taken only if the stored count is zero.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                if (FlagUtility.IsFlagSet<DocumentProperties.QueryFlags>(properties.Flags, DocumentProperties.QueryFlags.Rendering))
                {
                    properties.RenderingInfo.AllowNativeFormat = false;
                    DocumentPage page = this._renditionContext.Rendition.Pages[0];
                    if (page.PageCount == 0L)
                    {
                        using (Stream fullFileStreamNoTemp = base.getFullFileStreamNoTemp(page))
                        {
                            if (fullFileStreamNoTemp == null)
                            {
                                this.ThrowPCLError(DocumentDataProvider.PCLPageHandler.E_FAIL);
                            }
                            StreamCallbacks.PMStreamCallbacks pmstreamCallbacks = new StreamCallbacks.PMStreamCallbacks(fullFileStreamNoTemp);
                            // Page counting uses its own package built from only the first
                            // DocumentPage, without request properties or parsing flags.
                            StreamCallbacks.PageHandlerMarshalPackage pageHandlerMarshalPackage = pmstreamCallbacks.CreateMarshalPackageForPCLPageCount(this._renditionContext.Rendition.Pages[0]);
                            page.PageCount = (long)this.getAndUpdatePageCount(pageHandlerMarshalPackage);
                        }
                    }
                    properties.RenderingInfo.PageCount = page.PageCount;
                }
                if (FlagUtility.IsFlagSet<DocumentProperties.QueryFlags>(properties.Flags, DocumentProperties.QueryFlags.Display))
                {
                    properties.DisplayInfo.TextSearch = true;
                }
            }

            /// <summary>
            /// Counts pages natively and writes the count onto the rendition's first DocumentPage.
            /// For a CoreDocumentPage it also saves only the page-count column to the database. A
            /// result of -1 throws before anything is stored, so a zero count stays in place and
            /// the next call counts again.
            /// </summary>
            private int getAndUpdatePageCount(StreamCallbacks.PageHandlerMarshalPackage _marshalPackage)
            {
                int pageCount = DocumentDataProvider.PCLPageHandler.CountPages(_marshalPackage);
                if (pageCount == -1)
                {
                    throw new ApplicationException("PCL Parsing Error - Invalid Document");
                }
                DocumentPage documentPage = this._renditionContext.Rendition.Pages[0];
                documentPage.PageCount = (long)pageCount;
                // Other DocumentPage types get the new count in memory only, so they are counted
                // again in later sessions.
                if (documentPage is CoreDocumentPage)
                {
                    DocumentDataAccess documentDataAccess = new DocumentDataAccess(this._sessionContext.Session);
                    documentDataAccess.SaveDocumentPage((CoreDocumentPage)documentPage, new string[]
                    {
                        Schema.itemdatapage.Columns.NUMBERPAGES
                    });
                }
                return pageCount;
            }

            /// <summary>
            /// Returns the data source's shared CacheMap, creating it on first use. The same map
            /// holds offset, font and orientation arrays for every document in that data source.
            /// </summary>
            private static CacheMap getCacheMap(string dataSourceName)
            {
                CacheMap result;
                // If the item is missing, TryAddItem with a factory supplies the map, and result
                // is taken from it whether or not another caller added one first.
                if (!DataSource.GetCache(dataSourceName).TryGetItem<CacheMap>(CacheKey.PrintStreamOffsetList, out result))
                {
                    DataSource.GetCache(dataSourceName).TryAddItem<CacheMap>(CacheKey.PrintStreamOffsetList, () => new CacheMap(), out result);
                }
                return result;
            }

            /// <summary>
            /// Returns the cached offsets for a key, or creates a zero-filled array of pageCount
            /// entries and offers it to the cache. A zero entry means that page's value is not
            /// known yet.
            /// </summary>
            private long[] getOffsetList(string offsetListID, long pageCount)
            {
                CacheMap cacheMap = DocumentDataProvider.PCLPageHandler.getCacheMap(this._sessionContext.Session.DataSourceName);
                long[] offsets;
                if (!cacheMap.TryGetValue<long[]>(offsetListID, out offsets))
                {
                    offsets = new long[pageCount];
                    cacheMap.TryAdd(offsetListID, offsets);
                }
                return offsets;
            }

            /// <summary>
            /// Same lookup as getOffsetList, for the font array stored under the "-F" key.
            /// </summary>
            private long[] getFontList(string fontListID, long pageCount)
            {
                CacheMap cacheMap = DocumentDataProvider.PCLPageHandler.getCacheMap(this._sessionContext.Session.DataSourceName);
                long[] fonts;
                if (!cacheMap.TryGetValue<long[]>(fontListID, out fonts))
                {
                    fonts = new long[pageCount];
                    cacheMap.TryAdd(fontListID, fonts);
                }
                return fonts;
            }

            /// <summary>
            /// Same lookup as getOffsetList, for the orientation array stored under the "-P" key.
            /// </summary>
            private long[] getPageOrientationList(string pageorientationListID, long pageCount)
            {
                CacheMap cacheMap = DocumentDataProvider.PCLPageHandler.getCacheMap(this._sessionContext.Session.DataSourceName);
                long[] orientations;
                if (!cacheMap.TryGetValue<long[]>(pageorientationListID, out orientations))
                {
                    orientations = new long[pageCount];
                    cacheMap.TryAdd(pageorientationListID, orientations);
                }
                return orientations;
            }

            /// <summary>
            /// The second argument is the rendition ID; callers pass page.Rendition.ID.
            /// </summary>
            private string makeListID(long docID, long revID)
            {
                return string.Format(DocumentDataProvider.PCLPageHandler.PCLDocIDFormat, docID, revID);
            }

            private string makeFontListID(long docID, long revID)
            {
                return string.Format(DocumentDataProvider.PCLPageHandler.PCLFontIDFormat, docID, revID);
            }

            private string makePageOrientationListID(long docID, long revID)
            {
                return string.Format(DocumentDataProvider.PCLPageHandler.PCLPageOrientationIDFormat, docID, revID);
            }

            /// <summary>
            /// Copies newly learned offsets into the cached array, walking from the last shared
            /// index towards zero. It stops at the first cached entry that is already positive, so
            /// only the trailing zero entries above the known prefix are filled, and only with
            /// larger values.
            /// </summary>
            private void updateOffsetList(string offsetListID, long[] offsetList, long pageCount)
            {
                CacheMap cacheMap = DocumentDataProvider.PCLPageHandler.getCacheMap(this._sessionContext.Session.DataSourceName);
                long[] cached;
                if (!cacheMap.TryGetValue<long[]>(offsetListID, out cached))
                {
                    cached = new long[pageCount];
                    cacheMap.TryAdd(offsetListID, cached);
                }
                // The walk is limited to the shorter of the two arrays: with 5 new entries and a
                // cached length of 4, it starts at index 3.
                long lastIndex = (long)offsetList.Length - 1L;
                if (lastIndex > (long)cached.Length - 1L)
                {
                    lastIndex = (long)cached.Length - 1L;
                }
                lock (cached.SyncRoot)
                {
                    for (long index = lastIndex; index >= 0L; index -= 1L)
                    {
                        // Reaching a known entry ends the merge. For example, with cached [10, 0,
                        // 0] and new [10, 20, 30], indexes 2 and 1 are set, and index 0 stops the
                        // loop.
                        if (cached[index] > 0L)
                        {
                            return;
                        }
                        if (offsetList[index] > cached[index])
                        {
                            cached[index] = offsetList[index];
                        }
                    }
                }
            }

            /// <summary>
            /// Same backward merge as updateOffsetList, applied to the font array under the "-F"
            /// key.
            /// </summary>
            private void updateFontList(string fontListID, long[] fontList, long pageCount)
            {
                CacheMap cacheMap = DocumentDataProvider.PCLPageHandler.getCacheMap(this._sessionContext.Session.DataSourceName);
                long[] cached;
                if (!cacheMap.TryGetValue<long[]>(fontListID, out cached))
                {
                    cached = new long[pageCount];
                    cacheMap.TryAdd(fontListID, cached);
                }
                long lastIndex = (long)fontList.Length - 1L;
                if (lastIndex > (long)cached.Length - 1L)
                {
                    lastIndex = (long)cached.Length - 1L;
                }
                lock (cached.SyncRoot)
                {
                    for (long index = lastIndex; index >= 0L; index -= 1L)
                    {
                        if (cached[index] > 0L)
                        {
                            return;
                        }
                        if (fontList[index] > cached[index])
                        {
                            cached[index] = fontList[index];
                        }
                    }
                }
            }

            /// <summary>
            /// Same backward merge as updateOffsetList, applied to the orientation array under the
            /// "-P" key.
            /// </summary>
            private void updatePageOrientationList(string PageOrientationListID, long[] pageorientationList, long pageCount)
            {
                CacheMap cacheMap = DocumentDataProvider.PCLPageHandler.getCacheMap(this._sessionContext.Session.DataSourceName);
                long[] cached;
                if (!cacheMap.TryGetValue<long[]>(PageOrientationListID, out cached))
                {
                    cached = new long[pageCount];
                    cacheMap.TryAdd(PageOrientationListID, cached);
                }
                long lastIndex = (long)pageorientationList.Length - 1L;
                if (lastIndex > (long)cached.Length - 1L)
                {
                    lastIndex = (long)cached.Length - 1L;
                }
                lock (cached.SyncRoot)
                {
                    for (long index = lastIndex; index >= 0L; index -= 1L)
                    {
                        if (cached[index] > 0L)
                        {
                            return;
                        }
                        if (pageorientationList[index] > cached[index])
                        {
                            cached[index] = pageorientationList[index];
                        }
                    }
                }
            }

            /// <summary>
            /// Always throws; an error code of -5 becomes the message "PCL Parsing Error #(-5)".
            /// </summary>
            private void ThrowPCLError(int errorCode)
            {
                ApplicationException ex = new ApplicationException("PCL Parsing Error #(" + errorCode.ToString() + ")");
                throw ex;
            }

            /// <summary>
            /// Compares the five version parts in order against a minimum of 18.1.0.205.1, stopping
            /// at the first part that differs. For example, 18.1.0.204.9 is too old, while
            /// 18.2.0.0.0 passes because a higher minor number skips the later parts. A version
            /// that is too old is logged and then thrown as an exception.
            /// </summary>
            private void CheckVersion(int major, int minor, int incr, int build, int subBuild)
            {
                bool tooOld = false;
                if (18 > major)
                {
                    tooOld = true;
                }
                else if (18 == major)
                {
                    if (1 > minor)
                    {
                        tooOld = true;
                    }
                    else if (1 == minor)
                    {
                        if (0 > incr)
                        {
                            tooOld = true;
                        }
                        else if (incr == 0)
                        {
                            if (205 > build)
                            {
                                tooOld = true;
                            }
                            else if (205 == build && 1 > subBuild)
                            {
                                tooOld = true;
                            }
                        }
                    }
                }
                if (tooOld)
                {
                    string message = string.Format("OBCorePCL.dll version mis-match {0}.{1}.{2}.{3}.{4} < {5}.{6}.{7}.{8}.{9}", new object[]
                    {
                        major,
                        minor,
                        incr,
                        build,
                        subBuild,
                        18,
                        1,
                        0,
                        205,
                        1
                    });
                    ErrorViewerWriter.Write(-1, message, Microsoft.Extensions.Logging.LogLevel.Error);
                    throw new ApplicationException(message);
                }
            }

            /// <summary>
            /// Mirrors one native search hit: five 32-bit fields in this order, which is what the
            /// pointer stepping in TextSearch depends on.
            /// </summary>
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
            public class PCLSearchHit
            {
                public int xpos;
                public int ypos;
                public int width;
                public int height;
                public int page;
            }

            internal partial class PCLTextSearchResults : ITextSearchResults, System.Collections.Generic.IEnumerable<ITextSearchItem>, System.Collections.IEnumerable, System.Collections.Generic.IEnumerator<ITextSearchItem>, IDisposable, System.Collections.IEnumerator
            {
                /// <summary>
                /// Hits are exposed both through the enumerator members and through GetNextHit,
                /// which share this list and position.
                /// </summary>
                private List<TextSearchItem> _hits;
                private int _currentIndex;

                /// <summary>
                /// The position starts at -1, before the first hit, so the first GetNextHit returns
                /// index 0.
                /// </summary>
                internal PCLTextSearchResults(List<TextSearchItem> hits)
                {
                    this._hits = hits;
                    this._currentIndex = -1;
                }

                /// <summary>
                /// Advances one position and returns the hit there, or null once the last hit has
                /// been returned. An empty list returns null at once because -1 + 1 equals a count
                /// of 0; with two hits the third call returns null.
                /// </summary>
                public ITextSearchItem GetNextHit()
                {
                    if (this._currentIndex + 1 == this._hits.Count)
                    {
                        return null;
                    }
                    this._currentIndex++;
                    return ((System.Collections.Generic.IEnumerator<ITextSearchItem>)this).Current;
                }
            }
        }
    }
}
