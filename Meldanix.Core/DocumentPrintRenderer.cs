/*
 * Renders document renditions into one print-ready PDF along two paths. StageDocumentsForPrint
 * turns each rendition into a temp PDF job, and PrintDocuments then feeds those files through
 * PrintEngine, raising NewPrintJobStarted per job and adding optional notes pages and page breaks.
 * GetDocumentsForPrint instead renders, optionally appends note images, and merges everything at
 * once with the PDF service. Both paths map renditions to temp files through
 * saveRenditionToTempFile, which applies the configured page ranges and overlay settings. The
 * zero-based page list built in the constructor is shared with the notes callback, which uses it
 * to turn engine page indexes back into document page numbers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Configuration;
using Meldanix.Drawing;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Rendering;
using Meldanix.Rendering.Print;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    public class DocumentPrintRenderer
    {
        private readonly DocumentPrintRenderingProperties _printRenderingProperties;
        private readonly DocumentDataProvider _documentDataProvider;
        private readonly Session _session;
        /// <summary>
        /// Zero-based page numbers expanded from the configured ranges, in range order, e.g. ranges
        /// 3-5 give 3, 4, 5. Left null for an explicit all-pages set and only read in
        /// getNotesForPage behind the IsExplicitAllPages check.
        /// </summary>
        private readonly List<long> _pagesToPrint;
        /// <summary>
        /// Page selector passed to PrintEngine.AddContentPages; the temp file already holds just
        /// the requested pages, so the engine takes every page of it.
        /// </summary>
        private readonly string PRINT_ENGINE_ALL_PAGES = "*";

        /// <summary>
        /// Picks what getRenditionsToPrint collects per document: the default rendition of the
        /// latest revision or of each revision, or the rendition of the latest version or of each
        /// version.
        /// </summary>
        public enum RevisionPrintOption
        {
            LatestRevision,
            AllRevisions,
            LatestVersion,
            AllVersions
        }

        public DocumentPrintRenderer(Session session, DocumentPrintRenderingProperties properties)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(properties, "properties");

            _session = session;
            _printRenderingProperties = properties;

            _documentDataProvider = new DocumentDataProvider(session);

            // An all-pages set stores no ranges, so ToPageList would give an empty list; the list
            // is built only for explicit ranges.
            if (!properties.PageRanges.IsExplicitAllPages)
            {
                _pagesToPrint = properties.PageRanges.ToPageList();
            }
        }

        /// <summary>
        /// Renders each selected rendition to a temp PDF now and returns the jobs; PrintDocuments
        /// later reads these files. Renditions that cannot convert to PDF are logged and left out.
        /// </summary>
        public StagedPrintJobs StageDocumentsForPrint(DocumentList documentList, RevisionPrintOption revisionOption)
        {
            var renditions = getRenditionsToPrint(documentList, revisionOption);
            var jobs = makePrintJobs(renditions);

            var jobInfo = new StagedPrintJobs { Jobs = jobs };

            return jobInfo;
        }

        public StagedPrintJobs StageDocumentsForPrint(RenditionList renditionList)
        {
            var jobs = makePrintJobs(renditionList);

            var jobInfo = new StagedPrintJobs { Jobs = jobs };

            return jobInfo;
        }

        /// <summary>
        /// Builds jobs in list order and skips renditions that makePrintJob rejects. If any
        /// rendition throws, the temp files of jobs built so far are deleted and the exception is
        /// rethrown, so the caller never gets a partial list.
        /// </summary>
        private List<PrintRendererJob> makePrintJobs(RenditionList renditionList)
        {
            var jobs = new List<PrintRendererJob>();

            try
            {
                foreach (Rendition rendition in renditionList)
                {
                    var job = makePrintJob(rendition);
                    if (job != null)
                    {
                        jobs.Add(job);
                    }
                }
            }
            catch (Exception ex)
            {
                cleanUpFiles(ex, jobs);
                throw;
            }

            return jobs;
        }

        /// <summary>
        /// Returns null for renditions that cannot become PDF. The notes callback is stored on the
        /// same settings object the job holds, so the engine finds it while printing this job's
        /// pages.
        /// </summary>
        private PrintRendererJob makePrintJob(Rendition rendition)
        {
            if (canConvertToPDF(rendition))
            {
                var settings = new ContentPageSettings();
                var renditionInfo = saveRenditionToTempFile(rendition);

                var job = new PrintRendererJob(rendition, settings, renditionInfo.TempFile);

                if (_printRenderingProperties.RenderNoteTextAfterEachRendition)
                {
                    addNotesToCallback(rendition, settings);
                }

                return job;
            }

            return null;
        }

        /// <summary>
        /// Logs the triggering exception, then tries to delete each job's temp file; a failed
        /// delete is logged and swallowed so the remaining files are still tried.
        /// </summary>
        private void cleanUpFiles(Exception ex, List<PrintRendererJob> jobs)
        {
            ErrorViewerWriter.Write(ex);

            foreach (var job in jobs)
            {
                try
                {
                    File.Delete(job.TempFile);
                }
                catch (Exception er)
                {
                    ErrorViewerWriter.Write(er);
                }
            }
        }

        /// <summary>
        /// Writes all staged jobs into one PDF on a temp file opened with DeleteOnClose, so that
        /// file disappears once the stream is closed. Per job it raises NewPrintJobStarted, adds
        /// every page of the job's temp file, then optionally a notes page and a page break. A null
        /// settings argument fails on the first line.
        /// </summary>
        public PageData PrintDocuments(StagedPrintJobs printableDocumentInfo, OutputSettings settings)
        {
            settings.Notes.DocumentSectionTitle = Strings.GetString("STR_RC_NOTES_ON_DOCUMENT");

            FileStream printStream = new FileStream(TempFileStorage.GetFullTempFileName(), FileMode.OpenOrCreate,
                FileAccess.ReadWrite, FileShare.ReadWrite, 4096,
                FileOptions.DeleteOnClose);

            try
            {
                // The using block ends before createPageData runs, so the engine is disposed
                // before the stream is rewound and wrapped.
                using (
                    PrintEngine engine = new PrintEngine(printStream, Meldanix.DocumentFilters.CanvasType.PDF,
                    settings))
                {
                    foreach (var job in printableDocumentInfo.Jobs)
                    {
                        NewPrintJobStarted?.Invoke(job.Rendition);

                        engine.AddContentPages(job.TempFile, PRINT_ENGINE_ALL_PAGES, job.Settings);

                        if (_printRenderingProperties.RenderNoteTextAfterEachRendition)
                        {
                            engine.AddNotesPage();
                        }

                        // With ContinuousFlow off each rendition is followed by a page break; with
                        // it on, no break is added between renditions.
                        if (!_printRenderingProperties.ContinuousFlow)
                        {
                            engine.AddPageBreak();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Removes the staged temp files before the exception propagates.
                cleanUpFiles(ex, printableDocumentInfo.Jobs);
                throw;
            }

            return createPageData(printStream);
        }

        public delegate void PrintRendererJobHandler(Rendition rendition);

        /// <summary>
        /// Raised with each job's rendition just before its pages are added; handlers must be
        /// attached before PrintDocuments runs.
        /// </summary>
        public event PrintRendererJobHandler NewPrintJobStarted;

        /// <summary>
        /// Expands the documents per revisionOption and continues as the rendition overload. A null
        /// list is rejected by the guard, an empty one by getRenditionsToPrint.
        /// </summary>
        public PageData GetDocumentsForPrint(DocumentList documentList, RevisionPrintOption revisionOption)
        {
            Guard.VerifyArgumentNotNull(documentList, "documentList");

            var renditions = getRenditionsToPrint(documentList, revisionOption);
            
            return GetDocumentsForPrint(renditions);
        }

        /// <summary>
        /// Builds one merged PDF in a single call without staging. Only the PDF content type is
        /// accepted; any other value throws InvalidOperationException.
        /// </summary>
        public PageData GetDocumentsForPrint(RenditionList renditionList)
        {
            Guard.VerifyArgumentNotNull(renditionList, "renditionList");

            if (_printRenderingProperties.ContentType == DocumentPrintRenderingProperties.PrintContentType.PDF)
            {
                return generatePdfForPrint(renditionList);
            }

            throw new InvalidOperationException(String.Format("The PrintContentType '{0}' is not supported.",
                _printRenderingProperties.ContentType));
        }

        /// <summary>
        /// Logs and returns false for file types without PDF conversion; callers skip such
        /// renditions rather than fail the whole print.
        /// </summary>
        private bool canConvertToPDF(Rendition rendition)
        {
            if (!rendition.FileType.CanConvertToPDF)
            {
                ErrorViewerWriter.Write(0, String.Format("Unable to render document '{0}' for print. Unable to convert FileType '{1}' to PDF.", rendition.DocumentID, rendition.FileTypeID));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Fetches the rendition's printable notes once and splits them into notes tied to one
        /// page, keyed by the note's page number, and notes shown on every page. A closure over
        /// this per-rendition context is stored in the page settings, and the engine calls it
        /// through getNotesForPage for each source page.
        /// </summary>
        private void addNotesToCallback(Rendition rendition, ContentPageSettings pageSettings)
        {
            Dictionary<long, List<Meldanix.Rendering.Print.Note>> notePageMap = new Dictionary<long, List<Meldanix.Rendering.Print.Note>>();

            List<Meldanix.Rendering.Print.Note> notesOnAllPages = new List<Meldanix.Rendering.Print.Note>();

            var pageRangesForNotes = getPageRangeForNotes(rendition);

            var notes = rendition.Notes.GetPrintableNotes(pageRangesForNotes);

            foreach (Note n in notes)
            {
                var printNote = createPrintNote(n);

                if (n.DisplayOnAllPages)
                {
                    notesOnAllPages.Add(printNote);
                }
                else if (notePageMap.ContainsKey(n.Page))
                {
                    notePageMap[n.Page].Add(printNote);
                }
                else
                {
                    notePageMap.Add(n.Page, new List<Meldanix.Rendering.Print.Note> { printNote });
                }
            }

            OnGetNotesContext notesCtx = new OnGetNotesContext();
            notesCtx.PageTitle = rendition.Document.PrintTitle;
            notesCtx.NotePageMap = notePageMap;
            notesCtx.NotesOnAllPages = notesOnAllPages;
            // These display types are rendered with all pages, so engine page indexes already
            // equal document page numbers and need no mapping.
            notesCtx.RenderedInFull = canOnlyRequestFirstPage(rendition);

            pageSettings.OnGetNotesEx = (Context printEngineContext) => getNotesForPage(printEngineContext, notesCtx);
        }

        private Meldanix.Rendering.Print.Note createPrintNote(Note note)
        {
            return new Meldanix.Rendering.Print.Note
            {
                Title = NoteDrawer.GetNoteTitleTextForPrinting(note),
                Body = note.Text
            };
        }

        /// <summary>
        /// Maps the engine's source page index to a document page number and returns that page's
        /// notes, plus the all-pages notes on the first call for this rendition, titled with the
        /// document's print title.
        /// </summary>
        private ContentPageNotes getNotesForPage(Context printEngineContext, OnGetNotesContext noteContext)
        {
            List<Meldanix.Rendering.Print.Note> listToPrint = new List<Meldanix.Rendering.Print.Note>();

            long pageNumber = printEngineContext.SourcePageIndex;
            // With explicit ranges 2-3 and 7-7, _pagesToPrint is 2, 3, 7, so source index 2 maps
            // to page 7. Indexes outside the list, full renders and all-pages sets use the index
            // unchanged.
            if (!_printRenderingProperties.PageRanges.IsExplicitAllPages
                && !noteContext.RenderedInFull
                && printEngineContext.SourcePageIndex >= 0
                && printEngineContext.SourcePageIndex < _pagesToPrint.Count)
            {
                pageNumber = _pagesToPrint[printEngineContext.SourcePageIndex];
            }

            if (noteContext.NotePageMap.ContainsKey(pageNumber))
            {
                listToPrint = noteContext.NotePageMap[pageNumber];
            }

            // The flag lives on the per-rendition context, so the all-pages notes appear once per
            // rendition, on the first page requested, not on each page.
            if (!noteContext.NotesOnAllPagesPrinted)
            {
                noteContext.NotesOnAllPages.ForEach(n => listToPrint.Add(n));
                noteContext.NotesOnAllPagesPrinted = true;
            }

            return new ContentPageNotes
            {
                Notes = listToPrint,
                Title = noteContext.PageTitle,
            };
        }

        /// <summary>
        /// Picks whose pages' notes are fetched: the configured ranges, or all pages when explicit
        /// ranges are set but the rendition is a first-page-only type, which
        /// saveRenditionToTempFile also renders with all pages, or video or audio.
        /// </summary>
        private PageRangeSet getPageRangeForNotes(Rendition rendition)
        {
            // we may modify the set so we cannot just send _printRenderingProperties.PageRanges untouched
            if (!_printRenderingProperties.PageRanges.IsExplicitAllPages)
            {
                if (canOnlyRequestFirstPage(rendition) ||
                    // don't return notes for non-paginated docs b/c they are not drawn inline with the document
                    rendition.DisplayType == DisplayType.Video ||
                    rendition.DisplayType == DisplayType.Audio)
                {
                    return PageRangeSet.AllPages();
                }
            }
            return _printRenderingProperties.PageRanges;
        }

        /// <summary>
        /// Wraps the stream as PDF page data, then rewinds seekable streams so readers start at the
        /// first byte; a non-seekable stream stays at its current position.
        /// </summary>
        private PageData createPageData(Stream newStream)
        {
            var data = PageData.CreatePageDataOnStream(newStream, ExtensionString.pdf);

            if (newStream.CanSeek)
            {
                newStream.Seek(0, SeekOrigin.Begin);
            }

            return data;
        }

        /// <summary>
        /// Saves each convertible rendition to a temp PDF, optionally followed by its note text as
        /// PNG images, and merges the files in list order with the PDF service. The merged file is
        /// opened with DeleteOnClose, and the intermediate files are deleted in the finally block
        /// whether the merge succeeds or throws.
        /// </summary>
        private PageData generatePdfForPrint(RenditionList renditionList)
        {
            var listOfFiles = new List<string>();

            try
            {
                foreach (Rendition rendition in renditionList)
                {
                    if (canConvertToPDF(rendition))
                    {
                        listOfFiles.Add(saveRenditionToTempFile(rendition).TempFile);

                        if (_printRenderingProperties.RenderNoteTextAfterEachRendition)
                        {
                            mergeNoteTextImagesOnPDF(rendition, listOfFiles);
                        }
                    }
                }

                // If no rendition could be converted the method falls through and returns null
                // rather than an empty PDF.
                if (listOfFiles.Count > 0)
                {
                    using (var pdfService = RenderEngine.PDFService())
                    {
                        string mergedPDFFile = pdfService.CreatePDF(listOfFiles);

                        FileStream mergedPDFStream = new FileStream(mergedPDFFile, FileMode.Open, FileAccess.Read, FileShare.Read, 4096, FileOptions.DeleteOnClose);

                        return createPageData(mergedPDFStream);
                    }
                }
            }
            finally
            {
                foreach (var path in listOfFiles)
                {
                    File.Delete(path);
                }
            }

            return null;
        }

        /// <summary>
        /// Renders the notes as images and appends their PNG temp paths right after the rendition's
        /// file, so the merge places the note pages behind that rendition. Images are disposed in
        /// finally even when a save fails; the PNG files are deleted by the caller because they sit
        /// in listOfFiles.
        /// </summary>
        private void mergeNoteTextImagesOnPDF(Rendition rendition, List<string> listOfFiles)
        {
            Guard.VerifyArgumentNotNull(listOfFiles, "listOfFiles");

            List<IImage> noteImages = null;
            try
            {
                var pageRangesForNotes = getPageRangeForNotes(rendition);

                noteImages = NoteDrawer.RenderNoteTextAsSeparateImage(_session, rendition, pageRangesForNotes);

                if (noteImages.Count > 0)
                {
                    var props = new ImageSaveProps();
                    props.FileType = ImageFileType.PNG;
                    props.JPEGTIFFSystemSetting = false;

                    foreach (var img in noteImages)
                    {
                        // props is reused across images, so a fresh temp name is set before each
                        // save.
                        props.FileName = TempFileStorage.GetFullTempFileName(ExtensionString.png);
                        img.SaveToFile(props);

                        listOfFiles.Add(props.FileName);
                    }
                }
            }
            finally
            {
                if (noteImages != null)
                {
                    foreach (var image in noteImages)
                    {
                        image.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Renders the rendition as PDF for print and copies it into a new temp file named with the
        /// rendered data's extension; the caller owns and deletes that file. A null result throws
        /// NullReferenceException naming the document and rendition.
        /// </summary>
        private RenditionInfo saveRenditionToTempFile(Rendition rendition)
        {
            GetDocumentProperties documentProperties = new GetDocumentProperties();
            documentProperties.Print = true;
            documentProperties.ForceToBackingFileStream = true;

            // First-page-only display types are requested with all pages, ignoring the configured
            // ranges.
            if (canOnlyRequestFirstPage(rendition))
            {
                documentProperties.PageRanges = PageRangeSet.AllPages();
            }
            else
            {
                documentProperties.PageRanges = _printRenderingProperties.PageRanges;
            }

            // Overlay and note drawing settings apply only to native and image renditions; other
            // display types render without them.
            if (rendition.DisplayType == DisplayType.Native 
                || rendition.DisplayType == DisplayType.Image)
            {
                documentProperties.OverlaySettings = _printRenderingProperties.OverlaySettings;
                documentProperties.OverlayType = _printRenderingProperties.OverlayType;
                documentProperties.RenderNoteAnnotations = _printRenderingProperties.RenderNoteAnnotations;
                documentProperties.RenderNoteText = _printRenderingProperties.RenderNoteText;
            }

            // Zero or a negative value leaves the default print font.
            if (_printRenderingProperties.PrintFontID > 0)
            {
                documentProperties.PrintFontID = _printRenderingProperties.PrintFontID;
            }

            using (PageData data = _documentDataProvider.GetDocument(
                rendition, ContentType.PDF, documentProperties, false))
            {
                if (data == null)
                {
                    throw new NullReferenceException(string.Format(
                        "Failed to render Document {0} Rendition {1}.",
                        rendition.DocumentID, rendition.ID));
                }

                string tempFile = TempFileStorage.GetFullTempFileName(data.GeneralProperties.Extension);

                using (FileStream fs = new FileStream(tempFile,
                    FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    data.Stream.CopyTo(fs);

                    fs.Seek(0, SeekOrigin.Begin);
                }

                return new RenditionInfo
                {
                    TempFile = tempFile
                };
            }
        }

        /// <summary>
        /// True for five display types: spreadsheet, audit trail, embedded media, presentation and
        /// email. For these, rendering requests all pages and note lookup skips page index mapping.
        /// </summary>
        private bool canOnlyRequestFirstPage(Rendition rendition)
        {
            switch (rendition.DisplayType)
            {
                case DisplayType.Spreadsheet:
                case DisplayType.AuditTrail:
                case DisplayType.EmbeddedMedia:
                case DisplayType.Presentation:
                case DisplayType.Email:
                    return true;

            }
            return false;
        }

        private class RenditionInfo
        {
            public string TempFile { get; set; } = string.Empty;
        }

        /// <summary>
        /// Per-rendition state captured by the notes closure; NotesOnAllPagesPrinted changes
        /// between calls, so one instance must not be shared across renditions.
        /// </summary>
        private class OnGetNotesContext
        {
            public Dictionary<long, List<Meldanix.Rendering.Print.Note>> NotePageMap;
            public List<Meldanix.Rendering.Print.Note> NotesOnAllPages;
            public string PageTitle { get; set; }
            public bool NotesOnAllPagesPrinted { get; set; }
            public bool RenderedInFull { get; set; }
        }

        /// <summary>
        /// Expands documents into renditions in document order and, within a document, in revision
        /// or version order. A null or empty list throws InvalidOperationException, as does an
        /// option outside the four enum values.
        /// </summary>
        private RenditionList getRenditionsToPrint(DocumentList documentList, RevisionPrintOption revisionOption)
        {
            if ((documentList == null) ||
                (documentList.Count == 0))
            {
                throw new InvalidOperationException("No documents provided print rendering.");
            }

            switch (revisionOption)
            {
                case RevisionPrintOption.LatestRevision:
                {
                    RenditionList justLatestRevisionRenditions = new RenditionList();
                    foreach (Document document in documentList)
                    {
                        Rendition docDefaultLatestRevisionRendition = document.DefaultRenditionOfLatestRevision;
                        if (docDefaultLatestRevisionRendition != null)
                            justLatestRevisionRenditions.Add(docDefaultLatestRevisionRendition);
                    }
                    return justLatestRevisionRenditions;
                }

                case RevisionPrintOption.LatestVersion:
                {
                    RenditionList justLatestVersionRenditions = new RenditionList();
                    foreach (Document document in documentList)
                    {
                        // Documents without a latest version add nothing.
                        Version latestVersion = document.LatestVersion;
                        if (latestVersion != null)
                        {
                            var rendition = latestVersion.Rendition;
                            justLatestVersionRenditions.Add(rendition);
                        }
                    }
                    return justLatestVersionRenditions;
                }
                case RevisionPrintOption.AllRevisions:
                {
                    RenditionList allRevisionRenditions = new RenditionList();
                    foreach (Document document in documentList)
                    {
                        foreach (Revision revision in document.Revisions)
                        {
                            // Skipped when the revision has no default rendition, as in the latest-revision case.
                            if (revision.DefaultRendition != null)
                                allRevisionRenditions.Add(revision.DefaultRendition);
                        }
                    }
                    return allRevisionRenditions;
                }

                case RevisionPrintOption.AllVersions:
                {
                    RenditionList allVersionRenditions = new RenditionList();
                    foreach (Document document in documentList)
                    {
                        // Documents whose version list is null add nothing.
                        VersionList docVersions = document.Versions;
                        if (docVersions != null)
                        {
                            foreach (Version version in docVersions)
                            {                                
                                allVersionRenditions.Add(version.Rendition);
                            }
                        }
                    }
                    return allVersionRenditions;
                }
            }

            throw new InvalidOperationException(String.Format("The RevisionOption '{0}' is not supported.", revisionOption));
        }
    }
}
