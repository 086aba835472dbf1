using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Core.License;
using Meldanix.PDF;

namespace Meldanix.Core
{
    /// <summary>
    /// Used to create, modify, and save PDF documents. All pages included in this document must be from the same storage ApplicationServer.
    /// </summary>
    public class PDFDocumentEditor : PageBasedDocumentEditor
    {
        /// <summary>
        /// Holds the pages being assembled; it is disposed and cleared once Execute saves it, so
        /// every public member checks for disposal first.
        /// </summary>
        private PDFDocument _pdf;
        private IDisposable _pdflLibrary;

        /// <summary>
        /// Cache of the last PDF rendition pages were taken from, so adding many pages from one
        /// source reads and parses it only once.
        /// </summary>
        private Rendition _cachedRendition;
        private PDFDocument _cachedPDF;
        private PageData _cachedPageData;

        #region Constructor

        /// <summary>
        /// Throws if the data source lacks the PDF conversion license or the PDF library cannot be
        /// obtained; the library handle is released in Dispose.
        /// </summary>
        internal PDFDocumentEditor(Session session, Action action, DocumentStorageProperties dsp)
            : base(session, action, dsp)
        {
            ILicenseManager lman = LicenseManager.GetLicenseManager(session.DataSourceName);
            if (!lman.IsProductLicensed(ProductType.PDFConversions))
            {
                throw new InvalidLicensingException("System is not properly licensed for product type '" + ProductType.PDFConversions.ToString() + "'(" + ProductType.PDFConversions.ToString() + ").");
            }

            _pdflLibrary = PDFLibrary.GetPDFLibrary();
            if (_pdflLibrary == null)
            {
                throw new InvalidOperationException("Unable to instantiate PDF Library");
            }

            // CopyParentPages for PDF is only used via RenditionAPI
            if (dsp.DocumentProperties.CopyParentPages)
            {
                // When copying parent pages, every page of the source rendition is loaded and
                // logged as an existing page, so the page log starts aligned with the PDF.
                DocumentDataProvider provider = new DocumentDataProvider(_session);
                PageData pgData = provider.GetDocument(dsp.DocumentProperties.Rendition, ContentType.NativeFormat);
                _pdf = new PDFDocument(pgData.Stream);
                for (int i = 0; i < _pdf.PageCount; i++)
                {
                    _pageStorageList.Add(new PageBasedDocumentEditor.PageStorage(dsp.DocumentProperties.Rendition.Document, i, PageStorage.PageLogType.ExistingPage));
                }
            }
            else
            {
                // A new empty PDF has no pages, so the loop below logs no removals.
                _pdf = new PDFDocument();
                if (StorageAction == Action.OverwriteRendition || StorageAction == Action.NewRevision)
                {
                    for (int i = 0; i < _pdf.PageCount; i++)
                    {
                        buildRemovePageLogEntry(new PageBasedDocumentEditor.PageStorage(dsp.DocumentProperties.Rendition.Document, i, PageStorage.PageLogType.ExistingPage));
                    }
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Releases the resources used by the PDFDocumentEditor.
        /// </summary>
        /// <param name="disposing">False if being called from a finalizer. True if being called from Dispose.</param>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The cached source PDF is disposed before its backing page data, since the
                    // PDF was opened over that data's stream.
                    if (_cachedPDF != null)
                    {
                        _cachedPDF.Dispose();
                        _cachedPDF = null;
                    }
                    if (_cachedPageData != null)
                    {
                        _cachedPageData.Dispose();
                        _cachedPageData = null;
                    }
                    if (_pdf != null)
                    {
                        _pdf.Dispose();
                        _pdf = null;
                    }
                    // The library handle is released last, after every PDF object that depends on
                    // it.
                    if (_pdflLibrary != null)
                    {
                        _pdflLibrary.Dispose();
                        _pdflLibrary = null;
                    }
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region AddPage

        /// <summary>
        /// Adds the AddedPage represented by the DocumentPage to the document at the specified index.
        /// </summary>
        /// <param name="index">The index (1 based) of where the DocumentPage will be added.</param>
        /// <param name="pageData">The DocumentPage to add to the document.</param>
        public override void AddPage(int index, PageData pageData)
        {
            verifyNotDisposed();
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;

            // Image streams are inserted directly as a new page; anything that fails to load as an
            // image is treated as a PDF and its first page is used.
            if (isStreamImage(pageData.Stream))
            {
                // The index is one-based, so inserting after index - 1 places the page at that
                // position; the page log is kept in the same order.
                _pdf.InsertPageAfter(index - 1, pageData.Stream);
                _pageStorageList.Insert(index, new PageStorage(null, index, PageStorage.PageLogType.AddedPage));
            }
            else
            {
                using (PDFDocument dataDoc = new PDFDocument(pageData.Stream))
                {
                    PDFPage outputPage = dataDoc.GetPage(0);

                    _pdf.InsertPageAfter(index - 1, outputPage);
                }
                _pageStorageList.Insert(index, new PageStorage(null, index, PageStorage.PageLogType.AddedPage));
            }
        }

        /// <summary>
        /// Returns true only if the library can construct an image from the stream; any exception
        /// means "not an image" and is only logged.
        /// </summary>
        private bool isStreamImage(Stream stream)
        {
            bool ret = false;
            try
            {
                // try to force the loading of the image, if this doesn't error, it is an image
                using (Datalogics.PDFL.Image image = new Datalogics.PDFL.Image(stream))
                {
                    ret = true;
                }
            }
            catch (Exception)
            {
                _logger.Write("Stream is not of type PDFL.Image");
            }
            return ret;
        }

        /// <summary>
        /// Adds the AddedPage represented by the DocumentPage to the document at the specified index.
        /// </summary>
        /// <param name="index">The index(1 based) of where the DocumentPage will be added.</param>
        /// <param name="documentPage">The DocumentPage to add to the document.</param>
        public override void AddPage(int index, DocumentPage documentPage)
        {
            verifyNotDisposed();
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;

            try
            {
                DocumentDataProvider provider = new DocumentDataProvider(_session);
                using (PageData sourcePageData = provider.GetDocument(documentPage.Rendition, ContentType.NativeFormat))
                using (PDFDocument dataDoc = new PDFDocument(sourcePageData.Stream))
                {
                    // The page number is passed to GetPage unchanged, so it is taken as zero-based
                    // here.
                    PDFPage outputPage = dataDoc.GetPage((int)documentPage.Page);

                    _pdf.InsertPageAfter(index - 1, outputPage);
                }
            }
            catch (Datalogics.PDFL.LibraryException ex)
            {
                Logging.ErrorViewerWriter.WriteMessage(PDFLibraryExceptionParser.GetFormattedExceptionInformation(ex));
                throw;
            }

            // The log entry is added only after the insert succeeded, so a failed insert leaves
            // the PDF and the page log in step.
            _pageStorageList.Insert(index, new PageStorage(null, index, PageStorage.PageLogType.AddedPage));
        }

        /// <summary>
        /// Adds the AddedPage from the Document represented by the Rendition.
        /// <para>
        /// The Rendition can be:
        /// - a TIFF
        /// - a PDF
        /// </para>
        /// </summary>
        /// <param name="sourceRendition">The Rendition of the existing Document that will be used</param>
        /// <param name="sourceIndex">The Index of the Page from the provided Rendition to read it from. (Zero-based)</param>
        /// <param name="destinationIndex">The Index to add the Page to in the new document. (One-based)</param>
        /// <param name="copyNotes">Set to true if the notes associated with the AddedPage should be copied to the new Page.</param>
        public override void AddPage(Rendition sourceRendition, int sourceIndex, int destinationIndex, bool copyNotes = true)
        {
            verifyNotDisposed();
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;

            DocumentDataProvider provider = new DocumentDataProvider(_session);

            // TIFF sources are fetched one page at a time as a TIFF image; PDF sources are parsed
            // whole and cached. Any other display type throws.
            if (sourceRendition.FileType.DisplayType == DisplayType.TIFF)
            {
                // Since we need 1 page of a tiff specifically we use GetPage and specify a tiff filetype explicitly.

                GetPageProperties gpp = new GetPageProperties();
                gpp.GeneralProperties.ContentType = ContentType.TiffImage;

                using (PageData pageData = provider.GetPage(sourceRendition, sourceIndex, gpp))
                {
                    _pdf.InsertPageAfter(destinationIndex - 1, pageData.Stream);
                }
            }
            else if (sourceRendition.FileType.DisplayType == DisplayType.PDF && sourceRendition.FileType.FileTypeID == FileTypes.Pdf)
            {
                // A different source rendition replaces the cache; the previous PDF and its page
                // data are disposed first.
                if (_cachedRendition == null || !sourceRendition.Equals(_cachedRendition))
                {
                    _cachedRendition = sourceRendition;
                    if (_cachedPDF != null)
                    {
                        _cachedPDF.Dispose();
                    }
                    if (_cachedPageData != null)
                    {
                        _cachedPageData.Dispose();
                    }

                    _cachedPageData = provider.GetDocument(sourceRendition, ContentType.NativeFormat);
                    _cachedPDF = new PDFDocument(_cachedPageData.Stream);
                }

                PDFPage outputPage = _cachedPDF.GetPage(sourceIndex);
                _pdf.InsertPageAfter(destinationIndex - 1, outputPage);
                // Notes are never copied for PDF sources, whatever the caller passed.
                copyNotes = false;   // not currently supporting image notes on PDFs
            }
            else
            {
                throw new InvalidOperationException(String.Format("Adding pages from a rendition of display type \"{0}\" is not supported.", sourceRendition.FileType.DisplayType));
            }

            // Unlike the other overloads, this entry records the source document and page, so
            // Execute can find a source document for keyword copying.
            _pageStorageList.Insert(destinationIndex, new PageStorage(sourceRendition.Document, sourceIndex, PageStorage.PageLogType.AddedPage));
        }

        public override void AddNewPage(int index, DocumentPage page)
        {
            AddPage(index, page);
        }

        #endregion

        #region MovePage

        /// <summary>
        /// Moves the AddedPage from the old index to the new index. All other pages will get shifted to their new indexes.
        /// </summary>
        /// <param name="oldIndex">The 1 based index of the AddedPage being moved..</param>
        /// <param name="newIndex">The 1 based index to move the AddedPage to.</param>
        public override void MovePage(int oldIndex, int newIndex)
        {
            // Both indexes are passed unchanged to the PDF and used on the page log, so the two
            // stay in the same order.
            verifyNotDisposed();
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesMoved;

            // pdf is 0 based
            _pdf.MovePage(oldIndex, newIndex);

            PageStorage pgStorage = _pageStorageList[oldIndex];
            // Only pages that already existed are re-marked as moved; added pages keep their
            // AddedPage log type.
            if (pgStorage.LogType == PageStorage.PageLogType.ExistingPage)
            {
                pgStorage.LogType = PageStorage.PageLogType.MovedExistingPage;
            }
            _pageStorageList.RemoveAt(oldIndex);
            _pageStorageList.Insert(newIndex, pgStorage);
        }

        #endregion

        #region SetPageFlip

        /// <summary>
        /// Sets the flip of the page at the specified index; it is kept with the page's storage
        /// entry, as the image editor keeps it.
        /// </summary>
        public override void SetPageFlip(int index, PageFlip flip)
        {
            verifyNotDisposed();
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesRotatedFlipped;
            _pageStorageList[index].PageFlip = flip;
        }

        #endregion

        #region RemovePage

        /// <summary>
        /// Deletes the AddedPage from the document at the specified index. If the AddedPage is an existing page part of an existing document then it will be deleted from that document
        /// when it is saved.
        /// </summary>
        /// <param name="index">The 1 based index of the AddedPage to remove.</param>
        public override void RemovePage(int index)
        {
            verifyNotDisposed();
            _documentModificationsPerfomed |= DocumentModificationsPerformed.PagesAddedRemoved;

            // pdf is 0 based
            _pdf.DeletePage(index);

            // The page's storage entry is read before removal so the removal can be logged against
            // its source.
            PageStorage pgStorage = _pageStorageList[index];

            _pageStorageList.RemoveAt(index);

            buildRemovePageLogEntry(pgStorage);
        }

        #endregion

        #region Count

        /// <summary>
        /// The number of Pages in the document.
        /// </summary>
        public override int Count
        {
            get
            {
                verifyNotDisposed();
                return _pdf.PageCount;
            }
        }

        #endregion

        /// <summary>
        /// Maps library rotations to the application's: Rotate90 is RotateRight and Rotate270 is
        /// RotateLeft. Any other value throws.
        /// </summary>
        private PageRotation dlRotationToObRotation(Datalogics.PDFL.PageRotation rotation)
        {
            PageRotation ret = PageRotation.None;

            switch (rotation)
            {
                case Datalogics.PDFL.PageRotation.None:
                    ret = PageRotation.None;
                    break;
                case Datalogics.PDFL.PageRotation.Rotate180:
                    ret = PageRotation.Rotate180;
                    break;
                case Datalogics.PDFL.PageRotation.Rotate270:
                    ret = PageRotation.RotateLeft;
                    break;
                case Datalogics.PDFL.PageRotation.Rotate90:
                    ret = PageRotation.RotateRight;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(String.Format("PageRotation value \"{0}\" is not supported.", rotation.ToString()));
            }

            return ret;
        }

        /// <summary>
        /// Inverse of dlRotationToObRotation; the two mappings must be changed together.
        /// </summary>
        private Datalogics.PDFL.PageRotation obRotationToDlRotation(PageRotation rotation)
        {
            Datalogics.PDFL.PageRotation ret = Datalogics.PDFL.PageRotation.None;

            switch (rotation)
            {
                case PageRotation.None:
                    ret = Datalogics.PDFL.PageRotation.None;
                    break;
                case PageRotation.RotateRight:
                    ret = Datalogics.PDFL.PageRotation.Rotate90;
                    break;
                case PageRotation.Rotate180:
                    ret = Datalogics.PDFL.PageRotation.Rotate180;
                    break;
                case PageRotation.RotateLeft:
                    ret = Datalogics.PDFL.PageRotation.Rotate270;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(String.Format("PageRotation value \"{0}\" is not supported.", rotation.ToString()));
            }

            return ret;
        }

        #region Execute

        /// <summary>
        /// Saves the contents of the PDFDocumentEditor into a new Document with one Rendition containing all of the given Pages.
        /// </summary>
        /// <returns>The location(Rendition) of the saved PDFDocumentEditor</returns>
        public override Rendition Execute()
        {
            verifyNotDisposed();
            // An empty document is rejected before any log entries or storage are written.
            if (_pdf.PageCount == 0)
            {
                throw new InvalidOperationException("Cannot store PDF document with 0 pages.");
            }

            #region Log Entries

            // Log page numbers are zero-based and follow the final page order, because pages were
            // already reordered in the PDF.
            int newPageNumber = 0;
            foreach (PageStorage pgStorage in _pageStorageList)
            {
                pgStorage.LogPageNumber = newPageNumber;
                buildAddMovePageLogEntry(newPageNumber, pgStorage);

                // the Datalogic PDF library has issues with pages that do not start their index at 0
                // for example, calling PDFInsertPagesImpl(PDF_DOCUMENT doc, 0, srcPDF, 2, PDF_INSERT_AFTER, 0)
                // silently fails, this should add the 3rd page to the first position. We call pdf.MovePage
                // to move the pages around, but we do not want to persist these changes to the DB when we save
                // the rendition. Only save the changes if Rotation was modified
                if (pgStorage.PageRotation != Meldanix.PageRotation.None)
                {
                    // rotate first, then add the log entry.
                    PDFPage mypage = _pdf.GetPage(newPageNumber);
                    // The original rotation is recorded before the page is set to RotationSum, so
                    // the log holds both the old and the new rotation.
                    pgStorage.OriginalPageRotation = dlRotationToObRotation(mypage.DatalogicsPage.Rotation);
                    mypage.DatalogicsPage.Rotation = obRotationToDlRotation(pgStorage.RotationSum);

                    buildRotationLogEntry(newPageNumber, pgStorage.PageRotation);
                }

                newPageNumber++;
            }

            #endregion

            string pdfPath = null;
            PageData data = null;
            Rendition rendition = null;

            // always overwrite "CopyParentPages" to false, we have already called pdf.MovePage to reorder the pages
            // saving the changes persists the ordering. 
            _dsp.DocumentProperties.CopyParentPages = false;

            try
            {
                // The PDF is saved to a temporary file and disposed before that file is opened for
                // storage; the finally block deletes the file.
                pdfPath = _pdf.Save(PDFDocument.PDFContentType.NativeOrOriginalSourceContent);
                _pdf.Dispose();
                _pdf = null;
                data = new PageData(new FileStream(pdfPath, FileMode.Open), "PDF");

                StorageProvider provider = new StorageProvider(_session);
                switch (StorageAction)
                {
                    case Action.NewDocument:
                        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> {
                            DocumentPrivilege.SystemPrivilege_CREATE, DocumentPrivilege.DocumentPrivilege_REMOVE_PAGES }))
                        {
                            // Restricted and security-masked keywords are copied from the first
                            // page that has a source document, and storing then runs with an extra
                            // client privilege override.
                            PageStorage firstSourcePage = PageStorageList.FirstOrDefault(x => x.SourceDocument != null);
                            if (firstSourcePage != null)
                            {
                                _dsp.KeywordProperties.KeywordRecords = DocumentUtility.CopyRestrictedSecurityMaskedKeywordsFromSource(
                                    _session, firstSourcePage.SourceDocument, _dsp.KeywordProperties.KeywordRecords);

                                using (_session.Security.OverrideClientPrivilegeChecks((ClientPrivilege)ClientPrivilege.RESERVED2048))
                                {
                                    rendition = provider.StoreNewDocument(data, _dsp).DefaultRenditionOfLatestRevision;
                                }
                            }
                            else
                            {
                                rendition = provider.StoreNewDocument(data, _dsp).DefaultRenditionOfLatestRevision;
                            }
                        }
                        break;
                    case Action.NewRendition:
                        // A PDF can only be stored as a new rendition with the PDF file type.
                        if (_dsp.SystemProperties.FileType.ID != (long)FileTypes.Pdf)
                        {
                            throw new InvalidOperationException("Rendition is of FileType PDF and must be saved as FileTypes.Pdf");
                        }
                        rendition = provider.StoreRendition(data, _dsp);
                        break;
                    case Action.NewRevision:
                        rendition = provider.StoreRevision(data, _dsp).DefaultRendition;
                        break;
                    case Action.OverwriteRendition:
                        VerifyOverwriteRights();
                        using (_session.Security.OverrideClientPrivilegeChecks(OB4xCompat.RenditionTools.ClientPrivilege))
                        {
                            // this is already being logged below.
                            bool oldAllowLogging = _dsp.SystemProperties.AllowLogging;
                            _dsp.SystemProperties.AllowLogging = false;
                            rendition = provider.StoreDocumentOverwrite(data, _dsp);
                            _dsp.SystemProperties.AllowLogging = oldAllowLogging;
                        }
                        break;
                    default:
                        throw new InvalidOperationException("StorageAction is not valid.");
                }
            }
            finally 
            {
                // The stream is closed before the temporary file is deleted, because an open
                // stream would block the delete.
                if (data != null)
                {
                    data.Dispose();
                }
                if (!String.IsNullOrEmpty(pdfPath))
                {
                    if (File.Exists(pdfPath))
                    {
                        File.Delete(pdfPath);
                        pdfPath = null;
                    }
                }
                if (_pdf != null)
                {
                    _pdf.Dispose();
                    _pdf = null;
                }
            }

            // refresh notes on the source document before saving the log entries.
            // This must occur because we may have copied notes from the source, 
            // processed an annotation log entry or AddNote explicitly, thereby dirtying the 
            // Notes collection on the Document, which would cause a HOLDER.NORMAL_DT annotation update
            // to occur on save log entries.  This can be exacerbated if we call AddNote on a document many
            // times (i.e. 1000) in a single session.
            rendition.Document.RefreshNotes();
            // The editor is disposed after a successful save, so it cannot be used again after
            // Execute.
            SaveLogEntries(rendition);

            Dispose();

            return rendition;
        }
        #endregion

        private static readonly Logging.ContextualTraceLogWriter _logger = new Logging.ContextualTraceLogWriter("MediaStream", "PDFDocumentEditor");

    }    
}
