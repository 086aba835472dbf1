using Datalogics.PDFL;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.PDF;

using System;

namespace Meldanix.Core {
    /// <summary>
    /// Encapsulates behavior needed to import or update items in OnBase.
    /// </summary>
     public class PDFStorageHandler : StorageHandler {

        /// <summary>
        /// PDFStorageHandler Constructor. NOTE: THIS IS FOR SERVER-SIDE USE ONLY!
        /// </summary>
        /// <param name="session">Session associated with the current Disk Group.</param>
         public PDFStorageHandler(Session session)
            : base(session) { }
        #region Protected Methods
        /// <summary>
        /// Overrides the internal CreatePages method to handle simple page creation of PDF renditions when multiple pages are present.
        /// Simple page creation requires a one-to-one mapping between pages and page layouts - each instance of pageData will result in one new DocumentPage.
        /// The StorageRef of each newly created document page will return a relative path for the page created.
        /// </summary>
        /// <param name="pageDataList">The list of page datas that are to be attached to the DocumentPageList.</param>
        /// <param name="props">The diskgroup information and binary properties for the storage operation.</param>
        /// <returns>A list of DocumentPages that contains the relative path of the physical location on the diskgroup that will be used to store the pages.</returns>
        protected internal override DocumentPageList CreatePages(PageDataList pageDataList, DocumentStorageProperties props) {

            DocumentPageList documentPages = new DocumentPageList();

            using (documentPages.WritableContext()) {
                var archival = PlatterManagement.Factory.GetArchival(_session);
                var dgID = GetDiskgroupIDForStorage(_session, props);

                FileType fileType = props.SystemProperties.FileType;
                // Only SingleImageRenderedPDF gets one page entry per PDF page with measured size;
                // every other type gets one entry per page data.
                bool createIndividualPageEntries = (fileType.FileTypeID == FileTypes.SingleImageRenderedPDF);

                // The library handle and the opened document are released in the finally block,
                // even when page creation throws.
                IDisposable pdfLibrary = PDFLibrary.GetPDFLibrary();
                // This stays null if opening fails, and the finally block and the per-page
                // measuring both depend on that null state.
                PDFDocument pdfDoc = null;

                try {
                    foreach (var pageData in pageDataList) {
                        pageData.GeneralProperties.Extension = GetExtension(pageData, fileType);

                        var storageRef = archival.CopyPageToDiskgroup(dgID, pageData, fileType, props.DocumentProperties.TextEncoding);
                        PageCreation pageFlags = props.BatchProperties.BatchID > 0 ? PageCreation.PCLRE : PageCreation.None;

                        if (props.PageLayoutProperties.Offset > 0) {
                            pageFlags |= PageCreation.Subpage;
                        }

                        long pageCount = 1;
                        // The page count stays 1 when the PDF cannot be opened or reports zero
                        // pages, and in that case it is marked as not calculated.
                        bool actualPageCountCalculated = calculatePageCount(fileType, createIndividualPageEntries, ref pdfDoc, pageData, ref pageCount);

                        // SingleImageRenderedPDF needs a special case if no pdf library exception is thrown above and pdfDoc is null
                        // to ensure that the item data record has a page count equal to the number of page as well as a set of document
                        // page in the action record.
                        long totalPageCount = 1;
                        checkIfImageRenderedPDF(createIndividualPageEntries, ref pageFlags, ref pageCount, ref actualPageCountCalculated, ref totalPageCount);

                        // totalPageCount is 1 except for SingleImageRenderedPDF, where it becomes
                        // the PDF's page count and one entry is created per PDF page.
                        for (long i = 0; i < totalPageCount; i++) {
                            var page = CoreDocumentPage.Create(_session, 0, storageRef.Length,
                                storageRef.DiskgroupId, storageRef.LogicalPlatterId, i, storageRef.RelativePath,
                                props.BatchProperties.BatchID, pageFlags, fileType, storageRef.TextEncoding);
                            page.PageCount = pageCount;
                            page.PageCountCalculated = actualPageCountCalculated;

                            if (createIndividualPageEntries) {
                                // PDF page indexes are zero-based and match the loop counter; the
                                // cast to int limits this to int-range page counts.
                                using (var pdfPage = pdfDoc.GetPage((int)i)) {
                                    using (var dlPage = pdfPage.DatalogicsPage) {
                                        using (var mediabox = dlPage.CropBox) {
                                            page.VerticalDPI = DatalogicsPDF.DEFAULT_DPI;
                                            page.HorizontalDPI = DatalogicsPDF.DEFAULT_DPI;
                                            // The crop box is measured in points at 72 per inch
                                            // and converted to pixels at the default DPI. For
                                            // example, at 300 DPI a 792-point height gives 3300.
                                            page.Height = (long)(mediabox.Height * DatalogicsPDF.DEFAULT_DPI / 72d);
                                            page.Width = (long)(mediabox.Width * DatalogicsPDF.DEFAULT_DPI / 72d);
                                        }
                                    }
                                }
                            }
                            documentPages.Add(page);
                        }
                    }
                }
                catch (LibraryException ex) {
                    Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                    // Rethrowing with "throw ex" resets the stack trace to this line; the error
                    // has already been logged above.
                    throw ex;
                }
                finally {
                    if (pdfDoc != null) {
                        pdfDoc.Dispose();
                    }
                    if (pdfLibrary != null) {
                        pdfLibrary.Dispose();
                    }
                }
                return documentPages;
            }
        }

        /// <summary>
        /// Builds page entries that point at the existing first rendition page's stored file
        /// without copying anything, and follows the same per-page rules as CreatePages.
        /// </summary>
        protected internal override DocumentPageList MigratePages(PageDataList pageDataList, DocumentStorageProperties props) {

            // This throws if the rendition has no pages.
            DocumentPage page = props.DocumentProperties.Rendition.Pages[0];
            DocumentPageList documentPages = new DocumentPageList();

            using (documentPages.WritableContext()) {
                FileType fileType = props.SystemProperties.FileType;
                bool createIndividualPageEntries = (fileType.FileTypeID == FileTypes.SingleImageRenderedPDF);

                IDisposable pdfLibrary = PDFLibrary.GetPDFLibrary();
                PDFDocument pdfDoc = null;

                try {
                    foreach (var pageData in pageDataList) {
                        pageData.GeneralProperties.Extension = GetExtension(pageData, fileType);
                        PageCreation pageFlags = page.BatchID > 0 ? PageCreation.PCLRE : PageCreation.None;

                        if (page.Offset > 0) {
                            pageFlags |= PageCreation.Subpage;
                        }

                        long pageCount = 1;
                        bool actualPageCountCalculated = calculatePageCount(fileType, createIndividualPageEntries, ref pdfDoc, pageData, ref pageCount);

                        // SingleImageRenderedPDF needs a special case if no pdf library exception is thrown above and pdfDoc is null
                        // to ensure that the item data record has a page count equal to the number of page as well as a set of document
                        // page in the action record.
                        long totalPageCount = 1;
                        checkIfImageRenderedPDF(createIndividualPageEntries, ref pageFlags, ref pageCount, ref actualPageCountCalculated, ref totalPageCount);

                        for (long i = 0; i < totalPageCount; i++) {
                            var docPage = CoreDocumentPage.Create(_session, 0, page.Size,
                                page.DiskgroupID, page.LogicalPlatterID, i, page.RelativePath,
                                page.BatchID, pageFlags, fileType, page.TextEncoding);

                            setPageInformation(createIndividualPageEntries, pdfDoc, pageCount, actualPageCountCalculated, i, docPage);
                            documentPages.Add(docPage);
                        }
                    }
                }
                catch (LibraryException ex) {
                    Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                    throw ex;
                }
                finally {
                    pdfDoc?.Dispose();
                    if (pdfLibrary != null) {
                        pdfLibrary.Dispose();
                    }
                }

                return documentPages;
            }
        }

        /// <summary>
        /// For SingleImageRenderedPDF, moves the real page count into the loop counter, sets each
        /// entry's page count to 1 and marks it not calculated, and adds the SIRPDF flag. Other
        /// types are left unchanged.
        /// </summary>
        private static void checkIfImageRenderedPDF(bool createIndividualPageEntries, ref PageCreation pageFlags, ref long pageCount, ref bool actualPageCountCalculated, ref long itemDataPageCounter) {
            if (createIndividualPageEntries) {
                pageFlags = pageFlags | PageCreation.SIRPDF;
                itemDataPageCounter = pageCount;
                pageCount = 1;
                actualPageCountCalculated = false;
            }
        }

        /// <summary>
        /// The PDF is read only when per-page entries are wanted. In that case pdfDoc must be open
        /// and i must be a valid zero-based page index.
        /// </summary>
        private static void setPageInformation(bool createIndividualPageEntries, PDFDocument pdfDoc, long pageCount, bool actualPageCountCalculated, long i, DocumentPage page) {
            page.PageCount = pageCount;
            page.PageCountCalculated = actualPageCountCalculated;

            if (createIndividualPageEntries) {
                using (var pdfPage = pdfDoc.GetPage((int)i)) {
                    using (var dlPage = pdfPage.DatalogicsPage) {
                        using (var mediabox = dlPage.CropBox) {
                            page.VerticalDPI = DatalogicsPDF.DEFAULT_DPI;
                            page.HorizontalDPI = DatalogicsPDF.DEFAULT_DPI;
                            page.Height = (long)(mediabox.Height * DatalogicsPDF.DEFAULT_DPI / 72d);
                            page.Width = (long)(mediabox.Width * DatalogicsPDF.DEFAULT_DPI / 72d);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the page data's stream as a PDF and assigns it to pdfDoc, so the caller must
        /// dispose it. The return value is true only when a nonzero page count was read.
        /// </summary>
        private static bool calculatePageCount(FileType fileType, bool createIndividualPageEntries, ref PDFDocument pdfDoc, PageData pd, ref long pageCount) {
            bool actualPageCountCalculated = false;

            try {
                pdfDoc?.Dispose();
                pdfDoc = null;
                pdfDoc = new PDFDocument(pd.Stream, true);
                if (pdfDoc != null && pdfDoc.PageCount != 0) {
                    pageCount = pdfDoc.PageCount;
                    actualPageCountCalculated = true;
                }
            }
            catch (LibraryException ex) {
                Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                // For SingleImageRenderedPDF, this specific library error code is rethrown rather
                // than being treated as an uncounted page.
                if (ex.ErrorCode == 1073938471 && createIndividualPageEntries) {
                    throw ex;
                }

                // If the document never opened and the file type needs per-page entries, the input
                // is rejected as a file type mismatch.
                if (pdfDoc == null) {
                    if (fileType.FileTypeID.Equals(FileTypes.SingleImageRenderedPDF)) {
                        throw new Types.MeldanixException("Invalid file type selected.", (long)MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.CORE_FILETYPE_NOMATCH));
                    }
                }
            }

            return actualPageCountCalculated;
        }

        protected internal override Rendition StoreDocumentOverwrite(DocumentPageList newDocumentPages, DocumentStorageProperties props) {
            // Only SingleImageRenderedPDF overwrites in place by updating the existing document
            // and storing it as an Update. All other types use the base behaviour.
            if (props.SystemProperties.FileType.FileTypeID == FileTypes.SingleImageRenderedPDF) {
                var rendition = OverwriteChecks(props);

                UpdateDocument(rendition.Document, newDocumentPages, props, true);
                props.DocumentProperties.StorageType = StorageType.Update;
                StorageHandler.StoreDocument(_session, rendition.Document, props);

                return rendition;
            }
            else {
                return base.StoreDocumentOverwrite(newDocumentPages, props);
            }
        }
        #endregion
    }
}
