/*
 * Serves page bytes and document properties for several kinds of rendition inside
 * DocumentDataProvider. DefaultPageHandler returns a page's stored bytes, and copies the page's
 * slice into memory when the page does not fill the whole stored file. DICOMPageHandler returns
 * the first page with its archive URL and hands text search to a TextPageHandler. DJDEPageHandler
 * renders through the native DJDE library into a temporary TIFF, runs cross-reference lookups, and
 * can feed fonts to native code from DJDEFontDataAccess, which it reaches through the
 * DJDEFontDataAccessRegistry singleton. DocumentProcessor resolves the page number and routes each
 * request to overlay, UnityForm or standard handling, then disposes its cached page handler after
 * each call unless asked to keep it.
 */
namespace Meldanix.Core
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using Meldanix.Core.DICOM;
    using Meldanix.Core.PlatterManagement;
    using StreamCallbacks = Meldanix.Core.PlatterManagement.StreamCallbacks;
    using IRetrieval = Meldanix.Core.PlatterManagement.IRetrieval;
    using Guard = Meldanix.Common.Guard;
    using Meldanix.Core.Security;
    using Meldanix.Core.Text;
    using Meldanix.Common;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using Meldanix.Drawing;
    using Meldanix.Logging;
    using Meldanix.Common.Core;
    using FenteLor;
    using Meldanix.Security;
    using Meldanix.Data;
    using Meldanix.PlatterManagement;

    /// <summary>
    /// A handler to return document page data.
    /// </summary>
    public sealed partial class DocumentDataProvider
    {
        #region Helpers
        /// <summary>
        /// Returns the stored page data of a rendition.
        /// </summary>
        private partial class DefaultPageHandler : DocumentDataProvider.PageHandler
        {

            #region Constants
            /// <summary>
            /// The read size
            /// </summary>
            /// 
            private static readonly int READ_SIZE = 65536;
            #endregion

            /// <summary>
            /// Executes the get page operation.
            /// </summary>
            /// <param name="properties">The properties.</param>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                // The page may come in directly; when it does not, PageNumber is used as a
                // zero-based index into the rendition's Pages list.
                var docPage = properties.GeneralProperties.DocumentPage;

                if (docPage == null)
                {
                    // The index is used only when the count is strictly greater, so with 3 pages a
                    // PageNumber of 3 leaves docPage null and the guard below throws;
                    // PageNumber.Value itself throws when PageNumber has no value.
                    if (_renditionContext.Rendition.Pages.Count > properties.GeneralProperties.PageNumber.Value)
                    {
                        docPage = _renditionContext.Rendition.Pages[(int)properties.GeneralProperties.PageNumber.Value];
                    }
                }

                Guard.VerifyArgumentNotNull(docPage, "DefaultPageHandler requires a DocumentPage object. Use different overload.");

                IRetrieval retrieval = Factory.GetRetrieval(this._sessionContext.Session);
                // The stream covers the whole stored file, and the page occupies the bytes from
                // Offset for Size bytes within it.
                Stream docStream = retrieval.ResolveUrl(docPage).GetLocalFileStream();

                // When the page is not the entire file, only its bytes are copied into a memory
                // stream, which then replaces the file stream as the returned data.
                if (!this.canRenditionBeReturnedNatively(docStream, docPage))
                {
                    int byteCount = (int)docPage.Size;
                    // For AFP pages AFPPageHandler may compute a different byte count; only a
                    // positive result replaces the page's stored Size.
                    if (docPage.FileType.FileTypeID == FileTypes.AFP)
                    {
                        //Get line data buffer length, if available
                        int afpRenditionSize = DocumentDataProvider.AFPPageHandler.CalculateBytesToReadForNativeExport(docStream, docPage);
                        if (afpRenditionSize > 0)
                        {
                            byteCount = afpRenditionSize;
                        }
                    }

                    // The memory stream is sized to exactly the number of bytes the loop below
                    // will write.
                    Stream nativeStream = new PagedMemoryStream(byteCount);

                    // The file stream is disposed once copied, since the memory copy is what gets
                    // returned.
                    using (docStream)
                    {
                        docStream.Seek(docPage.Offset, SeekOrigin.Begin);

                        // reads are buffered so advanced .net code may be used - this saves native call overhead
                        // and still allows processing of large documents.
                        using (BinaryReader br = new BinaryReader(docStream))
                        {
                            BinaryWriter bw = new BinaryWriter(nativeStream);

                            int readSize = 0;
                            byte[] buffer = new byte[READ_SIZE];

                            // Copies byteCount bytes in chunks; for example 150000 bytes go as
                            // 65536, 65536 and then 18928. With a byteCount of 0 the loop runs
                            // once with a read size of 0 and writes nothing.
                            do
                            {
                                readSize = Math.Min(READ_SIZE, byteCount);
                                br.Read(buffer, 0, readSize);
                                bw.Write(buffer, 0, readSize);
                                byteCount -= readSize;
                            }
                            while (byteCount > 0);
                        }
                    }

                    // Rewinds the copy so the consumer reads the page from its first byte.
                    nativeStream.Seek(0, SeekOrigin.Begin);
                    docStream = nativeStream;
                }

                string fileExtension = _renditionContext.Rendition.FileExtension;
                // A ctx rendition is reported with a txt extension unless its file type displays
                // as a form or a template, which keep ctx.
                if (ExtensionString.ctx.Equals(fileExtension, StringComparison.OrdinalIgnoreCase))
                {
                    if (_renditionContext.Rendition.FileType.DisplayType != DisplayType.Form &&
                       _renditionContext.Rendition.FileType.DisplayType != DisplayType.Template)
                    {
                        fileExtension = ExtensionString.txt;
                    }
                }
                else if (ExtensionString.img.Equals(fileExtension, StringComparison.OrdinalIgnoreCase))
                {
                    // For an img rendition the extension is taken from the image type detected in
                    // the stream's content rather than from the stored extension.
                    fileExtension = ImageUtility.GetFileExtension(ImageUtilities.GetFileType(docStream));
                }

                var data = new PageData(docStream, fileExtension);
                // Rotation and MIME type always come from the page record, whether the stream is
                // the original file or the memory copy.
                data.ImageProperties.PageRotation = docPage.Rotation;
                data.GeneralProperties.ContentType = docPage.FileTypeXExtensionMimeType.MimeType;

                // When the caller needs a file path, the name is taken from INamedStream first and
                // then from FileStream; if neither yields a non-blank name, BackingFile is set to
                // an empty string.
                if (properties.GeneralProperties.ForceToBackingFileStream)
                {
                    var backingFile = string.Empty;
                    var docNamedStream = docStream as INamedStream;

                    if (docNamedStream != null)
                    {
                        backingFile = docNamedStream.Name;
                    }

                    if (string.IsNullOrWhiteSpace(backingFile))
                    {
                        var docFileStream = docStream as FileStream;

                        if (docFileStream != null)
                        {
                            backingFile = docFileStream.Name;
                        }
                    }

                    data.GeneralProperties.BackingFile = backingFile;
                }

                return new PageHandlerResults(data);
            }

            /// <summary>
            /// If the Rendition type is being handled natively and the native offset and size are known
            /// a helper method has been provided to take advantage of the knowledge.
            /// </summary>
            /// <param name="docStream">The doc stream.</param>
            /// <param name="docPage">The doc page.</param>
            /// <returns>true, the rendition can be returned natively.</returns>
            private bool canRenditionBeReturnedNatively(Stream docStream, DocumentPage docPage)
            {
                // True only when the page starts at byte 0 and its size equals the whole stream.
                // For example, Offset 0 and Size 4096 in a 4096-byte file returns the stream as
                // is, while Size 4000 in the same file forces the copy.
                return docPage.Offset == 0 && docStream.Length == docPage.Size;
            }

            /// <summary>
            /// Does document properties query.
            /// </summary>	
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Rendering))
                {
                    // The page count is the number of stored page records in the rendition.
                    properties.RenderingInfo.PageCount = _renditionContext.Rendition.Pages.Count;
                }
            }

        }
        #endregion

        /// <summary>
        /// Returns DICOM documents together with their vendor neutral archive URL.
        /// </summary>
        private class DICOMPageHandler : DocumentDataProvider.PageHandler
        {
            // This page handler handles both (VNA) retrieval and text search semantics
            #region Constructors
            /// <summary>
            /// Initializes a new instance of the <see cref="DICOMPageHandler"/> class.
            /// </summary>
            /// <param name="sessionContext">The session context.</param>
            /// <param name="renditionContext">The rendition context.</param>
            public DICOMPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, ContentType.TextXml, ContentType.PlainText, ContentType.TextHtml, ContentType.TiffImage)
            {
            }
            #endregion

            /// <summary>
            /// Execute the get page operation.
            /// </summary>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                IRetrieval retrieval = Factory.GetRetrieval(this._sessionContext.Session);

                // Always uses the first stored page, whatever page number the caller asked for.
                DocumentPage docPage = _renditionContext.Rendition.Pages[0];
                Stream docStream = retrieval.GetDocStream(docPage);

                try
                {
                    //URL must be pulled directly from vendor neutral archive, because stream will not retain name upon conversion
                    string vnaUrl = VendorNeutralArchive.GetVendorNeutralArchiveUrl(_sessionContext.Session, docStream);
                    // On success the stream's ownership passes to the returned PageData, which
                    // carries the archive URL in its general properties.
                    return new PageHandlerResults(new PageData(docStream, ExtensionString.dcm) { GeneralProperties = { URL = vnaUrl } });
                }
                catch (Exception)
                {
                    // No PageData took the stream on failure, so it is disposed here before the
                    // exception is rethrown unchanged.
                    docStream.Dispose();
                    throw;
                }
            }

            /// <summary>
            /// Does document properties query.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Document))
                {
                    // These documents are reported as XML natively and always as a single
                    // rendering page.
                    properties.GeneralInfo.NativeContentType = "text/xml";
                }
                if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Rendering))
                {
                    properties.RenderingInfo.PageCount = 1;
                }
            }

            /// <summary>
            /// Executes the text search through the text page handler.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties)
            {
                // A temporary TextPageHandler on the same session and rendition contexts does the
                // search and is disposed once it returns its results.
                using (var textPageHandler = new TextPageHandler(_sessionContext, _renditionContext))
                {
                    return textPageHandler.TextSearch(properties);
                }
            }
        }

        /// <summary>
        /// Renders DJDE documents through the native DJDE library.
        /// </summary>
        private class DJDEPageHandler : DocumentDataProvider.PageHandler
        {
            /// <summary>
            /// The handler renders pages as TIFF images.
            /// </summary>
            public DJDEPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext)
                : base(sessionContext, renditionContext, ContentType.TiffImage)
            {
            }

            /// <summary>
            /// Used both as the code thrown when the image library fails to load and as the render
            /// result that getRenderedPage turns into an empty page.
            /// </summary>
            public const int E_FAIL = unchecked((int)0x80004005);

            #region DllImport calls
            /// <summary>
            /// Native entry points use cdecl, and strings are marshalled as UTF-16 because of
            /// CharSet.Unicode. This one registers a font callback pointer with the library.
            /// </summary>
            [DllImport("OBCoreDJDE.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            private static extern void SetGlobalFunctionPtr(IntPtr funcGetFont);

            /// <summary>
            /// Writes the rendered page to the named file; callers treat 0 as success and any other
            /// value as an error code.
            /// </summary>
            [DllImport("OBCoreDJDE.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
            private static extern int RenderPage(string _szOutputFilename, StreamCallbacks.PageHandlerMarshalPackage _marshalPackage);

            /// <summary>
            /// Reports the number of hits and a native pointer to them through the out parameters.
            /// </summary>
            [DllImport("OBCoreDJDE.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            internal static extern int TextSearch(string _szSearchString, StreamCallbacks.PageHandlerMarshalPackage _marshalPackage, out int pNumHits, out IntPtr ppSearchHits);

            /// <summary>
            /// Fills the StringBuilder with text near the click and reports the click position
            /// within that text through lClickIndex.
            /// </summary>
            [DllImport("OBCoreDJDE.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            private static extern int CrossReference(StreamCallbacks.PageHandlerMarshalPackage _marshalPackage, StringBuilder szOutString, out int lClickIndex);

            /// <summary>
            /// Writes the five version parts through the pointers, in the same order CheckVersion
            /// takes them.
            /// </summary>
            [DllImport("OBCoreDJDE.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            internal extern static unsafe void GetDLLVersion(int* pMajor, int* pMinor, int* pIncr, int* build, int* subBuild);

            /// <summary>
            /// Loads the image library by path; a return of -1 is treated as failure by
            /// getRenderedPage.
            /// </summary>
            [DllImport("OBCoreDJDE.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            internal extern static int LoadObImgLib(string _szObImgLibPath, bool bForceInit);
            #endregion

            #region Execution methods
            /// <summary>
            /// Raw stored bytes are returned only when the caller asks for native content and the
            /// session's security overrides native-format restrictions; every other request is
            /// rendered to TIFF.
            /// </summary>
            public override PageHandlerResults GetPage(IGetPageProperties properties)
            {
                PageHandlerResults results = null;

                if (properties.GeneralProperties.ContentType == ContentType.Native &&
                         _sessionContext.Session.Security.IsNativeFormatSecurityOveridden())
                {
                    results = GetRawPageData(properties);
                }
                else
                {
                    //Force to TIFF and then convert it if needed.
                    results = getRenderedPage(properties);
                }

                return results;
            }

            /// <summary>
            /// Loads the image library, renders the first stored page into a temporary TIFF file
            /// through the native library, and returns that file as a TIFF page. Native code reads
            /// the document through the stream callbacks built around the open file stream.
            /// </summary>
            private PageHandlerResults getRenderedPage(IGetPageProperties properties)
            {
                DocumentPage docPage = _renditionContext.Rendition.Pages[0];
                // The temporary TIFF path is chosen before rendering, so the native call writes to
                // a known file that is then opened or deleted.
                string fileName = TempFileStorage.GetFullTempFileName(ExtensionString.tiff);

                // This should work one way or another, local or network.
                if (LoadObImgLib(OBIMGLIBNative.LibraryName, false) == -1)
                {
                    ThrowDJDEError(E_FAIL);
                }

                int hr = 0;
                using (Stream fs = this.getFullFileStreamNoTemp(docPage))
                {
                    var streamCallbacks = new StreamCallbacks.PMStreamCallbacks(fs);
                    // The marshal package bundles the stream callbacks with the page and request
                    // properties for the native call.
                    StreamCallbacks.PageHandlerMarshalPackage marshalStruct = streamCallbacks.CreateMarshalPackageForPageHandler(docPage, properties, 2, 0L);

                    try
                    {
                        // An exception from the native call is logged rather than thrown, and hr
                        // then keeps its initial 0.
                        hr = RenderPage(fileName, marshalStruct);
                    }
                    catch (Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);
                    }

                    if (hr != 0)
                    {
                        // Don't treat  E_FAIL here as an actual error
                        if (hr == DJDEPageHandler.E_FAIL)
                        {
                            return new PageHandlerResults();
                        }
                        else
                        {
                            // For any other error code the partly written output file is removed
                            // before the error is thrown.
                            if (File.Exists(fileName))
                                File.Delete(fileName);

                        }

                        ThrowDJDEError(hr);
                    }

                }

                // The file is opened with DeleteOnClose, so the temporary TIFF is removed when the
                // returned page stream is closed; the page number and image/tiff content type are
                // set on the result.
                return new PageHandlerResults(new PageData(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose), ExtensionString.tiff) { GeneralProperties = { PageNumber = properties.GeneralProperties.PageNumber.Value, ContentType = "image/tiff" } });
            }

            /// <summary>
            /// Does Cross Reference operation.
            /// </summary>
            public override CrossReferenceResults CrossReference(CrossReferenceProperties properties)
            {
                // Buffer of initial capacity 256 that the native call fills with the text around
                // the click.
                StringBuilder sbOut = new StringBuilder(256);
                // This temporary path is used only to delete a file of that name when the native
                // call reports an error.
                string fileName = TempFileStorage.GetFullTempFileName(ExtensionString.ctx);
                // behavior set forth by the JavaDJDEServer is to set the postion of the clicked text
                // in the click index.  
                int iClickIndex = 0;
                // The native lookup runs only for a page number of 0 or more; otherwise the buffer
                // stays empty and the targeted document type lookup below is used.
                if (properties.PageNumber > -1)
                {
                    using (Stream fs = this.getFullFileStreamNoTemp(_renditionContext.Rendition.Pages[0]))
                    {
                        var streamCallbacks = new StreamCallbacks.PMStreamCallbacks(fs);
                        StreamCallbacks.PageHandlerMarshalPackage marshalStruct = streamCallbacks.CreateMarshalPackageForPageHandler(_renditionContext.Rendition.Pages[0], properties, 2, 0L);
                        int hr = 0;
                        try
                        {
                            // An exception here is logged, not thrown, and hr stays 0, so the
                            // method carries on with whatever text the buffer holds.
                            hr = CrossReference(marshalStruct, sbOut, out iClickIndex);
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.Write(ex);
                        }

                        if (hr != 0)
                        {
                            if (File.Exists(fileName))
                                File.Delete(fileName);

                            ThrowDJDEError(hr);
                        }

                    }
                }

                // Despite their names, startIndex is the space after the click and endIndex the
                // space before it. When the click index falls on a space itself, both searches
                // return that index, the substring has length 0, and the clicked text is empty.
                if (!string.IsNullOrEmpty(sbOut.ToString()))
                {
                    // The clicked word is the text between the spaces on either side of the click
                    // index. For example, in "see INV 42" with index 5, the spaces at 3 and 7 give
                    // "INV". With no space after the index the word runs to the end of the text,
                    // and with no space before it the word starts at the beginning.
                    int startIndex = sbOut.ToString().IndexOf(' ', iClickIndex);
                    int endIndex = sbOut.ToString().LastIndexOf(' ', iClickIndex);
                    if (startIndex < 0) startIndex = sbOut.Length;
                    if (endIndex < 0) endIndex = 0;

                    string clickedText = sbOut.ToString().Substring(endIndex, startIndex - endIndex).Trim();

                    // The clicked word is searched as text across the rendition's document, with 0
                    // as the third argument.
                    return global::Meldanix.Core.CrossReference.ExecuteTextCrossReference(_renditionContext.Rendition.Document, clickedText, 0);
                }
                else
                {
                    // Without returned text, the lookup falls back to the target document type
                    // given in the request.
                    return global::Meldanix.Core.CrossReference.ExecuteTargetedDocumentTypeCrossReference(_renditionContext.Rendition.Document, properties.TargetDocumentTypeID);
                }
            }

            /// <summary>
            /// Does document properties query.
            /// </summary>
            public override void GetDocumentProperties(DocumentProperties properties, DocumentProperties.QueryParameters queryParameters)
            {
                if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Rendering))
                {
                    // Native format is never offered for these renditions.
                    properties.RenderingInfo.AllowNativeFormat = false;
                    DocumentPage docPage = _renditionContext.Rendition.Pages[0];
                    // The page count comes from the first stored page's own PageCount, not from
                    // the number of stored pages, because one stored page can hold many rendered
                    // pages.
                    properties.RenderingInfo.PageCount = docPage.PageCount;
                }

                if (properties.Flags.IsFlagSet(DocumentProperties.QueryFlags.Display))
                {
                    // Display info advertises text search for these documents.
                    properties.DisplayInfo.TextSearch = true;
                }
            }

            /// <summary>
            /// Text search through this method is not supported.
            /// </summary>
            public override ITextSearchResults TextSearch(TextSearchProperties properties)
            {
                throw (new Exception("The method or operation is not implemented."));
            }
            #endregion

            // Delegate used to make unmanaged function call to get fonts
            public delegate int GetFont([MarshalAs(UnmanagedType.LPWStr)] String pszFontName, IntPtr pFonts);

            // global pointers for DLL function callback
            private GetFont fontGetterFnc;
            private IntPtr fontFuncPtr;

            /// <summary>
            /// Loads the DJDE fonts from the [dbo].bitmapfont table.
            /// </summary>
            /// <param name="pszFontName">font name</param>
            /// <param name="pFonts">out buffer</param>				
            /// <returns>Number of fonts loaded.</returns>
            public int GetFontBytes(String pszFontName, IntPtr pFonts)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                // The font rows for the requested font set come from the data access the registry
                // provides for the session's data source, ordered by sequence number by
                // DJDEFontDataAccess's query.
                DataObjectList<bitmapfont> fontList = DJDEFontDataAccessRegistry.Instance.GetService()
                                                                                        .Create(_sessionContext.Session.DataSourceName)
                                                                                        .GetFontList(pszFontName);
#pragma warning restore CS0618 // Type or member is obsolete

                // convert datatable to list of font structures
                List<bitmap_font_struct> fontStructList = new List<bitmap_font_struct>();
                // Each row becomes one marshalable structure, with its numeric columns cast to
                // int.
                foreach (bitmapfont row in fontList)
                {
                    bitmap_font_struct fontStruct = new bitmap_font_struct()
                    {
                        bitmaprasterdata = row.bitmaprasterdata,
                        flags = (int)row.flags,
                        fontsetname = row.fontsetname,
                        rotationflag = (int)row.rotationflag,
                        seqnum = (int)row.seqnum
                    };

                    fontStructList.Add(fontStruct);
                }

                try
                {
                    // Marshal all the font structures into contiguous memory buffer
                    if (pFonts != IntPtr.Zero)
                    {
                        for (int i = 0; i < fontStructList.Count; i++)
                        {
                            // Structures are written back to back, each one advancing the pointer
                            // by its marshalled size, so three fonts of size S fill 3 × S bytes;
                            // the buffer supplied by native code must be at least that large.
                            Marshal.StructureToPtr(fontStructList[i], pFonts, false);
                            pFonts = IntPtr.Add(pFonts, Marshal.SizeOf(fontStructList[i]));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A marshalling failure is logged and reported to native code as -1 instead of
                    // a count.
                    ErrorViewerWriter.WriteMessage(ex.ToString());
                    return -1;
                }

                // On success the count equals the number of font rows, which is the number of
                // structures written when a buffer was given.
                return fontList.Count;
            }

            /// <summary>
            /// Throws a DJDE error.
            /// </summary>
            /// <param name="errorCode">The code for the error.</param>
            private void ThrowDJDEError(int errorCode)
            {
                // The code is formatted in decimal by ToString, so codes with the high bit set,
                // such as E_FAIL, appear as negative numbers.
                throw new ApplicationException("DJDE Parsing Error #(" + errorCode.ToString() + ")");
            }

            /// <summary>
            /// Checks the version of the OBCoreDJDE.dll
            /// </summary>
            private void CheckVersion(int major, int minor, int incr, int build, int subBuild)
            {
                // Compares versions part by part, and the first part that differs decides. With
                // the minimum 16.0.0.31.1, a library at 16.0.0.30.9 fails on the build part, while
                // 16.0.1.0.0 passes at the increment part because it is higher there.
                bool fail = false;

                if ((int)DJDEPageHandler.DllMinVersionSupported.eMajor > major)
                {
                    fail = true;
                }
                else if ((int)DJDEPageHandler.DllMinVersionSupported.eMajor == major)
                {
                    if ((int)DJDEPageHandler.DllMinVersionSupported.eMinor > minor)
                    {
                        fail = true;
                    }
                    else if ((int)DJDEPageHandler.DllMinVersionSupported.eMinor == minor)
                    {
                        if ((int)DJDEPageHandler.DllMinVersionSupported.eIncrement > incr)
                        {
                            fail = true;
                        }
                        else if ((int)DJDEPageHandler.DllMinVersionSupported.eIncrement == incr)
                        {
                            if ((int)DJDEPageHandler.DllMinVersionSupported.eBuild > build)
                            {
                                fail = true;
                            }
                            else if ((int)DJDEPageHandler.DllMinVersionSupported.eBuild == build)
                            {
                                if ((int)DJDEPageHandler.DllMinVersionSupported.eSubBuild > subBuild)
                                {
                                    fail = true;
                                }
                            }
                        }
                    }
                }

                if (fail)
                {
                    string msg = String.Format("OBCoreDJDE.dll version mis-match {0}.{1}.{2}.{3}.{4} < {5}.{6}.{7}.{8}.{9}",
                                               major, minor, incr, build, subBuild,
                                               (int)DJDEPageHandler.DllMinVersionSupported.eMajor,
                                               (int)DJDEPageHandler.DllMinVersionSupported.eMinor,
                                               (int)DJDEPageHandler.DllMinVersionSupported.eIncrement,
                                               (int)DJDEPageHandler.DllMinVersionSupported.eBuild,
                                               (int)DJDEPageHandler.DllMinVersionSupported.eSubBuild);
                    // The mismatch is logged with both versions and then thrown with the same
                    // message.
                    ErrorViewerWriter.Write(-1, msg);
                    throw new ApplicationException(msg);
                }
            }


            /// <summary>
            /// JavaDJDEServer class -> DJDE OBC_SEARCH_HIT_STRUCT
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public class DJDESearchHit
            {
                /// <summary>
                /// Sequential layout keeps these five ints in declaration order for marshalling;
                /// each starts at 0.
                /// </summary>
                public int xpos = new int();
                public int ypos = new int();
                public int width = new int();
                public int height = new int();
                public int page = new int();
            }

            /// <summary>
            /// Enumeration that defines the required minimum version.
            /// </summary>
            internal enum DllMinVersionSupported
            {
                /// <summary>
                /// Minimum library version parts, read in order by CheckVersion.
                /// </summary>
                eMajor = 16,
                eMinor = 0,
                eIncrement = 0,
                eBuild = 31,
                eSubBuild = 1
            }

            /// <summary>
            /// A cursor over a list of hits that serves both GetNextHit and GetPreviousHit and
            /// generic enumeration. Index -1 means the cursor sits before the first hit.
            /// </summary>
            internal class DJDETextSearchResults : ITextSearchResults, System.Collections.Generic.IEnumerator<ITextSearchItem>
            {
                private List<TextSearchItem> _hits;
                private int _currentIndex;

                internal DJDETextSearchResults(List<TextSearchItem> hits)
                {
                    _hits = hits;
                    _currentIndex = -1;
                }

                /// <summary>
                /// Gets the next hit.
                /// </summary>
                /// <returns>TextSearchItem</returns>
                public ITextSearchItem GetNextHit()
                {
                    // At the last hit, null is returned and the cursor stays put. With 2 hits, the
                    // calls give hit 0, then hit 1, then null. With an empty list the first call
                    // already returns null.
                    if (_currentIndex + 1 == _hits.Count)
                    {
                        return null;
                    }
                    _currentIndex++;
                    return ((IEnumerator<ITextSearchItem>)this).Current;
                }

                /// <summary>
                /// Gets the previous hit.
                /// </summary>
                public ITextSearchItem GetPreviousHit()
                {
                    // Returns null when the cursor is on the first hit or before it, so right
                    // after the first GetNextHit there is no previous hit.
                    if (_currentIndex - 1 < 0)
                    {
                        return null;
                    }

                    _currentIndex--;
                    return ((IEnumerator<ITextSearchItem>)this).Current;
                }

                public IEnumerator<ITextSearchItem> GetEnumerator()
                {
                    // The enumerator is the results object itself, so foreach and GetNextHit move
                    // the same cursor; Reset may be needed before a fresh pass.
                    return this;
                }

                System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
                {
                    throw (new Exception("The method or operation is not implemented."));
                }

                #region IEnumerator<ITextSearchItem> Members

                ITextSearchItem IEnumerator<ITextSearchItem>.Current
                {
                    // Reads the list at the cursor, so reading Current before MoveNext, when the
                    // index is -1, throws from the List indexer.
                    get { return _hits[_currentIndex]; }
                }

                #endregion

                #region IDisposable Members

                public void Dispose()
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }

                /// <summary>
                /// Holds no unmanaged resources, so disposing has no effect.
                /// </summary>
                protected virtual void Dispose(bool isDisposing)
                {
                }

                #endregion

                #region IEnumerator Members

                bool System.Collections.IEnumerator.MoveNext()
                {
                    // Advances only while another hit exists; at the end the index stays on the
                    // last hit.
                    if (_currentIndex + 1 < _hits.Count)
                    {
                        _currentIndex++;
                        return true;
                    }
                    return false;
                }

                void System.Collections.IEnumerator.Reset()
                {
                    _currentIndex = -1;
                }

                object System.Collections.IEnumerator.Current
                {
                    get { throw (new Exception("The method or operation is not implemented.")); }
                }

                #endregion

                /// <summary>
                /// Gets the report document ID.
                /// </summary>
                public long? ReportDocumentID
                {
                    // These results never carry a report document ID.
                    get { return null; }
                }

            }
        }

        /// <summary>
        /// Handles font access through the DJDE library.
        /// </summary>
        public class DJDEFontDataAccessRegistry
        {
            /// <summary>
            /// Lazy creation builds the single instance on first use of Instance.
            /// </summary>
            static Lazy<DJDEFontDataAccessRegistry> _instance = new Lazy<DJDEFontDataAccessRegistry>(
                () =>
                {
                    return new DJDEFontDataAccessRegistry();
                });

            private DJDEFontDataAccessRegistry()
            {
            }

            public static DJDEFontDataAccessRegistry Instance
            {
                get { return _instance.Value; }
            }

            /// <summary>
            /// Stays null until InitializeFactory is called, and a later call replaces the factory.
            /// </summary>
            private IDJDEFontDataAccessFactory _factory;

            public void InitializeFactory(IDJDEFontDataAccessFactory factory)
            {
                _factory = factory;
            }

            internal IDJDEFontDataAccessFactory GetService()
            {
                // Without an installed factory, a new default factory is created on every call.
                return _factory ?? new DJDEFontDataAccessFactory();
            }
        }

        /// <summary>
        /// default DJDE font data access factory.
        /// </summary>
        internal class DJDEFontDataAccessFactory : IDJDEFontDataAccessFactory
        {
            /// <summary>
            /// Create a new DJDEFontDataAccess
            /// </summary>
            /// <param name="dataSourceName">Name Of DataSource</param>
            public IDJDEFontDataAccess Create(string dataSourceName)
            {
                // Each call returns a fresh data access bound to the given data source.
                return new DJDEFontDataAccess(dataSourceName);
            }
        }

        /// <summary>
        /// Data Access class for DJDE Fonts.
        /// </summary>
        public class DJDEFontDataAccess : DataAccessBase, IDJDEFontDataAccess
        {
            public DJDEFontDataAccess(string datasource) : base(datasource) { }

            /// <summary>
            /// Filters by font set name as a single parameter, bound from GetFontList's argument,
            /// and orders the rows by sequence number.
            /// </summary>
            private IQuery _query = Select.From<bitmapfont>()
                                .Where.Column(bitmapfont.Columns.FONTSETNAME).Equals.Value
                                .OrderAscendingBy.Column(bitmapfont.Columns.SEQNUM)
                                .EndQuery;

            /// <summary>
            /// Gets the bitmap fonts of the given font set, ordered by sequence number.
            /// </summary>
            /// <param name="name">The font set name.</param>
            public DataObjectList<bitmapfont> GetFontList(string name)
            {
                // Runs the query on a new data operation from the base class, once per call.
                return _query.ExecuteList<bitmapfont>(NewDataOperation(), name);
            }
        }

        private partial class DocumentProcessor : IDisposable
        {
            #region private fields
            /// <summary>
            /// Cached page handler, reused across calls only while _keepPageHandler is true.
            /// </summary>
            private PageHandler _pageHandler;
            private ISessionContext _sessionContext;

            private bool _keepPageHandler;
            private bool _isDisposed;

            #endregion

            #region Properties
            internal bool Cancelled { get; set; }
            #endregion

            #region constructors
            public DocumentProcessor(ISessionContext sessionContext)
            {
                _sessionContext = sessionContext;
                _keepPageHandler = false;
                Cancelled = false;
            }

            /// <summary>
            /// Cancelled is not set here and so keeps its default of false.
            /// </summary>
            public DocumentProcessor(ISessionContext sessionContext, bool keepPageHandler)
            {
                _sessionContext = sessionContext;
                _keepPageHandler = keepPageHandler;
            }


            #endregion

            private PageHandler getPageHandler(ISessionContext sessionContext, IRenditionContext renditionContext, ContentType contentType)
            {
                if (_pageHandler == null)
                {
                    // Native requests get the stored bytes through DefaultPageHandler unless the
                    // rendition shows annotations and overlays. Plain text, TIFF and PDF requests
                    // create no handler here, so the result is null unless one is already cached.
                    if (contentType == ContentType.Native && renditionContext.Rendition.DisplayType != DisplayType.AnnotationsAndOverlays)
                    {
                        _pageHandler = new DefaultPageHandler(sessionContext, renditionContext);
                    }
                    else if (contentType != ContentType.PlainText && contentType != ContentType.TiffImage && contentType != ContentType.PDF)
                    {
                        _pageHandler = PageHandlerFactory.GetPageHandler(sessionContext, renditionContext, contentType);
                    }
                }

                return _pageHandler;
            }

            #region Document Page API

            public PageHandlerResults GetPage(IRenditionContext renditionContext, IGetPageProperties properties)
            {
                // A request must name either a DocumentPage or a PageNumber.
                if (properties.GeneralProperties.DocumentPage == null)
                {
                    if (properties.GeneralProperties.PageNumber == null)
                    {
                        throw new ArgumentException("No Page Specified.");
                    }
                }

                long page = 0;

                //No DocumentPage, default to PageNumber
                if (properties.GeneralProperties.DocumentPage == null)
                {
                    page = properties.GeneralProperties.PageNumber.Value;
                }
                else //Has DocumentPage ser PageNumber and DocumentPage.
                {
                    // A supplied DocumentPage wins: its page number overwrites PageNumber so later
                    // handlers see a matching value.
                    page = properties.GeneralProperties.DocumentPage.Page;
                    properties.GeneralProperties.PageNumber = page;
                }

                OverlayItem overlayItem = null;
                // Overlay handling takes over when an overlay applies to this page.
                if (shouldApplyOverlay(renditionContext, page, properties, out overlayItem))
                {
                    return getOverlayPageData(renditionContext, overlayItem, page, properties);
                }

                // UnityForm renditions have dedicated TIFF and PNG paths; any other content type
                // falls through to standard handling.
                if (renditionContext.DisplayType == DisplayType.UnityForm)
                {
                    PageRangeSet range = PageRangeSet.FromSinglePage(page);
                    if (properties.GeneralProperties.ContentType == ContentType.TiffImage)
                    {
                        return new PageHandlerResults(getUnityFormImagePageDataFromRange(renditionContext, range, properties));
                    }
                    else if (properties.GeneralProperties.ContentType == ContentType.PngImage)
                    {
                        return new PageHandlerResults(getUnityFormImagePageDataForPngImagePage(renditionContext, page, properties));
                    }
                }

                return getStandardPageData(renditionContext, page, properties);
            }

            private bool shouldApplyOverlay(IRenditionContext renditionContext, long page, IGetPageProperties properties, out OverlayItem overlayItem)
            {
                overlayItem = null;

                // Renditions destroyed by records management or document retention never get an
                // overlay.
                if (!renditionContext.IsDestroyedByRecordsManagement && 
                    !renditionContext.IsDestroyedByDocumentRetention)
                {
                    overlayItem = renditionContext.GetOverlayItem();
                }

                if (overlayItem == null)
                {
                    return false;
                }

                // When the overlay is not explicitly on, or the page is for printing, it applies
                // only if checkPageToForcePrintOverlay allows it for this page.
                if (properties.OverlayProperties.OverlaySettings != OverlaySetting.OverlayOn ||
                        properties.GeneralProperties.ForPrinting)
                {
                    if (!checkPageToForcePrintOverlay(renditionContext, properties, overlayItem))
                    {
                        return false;
                    }
                }

                bool applyOverlay = false;

                if (overlayItem != null)
                {
                    applyOverlay = checkPageToAllowOverlay(renditionContext, page, properties, overlayItem);

                    // Note that this writes View into the caller's properties when no overlay type
                    // was given.
                    if (properties.OverlayProperties.OverlayType == OverlayType.None)
                    {
                        properties.OverlayProperties.OverlayType = OverlayType.View;
                    }
                }

                long overlayId = 0;

                if (applyOverlay)
                {
                    // Picks the overlay ID that matches the overlay type; for any type not listed,
                    // the ID stays 0.
                    switch (properties.OverlayProperties.OverlayType)
                    {
                        case OverlayType.View:
                            overlayId = overlayItem.OverlayIDView;
                            break;
                        case OverlayType.Print:
                            overlayId = overlayItem.OverlayIDPrint;
                            break;
                        case OverlayType.FaxCompatible:
                            overlayId = overlayItem.OverlayIDFax;
                            break;
                        default:
                            break;
                    }

                    //No valid overlay id found, continue with base image.
                    if (overlayId == 0)
                    {
                        applyOverlay = false;
                    }
                }

                return applyOverlay;
            }

            /// <summary>
            /// Gets page data.
            /// </summary>
            private PageHandlerResults getStandardPageData(IRenditionContext renditionContext, long page, IGetPageProperties properties)
            {
                Guard.VerifyArgumentNotNull(renditionContext, "renditionContext");
                Guard.VerifyArgumentNotNull(properties, "properties");

                try
                {
                    // Always determine a content type, it could be modified by pluggin content types, overlay requests or such.
                    properties.GeneralProperties.ContentType = GetPageProperties.DetermineContentType(properties.GeneralProperties.ContentType, properties.OverlayProperties.OverlaySettings, renditionContext.Rendition, _sessionContext.Session);

                    // The handler is chosen from the content type just determined, unless one is
                    // already cached from an earlier call.
                    if (_pageHandler == null)
                    {
                        _pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, properties.GeneralProperties.ContentType);
                    }

                    PageHandlerResults data;

                    // Native content is always treated as supported, so it goes straight to the
                    // handler.
                    if (isContentTypeSupportedByPageHandler(properties))
                    {
                        // content type is supported, return the page.  Please note, more than one handler
                        // may handle the same data formats.  This will give precedent to the file type handler
                        // if the conversion param supports the particular file type.
                        data = _pageHandler.GetPage(properties);
                    }
                    else
                    {
                        // if not supported and can't be converted = error.
                        if (!renditionContext.CanConvertToImage)
                        {
                            // The error names the content type, document, revision and rendition
                            // file type.
                            string dataFormatExceptionString = String.Format("Content type '{0}' ", properties.GeneralProperties.ContentType);
                            dataFormatExceptionString += String.Format("not supported for document#({0}), ", renditionContext.Document.ID);
                            dataFormatExceptionString += String.Format("revision#({0}), rendition#({1})", renditionContext.RevisionID, renditionContext.FileTypeID);

                            throw new ArgumentException(dataFormatExceptionString);
                        }

                        //Store off user requested content type.
                        ContentType originalContentType = properties.GeneralProperties.ContentType;

                        // if not supported and it is convertable, try and obtain a convertable page
                        // object and update the content type to let the page handler get a renderable format
                        properties.GeneralProperties.ContentType = _pageHandler.DefaultRenderFormat;

                        // The handler is asked for its default render format, and the result is
                        // then converted to the requested type.
                        data = _pageHandler.GetPage(properties);

                        // Restores the requested type so that conversion targets what the caller
                        // asked for.
                        properties.GeneralProperties.ContentType = originalContentType;

                        // don't try and convert an empty stream...
                        if (!data.IsEmpty)
                        {
                            // Empty results are returned as they are, without conversion.
                            data = convertPageDataIfRequired(data, page, properties);
                        }
                    }

                    // An empty result clears the keep flag, so the handler is disposed even if the
                    // processor was built to keep it.
                    setShouldkeepPageHandler(data);

                    return data;
                }
                finally
                {
                    // Runs on success and on failure, so the handler is disposed unless it is
                    // being kept.
                    diposePageHandlerIfNecessary();
                }
            }

            private bool isContentTypeSupportedByPageHandler(IGetPageProperties properties)
            {
                if (properties.GeneralProperties.ContentType == ContentType.Native ||
                    _pageHandler.ContentTypeSupported(properties.GeneralProperties.ContentType))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// The flag can only be cleared here, never set.
            /// </summary>
            private void setShouldkeepPageHandler(PageHandlerResults results)
            {
                if (results.IsEmpty)
                {
                    _keepPageHandler = false;
                }
            }

            private void diposePageHandlerIfNecessary()
            {
                if (!_keepPageHandler)
                {
                    disposePageHandler();
                }
            }

            private PageHandlerResults getOverlayPageData(IRenditionContext renditionContext, OverlayItem overlayItem, long page, IGetPageProperties properties)
            {
                Guard.VerifyArgumentNotNull(renditionContext, "renditionContext");
                Guard.VerifyArgumentNotNull(overlayItem, "overlayItem");
                Guard.VerifyArgumentNotNull(properties, "properties");

                try
                {
                    // Always determine a content type, it could be modified by pluggin content types, overlay requests or such.
                    properties.GeneralProperties.ContentType = GetPageProperties.DetermineContentType(properties.GeneralProperties.ContentType, properties.OverlayProperties.OverlaySettings, renditionContext.Rendition, _sessionContext.Session);

                    PageHandlerResults data = null;

                    // When the handler draws overlays itself, the overlay is forced on and the
                    // page comes straight from the handler.
                    if (PageHandler.HandlerProvidesOverlay(renditionContext))
                    {
                        // The page handler natively support overlay, make sure we turn it on and return the page.
                        properties.OverlayProperties.OverlaySettings = OverlaySetting.OverlayOn;

                        if (_pageHandler == null)
                        {
                            _pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, properties.GeneralProperties.ContentType);
                        }

                        data = _pageHandler.GetPage(properties);
                    }
                    else
                    {
                        // Otherwise the overlay image for this page comes from the cache, is
                        // combined with the page, and the result is converted to the requested
                        // type.
                        Drawing.OverlayProperties overlayProperties = OverlayCache.GetOverlayProperties(renditionContext.Rendition, properties);

                        using (IImage overlayImage = OverlayCache.GetOverlayImage(_sessionContext.Session, overlayProperties.OverlayID, page))
                        {
                            data = getOverlayPage(renditionContext, overlayImage, overlayProperties, properties);
                        }

                        data = convertPageDataIfRequired(data, page, properties);
                    }

                    setShouldkeepPageHandler(data);

                    return data;
                }
                catch
                {
                    // Any failure in overlay handling falls back to the plain page; if that also
                    // fails, empty results are returned instead of an exception.
                    try
                    {
                        return getStandardPageData(renditionContext, page, properties);
                    }
                    catch
                    {
                        return new PageHandlerResults();
                    }
                }
                finally
                {
                    diposePageHandlerIfNecessary();
                }
            }
            #endregion
        }
    }
}
