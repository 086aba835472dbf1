/*
 * Packages a list of renditions into one zip stream and sends viewer requests (transform, text
 * search, cross reference) to short-lived page handlers. Static helpers save an image, or selected
 * image pages, to a temporary file. createZipPackage walks the renditions in order: before each
 * one it disposes the shared page handler, then renders the document through GetDocument and
 * writes the result as an archive entry under a de-duplicated name. The package lives in a
 * temporary file that is deleted when its stream closes, so the returned PageData controls the
 * package's lifetime. Dispose releases the shared page handler once, and later calls change
 * nothing.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core;
using Doc = Meldanix.Core.Document;

namespace Meldanix.Core
{
    /// <summary>
    /// Provides functionality to convert particular file types to images so that they can be viewed and displayed in some way.
    /// </summary>
    public sealed partial class DocumentDataProvider
    {
        /// <summary>
        /// Performs all of the functions of a T1C viewer OR a SweetSpot viewer.
        /// </summary>
        private partial class DocumentProcessor : IDisposable
        {
            /// <summary>
            /// Saves the image to file.
            /// </summary>
            /// <param name="image">The image.</param>
            /// <param name="pageProps">The page props.</param>
            /// <param name="tempFile">The temp file.</param>
            /// <param name="useJpegCompression">if set to <c>true</c> [use jpeg compression].</param>
            /// <returns></returns>
            private static String saveImageToFile(Meldanix.Drawing.IImage image, IGetPageProperties pageProps, String tempFile, bool useJpegCompression)
            {
                Meldanix.Drawing.BITMAPINFOHEADER header = image.GetBitmapInfoHeader();
                // Takes the larger of the two header resolutions and assigns it to both axes, so a
                // header holding 7874 and 11811 pixels per meter ends with 11811 on both.
                long dpiScale = Math.Max(header.XPelsPerMeter, header.YPelsPerMeter);
                header.XPelsPerMeter = (int) dpiScale;
                header.YPelsPerMeter = (int) dpiScale;
                String dummy;
                String fileExtension;
                // Only the file type and the extension from the helper are used; the other out
                // value is ignored.
                Drawing.ImageFileType ift = ImageUtilities.DetermineOutputImageFileType(pageProps, image, out dummy, out fileExtension);
                // The file type comes from the page properties and the image itself, while JPEG
                // compression inside TIFF follows the caller's flag.
                Drawing.ImageSaveProps iprops = new Drawing.ImageSaveProps
                                                {
                                                    FileName = tempFile,
                                                    FileType = ift,
                                                    JPEGTIFFSystemSetting = useJpegCompression
                                                };
                image.SaveToFile(iprops);
                // Returns the extension chosen for the output image type so the caller can name
                // the saved file.
                return fileExtension;
            }

            /// <summary>
            /// Saves the image page data to file.
            /// </summary>
            /// <param name="pd">The pd.</param>
            /// <param name="pages">The pages.</param>
            /// <param name="tempFile">The temp file.</param>
            /// <returns></returns>
            private static String saveImagePageDataToFile(PageData pd, PageRangeSet pages, String tempFile)
            {
                // Pages are written only when the range is not the explicit all-pages form;
                // otherwise nothing is written here and the TIFF extension is still returned.
                if (!pages.IsExplicitAllPages)
                {
                    // One set of save properties is reused for every page in the range, so each
                    // page is saved as TIFF to the same temporary file name.
                    Drawing.ImageSaveProps iprops = new Drawing.ImageSaveProps
                                                    {
                                                        FileName = tempFile,
                                                        FileType = Drawing.ImageFileType.Tiff
                                                    };
                    foreach (long p in pages)
                    {
                        // Range entries are longs and are narrowed to int for the image loader.
                        int currentPage = (int) p;
                        try
                        {
                            // Each page is loaded by its index from the start of the page data
                            // stream and disposed right after it is saved.
                            using (Drawing.IImage image = Drawing.Image.FromStream(pd.Stream, 0, currentPage))
                            {
                                Drawing.BITMAPINFOHEADER header = image.GetBitmapInfoHeader();
                                // Same resolution step as in saveImageToFile: the larger of the
                                // two values is assigned to both axes.
                                long dpiScale = Math.Max(header.XPelsPerMeter, header.YPelsPerMeter);
                                header.XPelsPerMeter = (int) dpiScale;
                                header.YPelsPerMeter = (int) dpiScale;
                                image.SaveToFile(iprops);
                            }
                        }
                        catch
                        {
                            // Any failure while loading or saving a page ends the loop without
                            // rethrowing, and later pages in the range are not attempted.
                            break;
                        }
                    }
                }
                // The TIFF extension is returned on every path, including when no page was
                // written.
                return ExtensionString.tif;
            }

            /// <summary>
            /// Checks the document to determine if we have proper overlays to show a
            /// </summary>
            /// <param name="renditionContext">The rendering context.</param>
            /// <param name="isPrinting">if set to <c>true</c> [is printing].</param>
            /// <returns></returns>
            private bool checkDocumentToAllowOverlay(IRenditionContext renditionContext, bool isPrinting)
            {
                // The display type comes from the first page's file type, or from the document
                // type when the rendition has no pages.
                FileType fileType;
                if (renditionContext.Rendition.Pages.Count > 0)
                {
                    fileType = renditionContext.Rendition.Pages[0].FileType;
                }
                else
                {
                    fileType = renditionContext.Rendition.Document.DocumentType.FileType;
                }

                DisplayType dispType = fileType.DisplayType;
                // Without an overlay item the flags stay None, so every flag check below fails and
                // the method returns false.
                OverlayItem overlay = renditionContext.Rendition.Document.GetOverlayItem();
                OverlayItem.Flags overlayFlags = OverlayItem.Flags.None;

                if (overlay != null)
                {
                    // Printing and viewing keep separate flag sets on the overlay.
                    if (isPrinting)
                    {
                        overlayFlags = overlay.PrintFlags;
                    }
                    else
                    {
                        overlayFlags = overlay.ViewFlags;
                    }
                }

                // A not-available flag blocks the overlay only for the matching display type; an
                // image-not-available flag does not affect a text document.
                if ((FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.ImageNotAvailable) && dispType == DisplayType.Image) ||
                    (FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.TextNotAvailable) && dispType == DisplayType.Text))
                {
                    return false;
                }
                #pragma warning disable CS0618
                switch (dispType)
                {
                    // Text documents allow the overlay when it is on by default or required.
                    case DisplayType.Text:
                        {
                            if (FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.TextDefaultOn) ||
                                FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.TextRequired))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    // Images and the embedded or attachment display types all share the image
                    // flags.
                    case DisplayType.Image:
                    case DisplayType.WordAttachment:
                    case DisplayType.WindowsEmbedded:
                    case DisplayType.QuickAccessAttachment:
                    case DisplayType.AccessEmbedded:
                    case DisplayType.ExcelEmbedded:
                    case DisplayType.ExcelAttachment:
                    case DisplayType.PowerPointAttachment:
                    case DisplayType.PowerPointEmbedded:
                    case DisplayType.WordEmbedded:
                        {
                            if (FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.ImageDefaultOn) ||
                                FlagUtility.IsFlagSet(overlayFlags, OverlayItem.Flags.ImageRequired))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                }
                #pragma warning restore CS0618
                // Any other display type, such as HTML or line reports, never gets an overlay.
                return false;
            }

            /// <summary>
            /// Gets the packaged documents.
            /// </summary>
            internal PageData GetPackagedDocuments(List<Rendition> renditionList, GetPackagedDocumentProperties packageProperties)
            {
                // Zip is the only supported package type; any other value throws ArgumentException
                // instead of returning an empty package.
                if (packageProperties.PackageType == PackageType.Zip)
                {
                    return createZipPackage(renditionList, packageProperties);
                }
                else
                {
                    throw new ArgumentException("Invalid or unsupported packageType.");
                }
            }

            private PageData createZipPackage(List<Rendition> renditionList, GetPackagedDocumentProperties packageProperties)
            {
                // The package is built in a temporary file opened read-write and unshared, with a
                // 32 KB buffer. DeleteOnClose removes the file when the stream closes, so whoever
                // ends up holding the stream controls its cleanup.
                System.IO.FileStream packageStream = new System.IO.FileStream(Meldanix.Common.TempFileStorage.GetFullTempFileName(ExtensionString.zip), System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None, 1024 * 32, System.IO.FileOptions.DeleteOnClose);
                // System properties are read once per package and are used only for the
                // print-title naming rule.
                SystemProperties systemProperties = SystemProperties.GetSystemProperties(_sessionContext.Session.DataSourceName);

                // Update mode allows existing entries to be looked up by name while new ones are
                // added. leaveOpen keeps the file stream usable after the archive is disposed and
                // its directory written.
                using (System.IO.Compression.ZipArchive archive = new System.IO.Compression.ZipArchive(
                        packageStream, System.IO.Compression.ZipArchiveMode.Update, leaveOpen: true))
                {
                    //loop through each document in the query results
                    foreach (Rendition rend in renditionList)
                    {
                        // Cancellation is checked before each document, and a cancelled run
                        // returns null rather than a partial archive.
                        if (Cancelled)
                        {
                            return null;
                        }

                        // need to load a new stream per document since _pagehandler points to file resources within the documents
                        disposePageHandler();

                        // Each rendition gets fresh document properties carrying only the two
                        // note-rendering settings copied from the package request.
                        IGetDocumentProperties docProperties = new GetDocumentProperties();
                        ContentType contentType = packageProperties.ContentType;

                        // AutoDetect is resolved per document from its display type. Text becomes
                        // plain text, images become TIFF, and line reports, view reports, HTML and
                        // RTF become HTML. Any other display type is passed on as AutoDetect.
                        if (contentType == ContentType.AutoDetect)
                        {
                            if (rend.FileType.DisplayType == DisplayType.Text)
                            {
                                contentType = ContentType.PlainText;
                            }
                            else if (rend.FileType.DisplayType == DisplayType.Image)
                            {
                                contentType = ContentType.TiffImage;
                            }
                            else if (rend.FileType.DisplayType == DisplayType.LineReport || rend.FileType.DisplayType == DisplayType.ViewReport
                                    || rend.FileType.DisplayType == DisplayType.Html || rend.FileType.DisplayType == DisplayType.Rtf)
                            {
                                contentType = ContentType.TextHtml;
                            }
                        }

                        docProperties.RenderNoteAnnotations = packageProperties.RenderNoteAnnotations;
                        docProperties.RenderNoteText = packageProperties.RenderNoteText;
                        // The rendered document is disposed once its bytes have been copied into
                        // the archive.
                        using (PageData pageDataForCurrentDocInList = GetDocument(new RenditionContext(rend), contentType, docProperties))
                        {
                            String name = rend.Document.Name;

                            // The print title replaces the document name only when the request
                            // asks for e-mail naming and the system setting enables print titles
                            // for mail attachments.
                            if (packageProperties.UseEmailSettingsForName && systemProperties.UsePrintTitleForMailAttachment)
                            {
                                name = rend.Document.PrintTitle;
                            }

                            // The entry name is the safe form of the name plus the rendered
                            // output's extension, for example Invoice.pdf when the safe name is
                            // Invoice and the output extension is pdf.
                            string fileName = Common.Core.Utility.PackageUtils.CreateSafeFileName(name, true) + "." + pageDataForCurrentDocInList.GeneralProperties.Extension;

                            // On a name clash the document ID is appended, so a second Invoice
                            // with ID 42 becomes Invoice_42.pdf. If that name also exists, the
                            // document is left out of the package.
                            if (archive.Entries.Count > 0 && archive.GetEntry(fileName) != null)
                            {
                                fileName = Common.Core.Utility.PackageUtils.CreateSafeFileName(name, true) + "_" + rend.Document.ID.ToString() + "." + pageDataForCurrentDocInList.GeneralProperties.Extension;
                                if (archive.GetEntry(fileName) != null)
                                {
                                    // Prevent duplicate file names
                                    continue;
                                }
                            }

                            System.IO.Compression.ZipArchiveEntry entry = archive.CreateEntry(fileName, System.IO.Compression.CompressionLevel.Fastest);
                            System.IO.Stream documentStream = pageDataForCurrentDocInList.Stream;
                            // The entry stream is closed before the next document, so each
                            // document's bytes are fully written into its entry first.
                            using (System.IO.Stream zipEntryStream = entry.Open())
                            {
                                StreamUtils.CopyStreamToStream(documentStream, zipEntryStream);
                            }
                        }
                    }
                }

                // Disposing the archive above has written its central directory; rewinding lets
                // the consumer read the zip from its first byte.
                packageStream.Seek(0, System.IO.SeekOrigin.Begin);
                // The returned PageData takes over the package stream and labels it as
                // application/zip.
                return new PageData(packageStream, ExtensionString.zip)
                            {GeneralProperties = {ContentType = "application/zip"}};
            }

            #region public methods

            /// <summary>
            /// Populates the TransformProperties object with translation information from T1W.
            /// </summary>
            /// <param name="renditionContext">The rendering context.</param>
            /// <param name="transformProps">Transform properties object</param>
            public void GetTransform(IRenditionContext renditionContext, TransformProperties transformProps)
            {
                // Each call creates its own native-format page handler and disposes it on return,
                // separate from the shared _pageHandler field.
                using (PageHandler pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, ContentType.NativeFormat))
                {
                    pageHandler.GetTransform(transformProps);
                }
            }

            /// <summary>
            /// Performs a text search of a document.
            /// </summary>
            /// <param name="renditionContext">The rendering context.</param>
            /// <param name="props">The text search properties.</param>
            /// <returns>An object containing the results of the text search.</returns>
            public ITextSearchResults TextSearch(IRenditionContext renditionContext, TextSearchProperties props)
            {
                using (PageHandler pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, ContentType.NativeFormat))
                {
                    // Overlay settings from the session and rendition are applied to the search
                    // properties before the handler searches.
                    SetOverlayProperties(_sessionContext.Session, renditionContext.Rendition, props);

                    return pageHandler.TextSearch(props);
                }
            }

            /// <summary>
            /// Performs a text search cross reference execution.
            /// </summary>
            /// <param name="renditionContext">The rendering context.</param>
            /// <param name="properties">A CrossReferenceProperties class object containing the cross reference information to execute.</param>
            public CrossReferenceResults ExecuteCrossReference(IRenditionContext renditionContext, CrossReferenceProperties properties)
            {
                // Process and cross-reference retrieval privilege checks are overridden only
                // within the using scope, which also covers the handler's cross reference call.
                ISecurityOverride securityOverride = _sessionContext.Session.Security;
                List<Meldanix.DocumentPrivilege> privNums = new List<DocumentPrivilege>();
                privNums.Add(DocumentPrivilege.ProcessRetrieve);
                privNums.Add(DocumentPrivilege.XReferenceRetrieve);
                using (securityOverride.OverrideDocumentTypePrivilegeChecks(privNums))
                {
                    using (PageHandler pageHandler = PageHandlerFactory.GetPageHandler(_sessionContext, renditionContext, ContentType.NativeFormat))
                    {
                        return pageHandler.CrossReference(properties);
                    }
                }
            }

            /// <summary>
            /// disposes of the page handler if it exists
            /// </summary>
            private void disposePageHandler()
            {
                // Clearing the field after disposing makes repeated calls harmless, which lets
                // createZipPackage call this before every document.
                if (_pageHandler != null)
                {
                    _pageHandler.Dispose();
                    _pageHandler = null;
                }
            }
            #endregion public methods

            #region IDisposable Members
            /// <inheritdoc/>
            public void Dispose()
            {
                // Dispose(true) - called only by client
                Dispose(isDisposing: true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Releases unmanaged and - optionally - managed resources
            /// </summary>
            /// <param name="isDisposing">if <code>true</code>, release both managed and managed resources, otherwise <code>false</code></param>
            protected virtual void Dispose(bool isDisposing)
            {
                // The flag makes Dispose idempotent. The page handler is released only on the
                // explicit Dispose path, not when isDisposing is false.
                if (!_isDisposed)
                {
                    if (isDisposing)
                    {
                        // dispose of the page handler
                        disposePageHandler();
                    }
                    _isDisposed = true;
                }
            }
            #endregion IDisposable Members
        }
    }
}
