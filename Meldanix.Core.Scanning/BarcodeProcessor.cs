/*
 * Turns scanned image pages into new documents. It reads each page's image, detects barcodes and
 * patch codes, and uses them to decide where documents split, which pages are dropped, and which
 * document type and keywords each new document gets. Input comes either from a whole scan batch or
 * from one document set. Both paths build a BarcodeProperties through PrepareBarcodeProperties and
 * hand a fresh instance to ProcessInternalAsync, which walks the pages in order. For each page,
 * _barcodeManager sets flags that EvaluateBarcodePageResult reads; the page is then either
 * appended to the open document or starts a new one, and CompleteDocument closes a document and
 * rebuilds the storage properties. At the end the source documents are deleted and the new ones
 * returned, unless nothing changed or an exception occurred, in which case Revert removes the new
 * documents and resets the originals' statuses.
 */
using System;
using System.Linq;
using Meldanix.BarCodes.Recognition;
using Meldanix.ServiceModel;
using System.IO;
using Meldanix.Common.Core.Keywords;
using System.Collections.Generic;
using Meldanix.BarCodes;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.BarCodes.Detection;
using Meldanix.Logging;
using Meldanix.Public;
using Microsoft.Extensions.Logging;
using MeldanixConvert = Meldanix.Common.Utility.Convert;
using Meldanix.Scanning;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using ProcessType = Meldanix.Core.BarcodeRecognition.BarcodeProcessType;

namespace Meldanix.Core.Scanning
{
    using System.Collections.Concurrent;

    using Batch;
    using Batch.Audit;
    using Batch.Routing;

    using Common.Core;
    using Common.Core.Scanning;

    using Keywords;

    using PlatterManagement;

    using Types;

    using BarcodeMapping = Core.BarcodeRecognition.BarcodeMapping;

    using Keyword = Meldanix.Common.Core.Keywords.Keyword;

    using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

    /// <summary>
    /// Holds the state of a single run: the open document, its page count, the previous-page flags
    /// and every document created so far. The constructor is private, so instances are only made
    /// inside the class; ProcessAsync makes a new one for each run, so no state carries over
    /// between runs.
    /// </summary>
    public class BarcodeProcessor
    {
        #region Private Fields

        /// <summary>
        /// Renditions key used everywhere a rendition is looked up: to filter document-set input,
        /// to collect pages, and to find the open document's rendition when a page is appended.
        /// </summary>
        private const long DefaultRenditionType = 2;

        /// <summary>
        /// Takes each page's barcodes and raises per-page flags (DocTypeSet, KeywordsSet,
        /// SplitDocumentBasedOnUnique and others). EvaluateBarcodePageResult reads these flags and
        /// clears them through ResetCurrentFlags. The manager also keeps the occurrence counts and
        /// group values for the current page and the current document.
        /// </summary>
        private readonly BarcodeManager _barcodeManager = new BarcodeManager();
        /// <summary>
        /// Snapshot of each input document's status, taken before any page is processed.
        /// CreateNewDocument copies the matching status onto a new document, and the exception path
        /// passes the snapshot to Revert to restore the originals.
        /// </summary>
        private Dictionary<long, DocumentStatus> _docIDWithStatuses = new Dictionary<long, DocumentStatus>();
        /// <summary>
        /// Every document made by CreateNewDocument, in creation order. After a run that changed
        /// documents they are returned to the caller; otherwise Revert deletes them.
        /// </summary>
        private readonly List<Document> _createdDocuments = new List<Document>();
        /// <summary>
        /// Settings for the document being built (type, keyword records, status, batch).
        /// CompleteDocument replaces it with a fresh BuildDocumentStorageProperties result, but
        /// only when a document was actually open.
        /// </summary>
        private DocumentStorageProperties _currentDocumentProperties;
        /// <summary>
        /// The group values moved onto the last document by processMIKGs. When common keywords are
        /// kept, they are merged into the next document's keywords.
        /// </summary>
        private ElementList _previousDocumentMIKGs;
        /// <summary>
        /// Null between documents. A kept page that finds this null creates a new document;
        /// otherwise the page is appended to this document.
        /// </summary>
        private Document _currentDocument;
        /// <summary>
        /// Set when the page just evaluated carried keywords. With duplex scanning, the next page
        /// (its back side) is dropped if DISCARD_KEYWORD_PAGE_BACK is set.
        /// </summary>
        private bool _previousPageHasKeywords;
        private bool _previousPageHasDocType;
        private bool _previousPageHasPatchCode;
        /// <summary>
        /// Set after a patch-code split so that the unique-barcode check on the next page does not
        /// close a second document straight away. Cleared the next time that check runs.
        /// </summary>
        private bool _skipUniqueSeparationAfterPatchCode;
        /// <summary>
        /// Number of pages kept in the open document. It is compared with PageLimit and reset to 0
        /// when CompleteDocument closes the document.
        /// </summary>
        private int _currentDocumentPageCount;
        /// <summary>
        /// Set by processMIKGs when it creates the document from the current page, so
        /// EvaluateBarcodePageResult does not append the same page a second time. Reset at the end
        /// of every page evaluation.
        /// </summary>
        private bool _added;
        /// <summary>
        /// Batch of the page being evaluated. CreateNewDocument stamps it on every new document.
        /// </summary>
        private long _currentBatchID;

        #endregion

        #region Private Properties & Methods

        /// <summary>
        /// Turns a KeywordType into an Element that carries its listed properties. Name comes from
        /// the localized name and DataType is stored as a long. getKeywordsWithStructure and
        /// GetDocumentKeywordList add Value and context properties to these elements, and
        /// getKeywordFromElement later reads them back through ID and Value.
        /// </summary>
        private static Meldanix.Types.Serialization.ElementSerializer<KeywordType> _keywordTypeSerializer =
            Meldanix.Types.Serialization.ElementSerializerFactory.BuildSerializer<KeywordType>()
                .AddProperty("ID")
                .AddValue("Name", kt => kt.NameLocalized)
                .AddValue("DataType", kt => (long)kt.DataType)
                .AddProperty("Mask")
                .AddProperty("Static")
                .AddProperty("FullFieldRequired")
                .AddProperty("DataLength")
                .AddProperty("KeysetID")
                .AddProperty("CurrencyFormatID")
                .AddProperty("RawKeyTypeFlags")
                .AddProperty("Invisible")
                .AddProperty("UsesDataSet")
                .AddProperty("DropDownList")
                .AddProperty("MustExist")
                .AddProperty("MustBeUnique")
                .AddProperty("InformationOnly")
                .AddProperty("CaseSensitive")
                .AddProperty("ProcessFileName")
                .AddProperty("DistributionType")
                .AddProperty("NotForRetrieval")
                .AddProperty("StoreMask")
                .AddProperty("Masked")
                .AddProperty("ForceLeftToRight")
            .CreateSerializer();

        /// <summary>
        /// Writes only GroupID, taken from the record type's ID.
        /// getKeywordRecordListFromElementList treats any element that has GroupID as a keyword
        /// group, so this property is what sets group elements apart from single keywords.
        /// </summary>
        private static Meldanix.Types.Serialization.ElementSerializer<KeywordRecordType> _keywordRecordTypeSerializer =
                Meldanix.Types.Serialization.ElementSerializerFactory.BuildSerializer<KeywordRecordType>().AddValue("GroupID", krt => krt.ID).CreateSerializer();

        private BarcodeProcessor()
        {
        }

        /// <summary>
        /// Batch entry point. It records an audit entry, builds the barcode properties from the
        /// batch's scan queue, keeps only documents whose latest revision's default rendition has
        /// the image file type, and starts processing. The task is returned without awaiting it, so
        /// exceptions raised inside ProcessAsync reach the caller through the task.
        /// </summary>
        public static Task<BarCodeProcessResult> ProcessBatchAsync(
            Session session,
            BarCodes.Detection.IBarCodeDetector detector,
            Batch.BatchScan batch,
            TextWriter logWriter,
            CancellationToken token)
        {
            // Logged before any page is read, so the action is recorded even when processing later
            // throws.
            ScanningLogAuditEntry.LogBatchAction(
                batch,
                ScanningLogAuditEntry.Actions.PerformBarcodeProcessing,
                null,
                null,
                null,
                0);

            // The batch's scan queue serves as the settings object, so ProcessInternalAsync and
            // EvaluateBarcodePageResult can use it directly as the ScanQueue without loading it
            // again by ID.
            var properties = PrepareBarcodeProperties(session, batch.ScanQueue, logWriter);
            properties.IsFullIndex = batch.WasFullIndex;

            List<Document> documents;
            // ToList runs the filter inside the using block, so the list is fully built before
            // batch.Documents is disposed.
            using (var batchDocuments = batch.Documents)
            {
                documents = batchDocuments.Where<Document>(doc => doc.DefaultRenditionOfLatestRevision.FileTypeID == (long)Meldanix.FileTypes.Image).ToList();
            }

            return
                ProcessAsync(session, batch.ScanQueue, properties, detector, documents, token);
        }

        /// <summary>Optimized for processing document sets rather than full batches (e.g. no need to worry about metaindexes).</summary>
        public static async Task<BarCodeProcessResult> ProcessDocumentSetAsync(
            Session session,
            IBarcodeProcessorSettings settings,
            BarCodes.Detection.IBarCodeDetector detector,
            BatchDocumentSet documentSet,
            TextWriter logWriter,
            CancellationToken token)
        {
            var properties = PrepareBarcodeProperties(session, settings, logWriter);
            properties.IsFullIndex = false; // no one ever has fullindex enabled with batches of 1, and it's messy to get in either direction

            // The set's batch documents. Their substatus is written below, and their ScanProcessID
            // is read later for the documents this run creates.
            var batchDocList = documentSet.GetDocuments(session);

            // mark document set as analyzed so IRs treat the docset differently
            foreach (var batchDoc in batchDocList)
            {
                // Each batch document is saved one at a time before barcode processing starts.
                // Revert only resets document statuses and deletes new documents, so this
                // substatus stays even when processing fails.
                batchDoc.BatchDocSubStatus = Meldanix.Common.Core.BatchDocumentSubStatus.BarcodeAnalyzed;
                batchDoc.Save(session);
            }

            var batch = BatchScan.FromID(session, documentSet.BatchID);
            // Unlike the batch path, the filter here checks that the default rendition exists
            // rather than checking its file type. Documents without that rendition are left out of
            // processing.
            var documents = batchDocList.Select(doc => Document.FromID(session, doc.DocumentID))
                .Where(doc => doc.LatestRevision.Renditions[DefaultRenditionType] != null)
                .ToList();

            // Awaited here, unlike the batch path, because the new documents have to be attached
            // to the set afterwards.
            var result = await ProcessAsync(session, settings, properties, detector, documents, token);
            // The first positive ScanProcessID among the set's documents, or 0 if there is none.
            // For example, IDs of 0, 17, 17 give 17.
            var scanProcessId = batchDocList.Select(doc => doc.ScanProcessID).FirstOrDefault(id => id > 0);
            foreach (var newDocument in result.CreatedDocuments)
            {
                // must set sip id on new documents (set to same as originating page) otherwise telemetry will think they're old and not process them
                var batchDocument = new BatchDocument(newDocument.ID, scanProcessId);
                // Every document created by this run is added to the same set, with the scan
                // process ID found above.
                documentSet.AddDocument(session, batchDocument);
            }

            return result;
        }

        /// <summary>
        /// Makes a new processor for each call, so the per-run fields always start empty. Both
        /// public entry points go through here.
        /// </summary>
        internal static Task<BarCodeProcessResult> ProcessAsync(
            Session session,
            IBarcodeProcessorSettings settings,
            IBarcodeProperties barcodeProperties,
            BarCodes.Detection.IBarCodeDetector detector,
            IEnumerable<Document> documents,
            CancellationToken token)
        {
            var processor = new BarcodeProcessor();
            return processor.ProcessInternalAsync(session, settings, barcodeProperties, detector, documents, token);
        }

        /// <summary>
        /// Runs one pass over every page. It snapshots statuses, seeds the original document type
        /// and keywords from the first page, and starts detection for each page. It then evaluates
        /// the pages strictly in order, because each evaluation depends on the fields left by the
        /// one before. Finally it either commits (close the last document, delete the sources) or
        /// reverts.
        /// </summary>
        private async Task<BarCodeProcessResult> ProcessInternalAsync(
            Session session,
            IBarcodeProcessorSettings settings,
            IBarcodeProperties barcodeProperties,
            BarCodes.Detection.IBarCodeDetector detector,
            IEnumerable<Document> documents,
            CancellationToken token)
        {
            // All five inputs are checked before any state is set, so a null input throws without
            // touching any document.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");
            Guard.VerifyArgumentNotNull(barcodeProperties, "barcodeProperties");
            Guard.VerifyArgumentNotNull(detector, "detector");
            Guard.VerifyArgumentNotNull(documents, "documents");

            // ToDictionary throws if the same document ID appears twice, and it does so before any
            // page is read.
            _docIDWithStatuses = documents.ToDictionary(doc => doc.ID, doc => doc.Status);
            // Pages are flattened in document order and then in page order within each document.
            // That order decides how pages are grouped into the new documents.
            var pages =
                documents.Select(doc => doc.LatestRevision.Renditions[DefaultRenditionType])
                    .SelectMany(rend => rend.Pages)
                    .ToList();


            // With no pages, an empty result is returned. No storage properties are built and no
            // document is created, changed or reverted.
            if (!pages.Any())
            {
                return new BarCodeProcessResult(); // no pages to process
            }
            token.ThrowIfCancellationRequested();

            // Same pattern as in the other methods: the settings object is used as the queue if it
            // is one; otherwise the queue is loaded by ScanQueueID.
            ScanQueue scanQueue = settings as ScanQueue
                                  ?? ScanQueue.FromID(session.DataSourceName, settings.ScanQueueID);

            // Starting properties for the first new document. The status starts as
            // DocumentNeedsScanningOrIndexing for full-index runs and as DocumentNeedsKeywords
            // otherwise.
            _currentDocumentProperties = BuildDocumentStorageProperties(
                session,
                scanQueue,
                barcodeProperties.IsFullIndex);

            try
            {
                // The first page's document decides the original document type and the original
                // keyword list. Later resets and reverts go back to these values. If that document
                // has no type, the values stay as PrepareBarcodeProperties left them.
                var currentPage = pages.First();
                if (currentPage.Document != null && currentPage.Document.DocumentType != null)
                {
                    barcodeProperties.OriginalDocTypeID = currentPage.Document.DocumentType.ID;
                    barcodeProperties.CurrentDocTypeID = currentPage.Document.DocumentType.ID;
                    // Keywords come with their group structure and context flags, so the default
                    // keyword set and the later required-keyword checks can read
                    // requiredForArchival from them.
                    barcodeProperties.OriginalKeywordList = getKeywordsWithStructure(session, currentPage.Document);
                    barcodeProperties.CurrentDefaultKeywordSet =
                        BarcodeDefaultKeywordHelper.ExtractDefaultKeywords(
                            barcodeProperties.OriginalKeywordList);
                    _currentDocumentProperties.DocumentProperties.DocumentType =
                        currentPage.Document.DocumentType;
                    _currentDocumentProperties.KeywordProperties.KeywordRecords =
                        currentPage.Document.KeywordRecords;
                }
                PlatterManagement.Factory.GetRetrieval(session);

                BarCodeProcessResult result = new BarCodeProcessResult();

                // Logs the detector configuration, but only when a barcode process is configured.
                // The type list holds the distinct mapping names whose flag is set in
                // RawBarcodeType. For example, if two mappings share a set flag and the same
                // entry, the name appears once.
                if (settings.BarcodeProcess != null)
                {
                    barcodeProperties.WriteMessage(
                        "Searching for bar code types: " + string.Join(
                            ", ",
                            BarcodeManager.BarcodeMappings.Where(
                                    mapping => FlagUtility.IsFlagSet(
                                        settings.BarcodeProcess.RawBarcodeType,
                                        mapping.KofaxBarcodeType))
                                .Distinct()
                                .Select(mapping => mapping.BarcodeTypeName)));
                    barcodeProperties.WriteMessage(
                        "AppendCheckSum = " + (settings.BarcodeProcess.RawVerifyCheckSum > 0));
                    barcodeProperties.WriteMessage("MaximumBarCodes = " + settings.BarcodeProcess.MaxBarcodesPerPage);
                    barcodeProperties.WriteMessage(
                        "RawSearchDirection = " + settings.BarcodeProcess.RawSearchDirection);
                }
                // Each page's image bytes are read once and shared by both detectors, which run
                // through Task.Run. A detector that is turned off gets an already completed task
                // with an empty list instead, so the loop below can await both tasks on every page
                // in the same way.
                var taskImageData = pages.Select(
                    page =>
                        {
                            byte[] imageData;
                            using (var stream = session.RetrievePageDataStream(page))
                            {
                                imageData = StreamUtils.CopyStreamToByteArray(stream);
                            }

                            return (
                                       Page: page,
                                       BarCodesTask: settings.BarcodeProcess != null
                                                         ? Task.Run(() =>
                                                                detector.FindBarCodes(
                                                                    imageData,
                                                                    settings.BarcodeProcess.ToBarCodeDetectorSettings()))
                                                         : Task.FromResult(new List<BarCode>() as ICollection<BarCode>),
                                       PatchCodesTask: settings.ArePatchCodesEnabled()
                                                           ? Task.Run(
                                                                   () => detector.FindPatchCodes(
                                                                       imageData,
                                                                       (long)settings.PatchExclude))
                                                           : Task.FromResult(
                                                                     new List<BarCode>() as ICollection<BarCode>));
                        }).ReadAhead(2);

                // The start message is written on the first loop iteration only, so it does not
                // appear when there are no pages to iterate.
                var isFirstPageWithBarCodes = true;
                foreach (
                    var pageWithBarCodes in
                    taskImageData)
                {
                    if (isFirstPageWithBarCodes)
                    {
                        barcodeProperties.WriteMessage("Pegasus Bar Code Processing Started...");
                        isFirstPageWithBarCodes = false;
                    }

                    currentPage = pageWithBarCodes.Page;
                    // The batch comes from the page's own document. When the page has no document,
                    // the first input document's batch is used.
                    _currentBatchID = currentPage.Document?.BatchID ?? documents.First().BatchID;
                    token.ThrowIfCancellationRequested();

                    // Collects the manager's progress messages for this page only.
                    var pageResult = new BarCodePageResult(currentPage);

                    EventHandler<BarCodeMessageEventArgs> handler = (sender, args) => { pageResult.AddMessage(args); };
                    // The handler is attached for this page and removed in the finally block.
                    // Messages therefore never land in another page's result, even when evaluation
                    // throws.
                    _barcodeManager.ProgressMessage += handler;

                    try
                    {
                        // OriginalDocTypeID follows the current page's document, so a later revert
                        // to the initial type uses the type of the page being evaluated.
                        if (currentPage.Document != null && currentPage.Document.DocumentType != null)
                        {
                            barcodeProperties.OriginalDocTypeID = currentPage.Document.DocumentType.ID;
                        }

                        // Barcodes shorter than MinCharactersInCode are dropped before the manager
                        // sees them. With a minimum of 4, "123" is dropped and "1234" is kept.
                        // Without a barcode process the list is already empty.
                        var barcodes = (await pageWithBarCodes.BarCodesTask.ConfigureAwait(false))
                                .Where(
                                    bar => settings.BarcodeProcess == null
                                           || bar.Value.Length >= settings.BarcodeProcess.MinCharactersInCode)
                                .ToList();

                        // Sets the manager's per-page flags and values. EvaluateBarcodePageResult
                        // reads them right after this call.
                        _barcodeManager.ProcessPegasusBarcodes(barcodeProperties, barcodes);

                        // PageLimitReached was set at the end of the previous page's evaluation.
                        // The default keywords for the previous document type are therefore
                        // applied before this page decides whether to split.
                        if (_barcodeManager.PageLimitReached)
                        {
                            BarcodeDefaultKeywordHelper.ProcessDefaultKeywordsForDocument(
                                session,
                                _barcodeManager.PreviousDocTypeID,
                                barcodeProperties);
                        }

                        // Patch codes are awaited only after the barcodes are handled, because
                        // EvaluateBarcodePageResult processes them after its barcode rules.
                        var patchCodes = await pageWithBarCodes.PatchCodesTask.ConfigureAwait(false);

                        EvaluateBarcodePageResult(
                            session,
                            settings,
                            currentPage,
                            barcodeProperties,
                            patchCodes,
                            pageResult);
                        // A page result is recorded only when evaluation returns normally. If it
                        // throws, the catch below reverts the whole run.
                        result.PageResults.Add(pageResult);
                    }
                    finally
                    {
                        _barcodeManager.ProgressMessage -= handler;
                    }
                }

                result.BarcodeCount = _barcodeManager.BarcodeCount;
                // If the run changed documents, the last open document is closed, the source
                // documents are deleted and the new ones returned. Otherwise Revert deletes the
                // new documents and, since no status map is passed, sets every source document
                // whose status differs to DocumentNeedsKeywords.
                if (result.WereDocumentsModified)
                {
                    // currentPage is the last page the loop visited. It is only used here if
                    // CompleteDocument has to create a document from pending group values.
                    CompleteDocument(session, scanQueue, currentPage, barcodeProperties);
                    DeleteExistingDocuments(session, documents);
                    result.CreatedDocuments.AddRange(_createdDocuments);
                }
                else
                {
                    Revert(session, documents, _createdDocuments, barcodeProperties);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including cancellation, deletes the documents created so far and
                // restores the statuses snapshotted at the start. The original exception is then
                // rethrown with its stack intact.
                barcodeProperties.WriteMessage("Caught exception: " + ex.Message);
                barcodeProperties.WriteMessage("Reverting to previous state...");
                Revert(
                    session,
                    documents,
                    _createdDocuments,
                    barcodeProperties,
                    _docIDWithStatuses);

                throw;
            }
        }

        /// <summary>
        /// Builds the BarcodeProperties for a run. The properties get the queue's default and
        /// allowed document types, the barcode fields of the configured process, and callbacks
        /// bound to this session for keyword lookup, autofill, logging and script execution. The
        /// page limit comes from the queue's scan format, and the pivot year comes from system
        /// properties.
        /// </summary>
        public static BarcodeProperties PrepareBarcodeProperties(
            Session session,
            IBarcodeProcessorSettings settings,
            TextWriter logWriter = null)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");

            var scanQueue = settings as ScanQueue
                            ?? ScanQueue.FromID(session.DataSourceName, settings.ScanQueueID);

            // The keys of the queue's document-type map are the document type IDs barcodes may
            // switch to.
            var defaultDocumentTypeIDs =
                ScanQueue.GetDocumentTypesByScanQueue(session.DataSourceName, settings.ScanQueueID).Keys.ToList();

            var barcodeFields = new List<IBarCodeField>();

            // Barcode fields are loaded only for a configured barcode process. Without one the
            // list stays empty, and checkMinimumOccurrence then never applies.
            if (settings.BarcodeProcess != null)
            {
                var pegasusScanBarcodeFields =
                    ScanBarCodeField.GetScanBarcodeFieldsByScanBarCodeProcessID(
                        session.DataSourceName,
                        settings.BarcodeProcess.ID);

                barcodeFields.AddRange(pegasusScanBarcodeFields);
            }

            // Does nothing when no log writer is given. Otherwise each message is prefixed with
            // the data source time and flushed at once, so the log stays complete if processing
            // throws.
            Action<string> writeMessage = (message) =>
                {
                    if (logWriter != null)
                    {
                        var formattedMessage =
                            $"{DataSource.GetDataSourceTime(session.DataSourceName)} - {message}";
                        logWriter.WriteLine(formattedMessage);
                        logWriter.Flush();
                    }
                };

            // Each callback captures this session, so the properties are valid only while the
            // session is. PageLimit starts at Int32.MaxValue, which means no page-count splitting
            // unless a scan format sets a limit.
            var properties = new BarcodeProperties(
                settings,
                scanQueue.DefaultDocumentTypeID,
                defaultDocumentTypeIDs,
                dt => GetKeywords(session, dt),
                (ks, primaryValue) => GetAutoFillInformation(session, ks, primaryValue),
                writeMessage,
                scriptProperties => ExecuteBarcodeScript(session, scriptProperties),
                barcodeFields)
            {
                PageLimit = Int32.MaxValue
            };

            // A queue with a scan format either keeps every page in one document or splits every
            // PagesPerDocument pages. With 3, the fourth kept page closes the first document
            // before that page is added. Convert.ToInt32 throws OverflowException if the value is
            // outside the int range.
            var scanFormat = ScanQueue.GetScanQueuesWithScanFormats(session)
                .FirstOrDefault(match => match.ID == settings.ScanQueueID);

            if (scanFormat != null && scanFormat.ScanFormatID > 0)
            {
                var scanFormatSettings = ScanFormat.GetScanFormatByID(session, scanFormat.ScanFormatID);
                properties.PageLimit = scanFormatSettings.OneDocument
                    ? Int32.MaxValue
                    : Convert.ToInt32(scanFormatSettings.PagesPerDocument);
            }

            var systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
            properties.PivotYear = systemProperties.PivotYear;
            return properties;
        }

        #region Specific Page Processing

        //---------------------------------------------------------------------
        // Page Results Methods
        //---------------------------------------------------------------------

        private void EvaluateBarcodePageResult(
            Session session,
            IBarcodeProcessorSettings settings,
            DocumentPage page,
            IBarcodeProperties barcodeProperties,
            ICollection<BarCode> patchCodes,
            BarCodePageResult result)
        {
            // Applies one page's detection results in a fixed order. The order is: duplex
            // back-side discards, new-type and unique-value splits, keyword splits and status,
            // carrying over the page's tallies, patch-code splits, blank-page handling, and
            // finally adding the page. isContinueWithPage collects every reason to drop the page;
            // the page is kept only if no step clears it.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(settings, "settings");
            Guard.VerifyArgumentNotNull(barcodeProperties, "barcodeProperties");

            ScanQueue scanQueue = settings as ScanQueue
                                  ?? ScanQueue.FromID(session.DataSourceName, settings.ScanQueueID);

            // A page starts as kept unless a script asked for it to be deleted.
            var isContinueWithPage = !_barcodeManager.DeletePageByScript;
            // Without a barcode process the flags are 0, so none of the ProcessType checks below
            // succeed.
            var processType = settings.BarcodeProcess != null ? settings.BarcodeProcess.RawProcessType : 0;

            // In duplex scanning the back side of a separator page is dropped. The patch-code flag
            // is cleared here, so only the one page after the patch page is dropped.
            if (barcodeProperties.Duplex)
            {
                if ((FlagUtility.IsFlagSet(processType, (long)ProcessType.DISCARD_KEYWORD_PAGE_BACK)) && _previousPageHasKeywords)
                {
                    isContinueWithPage = false;
                }

                if ((FlagUtility.IsFlagSet(processType, (long)ProcessType.DISCARD_DOC_TYPE_PAGE_BACK)) && _previousPageHasDocType)
                {
                    isContinueWithPage = false;
                }

                if (settings.DiscardPatchPageBack && _previousPageHasPatchCode)
                {
                    isContinueWithPage = false;
                    _previousPageHasPatchCode = false;
                    result.PatchCodeProcessed = true;
                }
            }

            // A document type barcode was found but did not change the type. With
            // CHECK_IS_NEW_DOC_TYPE set, the page is dropped unless DOC_TYPE keeps type pages.
            if (_barcodeManager.DocTypeFound && !_barcodeManager.DocTypeSet
                && FlagUtility.IsFlagSet(processType, (long)ProcessType.CHECK_IS_NEW_DOC_TYPE))
            {
                if (!FlagUtility.IsFlagSet(processType, (long)ProcessType.DOC_TYPE))
                {
                    isContinueWithPage = false;
                }

                _previousPageHasDocType = true;
            }

            // A unique barcode value starts a new document, except on the page right after a
            // patch-code split, when the document was already closed.
            if (_barcodeManager.SplitDocumentBasedOnUnique)
            {
                if (!_skipUniqueSeparationAfterPatchCode)
                {
                    barcodeProperties.WriteMessage("Separating on Unique Bar Code...");
                    CompleteDocument(session, scanQueue, page, barcodeProperties);
                }

                _skipUniqueSeparationAfterPatchCode = false;
            }

            // A new document type closes the open document, unless
            // NEW_DOCUMENT_SKIP_IF_NOT_NEW_DOC_TYPE is set or the document has no pages yet. The
            // new type then goes into the properties for the next document. Type changes caused by
            // reverting to the original type are ignored here.
            if (_barcodeManager.DocTypeSet && !_barcodeManager.DocTypeSetByReversion)
            {
                if (!FlagUtility.IsFlagSet(processType, (long)ProcessType.NEW_DOCUMENT_SKIP_IF_NOT_NEW_DOC_TYPE)
                    && _currentDocumentPageCount > 0)
                {
                    CompleteDocument(session, scanQueue, page, barcodeProperties);
                }

                if (!FlagUtility.IsFlagSet(processType, (long)ProcessType.DOC_TYPE))
                {
                    isContinueWithPage = false;
                }

                _currentDocumentProperties.DocumentProperties.DocumentType =
                    DocumentType.FromID(session, barcodeProperties.CurrentDocTypeID);
                _previousPageHasDocType = true;
            }
            else
            {
                _previousPageHasDocType = false;
            }

            // New keywords close the document when NEW_KEYWORD_SKIP_IF_NOT_NEW_KEYWORD is set and
            // pages exist. Otherwise they close it when the page limit is reached and this page is
            // kept. CompleteBarCodeDocument then decides which keywords carry over.
            if (_barcodeManager.KeywordsSet)
            {
                if (FlagUtility.IsFlagSet(processType, (long)ProcessType.NEW_KEYWORD_SKIP_IF_NOT_NEW_KEYWORD)
                    && _currentDocumentPageCount > 0)
                {
                    CompleteBarCodeDocument(session, scanQueue, page, barcodeProperties);
                }
                else if ((barcodeProperties.PageLimit <= _currentDocumentPageCount) && isContinueWithPage)
                {
                    CompleteBarCodeDocument(session, scanQueue, page, barcodeProperties);
                }

                if (FlagUtility.IsFlagSet(processType, (long)ProcessType.KEYWORDS)
                    && _barcodeManager.KeywordFound)
                {
                    isContinueWithPage = false;
                }

                // Each archival-required key type is counted once for every field that requires
                // it. Each key the manager reports reduces its count by one. For example, key 5
                // required twice gives {5:2}; one reported 5 leaves {5:1}, so the status is
                // DocumentNeedsKeywords. If 5 were required only once, the map would empty and the
                // status would be DocumentNeedsScanningOrIndexing.
                if (page.Document.Status == Meldanix.DocumentStatus.DocumentNeedsScanningOrIndexing
                    || barcodeProperties.IsFullIndex)
                {
                    var requiredKeyTypeIDs = new Dictionary<long, int>();
                    extractRequiredKeyTypeIDs(requiredKeyTypeIDs, barcodeProperties.DocumentKeywordList);

                    if (requiredKeyTypeIDs.Count > 0)
                    {
                        if (_barcodeManager.RequiredKeywordSet)
                        {
                            foreach (var kvp in _barcodeManager.RequiredKeywordIDs)
                            {
                                if (requiredKeyTypeIDs.ContainsKey(kvp.Key))
                                {
                                    requiredKeyTypeIDs[kvp.Key]--;
                                    if (requiredKeyTypeIDs[kvp.Key] == 0)
                                    {
                                        requiredKeyTypeIDs.Remove(kvp.Key);
                                    }
                                }
                            }

                            _currentDocumentProperties.DocumentProperties.DocumentStatus =
                                requiredKeyTypeIDs.Count == 0
                                    ? DocumentStatus.DocumentNeedsScanningOrIndexing
                                    : DocumentStatus.DocumentNeedsKeywords;
                        }
                        else
                        {
                            _currentDocumentProperties.DocumentProperties.DocumentStatus =
                                DocumentStatus.DocumentNeedsKeywords;
                        }
                    }
                }

                _previousPageHasKeywords = true;
            }
            else
            {
                // A page without keywords can still close the document when the page limit is
                // reached. Unless keywords are kept, the keyword set then goes back to the
                // original list, or to an empty "keyword" list if there was none.
                if ((barcodeProperties.PageLimit <= _currentDocumentPageCount) && isContinueWithPage)
                {
                    CompleteDocument(session, scanQueue, page, barcodeProperties);

                    if (!settings.KeepCommonKeywords && !settings.KeepKeywords)
                    {
                        barcodeProperties.CurrentKeywordSet = barcodeProperties.OriginalKeywordList != null
                                                                  ? barcodeProperties.OriginalKeywordList
                                                                  : new Types.ElementList("keyword");
                    }
                    else
                    {
                        // Setting KeywordsSet makes the block below apply the kept keyword set
                        // again to the next document.
                        _barcodeManager.KeywordsSet = true;
                        if (barcodeProperties.CurrentKeywordSet == null)
                        {
                            barcodeProperties.CurrentKeywordSet = barcodeProperties.OriginalKeywordList;
                        }
                    }
                }

                _previousPageHasKeywords = false;
            }

            // Turns the current keyword set into records for the current document type. If a
            // document is open, it is reindexed and saved right away. If not, the records wait in
            // the properties for CreateNewDocument.
            if (barcodeProperties.CurrentKeywordSet != null && _barcodeManager.KeywordsSet)
            {
                _currentDocumentProperties.KeywordProperties.KeywordRecords =
                    getKeywordRecordListFromElementList(
                        session,
                        DocumentType.FromID(session, barcodeProperties.CurrentDocTypeID),
                        barcodeProperties.CurrentKeywordSet);

                if (_currentDocument != null)
                {
                    _currentDocumentProperties.DocumentProperties.Document = _currentDocument;
                    _currentDocumentProperties.DocumentProperties.DocumentType =
                        DocumentType.FromID(session, barcodeProperties.CurrentDocTypeID);
                    var storageHandler =
                        StorageHandler.GetStorageHandler(session, _currentDocumentProperties.SystemProperties.FileType);
                    _currentDocument = storageHandler.ReindexDocument(_currentDocumentProperties);
                    _currentDocument.Save();
                }
            }

            // The flags are cleared before the tallies are moved and the patch codes processed, so
            // they do not leak into the next page's evaluation.
            _barcodeManager.ResetCurrentFlags();
            TransferCurrentPageDataToCurrentDocument();

            // ProcessPatchCodes can clear isContinueWithPage through ref. When it returns true,
            // the document is closed, the common keywords are prepared for the next one, and the
            // document type can go back to the original.
            if (settings.ArePatchCodesEnabled()
                && _barcodeManager.ProcessPatchCodes(
                    patchCodes,
                    ref isContinueWithPage,
                    (long)settings.PatchExclude,
                    settings.SeparateOnPatchPage,
                    settings.DiscardPatchPage,
                    barcodeProperties.WriteMessage))
            {
                CompleteDocument(session, scanQueue, page, barcodeProperties);
                populateDocumentKeywordRecordsWithCommonKeywords(session, barcodeProperties);

                result.PatchCodeProcessed = true;
                _previousPageHasPatchCode = true;
                // Blocks the unique-barcode split on the next page, because this patch split
                // already closed the document.
                _skipUniqueSeparationAfterPatchCode = true;
                if (settings.RevertToInitialDocumentType
                    && barcodeProperties.OriginalDocTypeID != barcodeProperties.CurrentDocTypeID)
                {
                    barcodeProperties.CurrentDocTypeID = barcodeProperties.OriginalDocTypeID;
                    barcodeProperties.WriteMessage(
                        "Reverting to Original Document Type - " + barcodeProperties.OriginalDocTypeID);
                }
            }

            // A page counts as blank when its size is at or below Threshold. With a Threshold of
            // 2000, a 1500-byte page is blank.
            if (settings.Threshold >= page.Size)
            {
                if (settings.SeparateOnBlankPage)
                {
                    CompleteDocument(session, scanQueue, page, barcodeProperties);
                    populateDocumentKeywordRecordsWithCommonKeywords(session, barcodeProperties);
                    result.BlankPageSeparated = true;
                    if (settings.RevertToInitialDocumentType
                        && barcodeProperties.OriginalDocTypeID != barcodeProperties.CurrentDocTypeID)
                    {
                        barcodeProperties.CurrentDocTypeID = barcodeProperties.OriginalDocTypeID;
                        barcodeProperties.WriteMessage(
                            "Reverting to Original Document Type - " + barcodeProperties.OriginalDocTypeID);
                    }
                }

                // Discarded blank pages are dropped, unless MaintainBlankPages keeps them marked
                // IsBlank. CreateNewDocument turns that mark into a suppression entry for page 1.
                if (settings.DiscardBlankPage)
                {
                    if (!settings.MaintainBlankPages)
                    {
                        isContinueWithPage = false;
                    }
                    else
                    {
                        page.IsBlank = true;
                    }

                    result.BlankPageSeparated = true;
                }
            }

            if (barcodeProperties.CurrentDocumentDate != null)
            {
                _currentDocumentProperties.SystemProperties.DocumentDate =
                    barcodeProperties.CurrentDocumentDate;
            }

            // A kept page either starts a document or is appended to the open one. Only kept pages
            // count toward PageLimit, so dropped separator pages never cause a split by count.
            if (isContinueWithPage)
            {
                if (_currentDocument == null)
                {
                    try
                    {
                        // Document type fallback order: if the manager has a previous type, use
                        // the original or current type depending on RevertToInitialDocumentType;
                        // otherwise use the page's own document type; otherwise use the unindexed
                        // type.
                        if (_currentDocumentProperties.DocumentProperties.DocumentType == null)
                        {
                            if (_barcodeManager.PreviousDocTypeID > 0)
                            {
                                if (settings.RevertToInitialDocumentType)
                                {
                                    _currentDocumentProperties.DocumentProperties.DocumentType =
                                        DocumentType.FromID(session, barcodeProperties.OriginalDocTypeID);
                                }
                                else
                                {
                                    _currentDocumentProperties.DocumentProperties.DocumentType =
                                        DocumentType.FromID(session, barcodeProperties.CurrentDocTypeID);
                                }
                            }
                            else if (page.Document.DocumentType != null)
                            {
                                _currentDocumentProperties.DocumentProperties.DocumentType =
                                    page.Document.DocumentType;
                            }
                            else
                            {
                                _currentDocumentProperties.DocumentProperties.DocumentType =
                                    DocumentType.GetUnindexedDocumentType(session);
                            }
                        }
                        _currentDocument = CreateNewDocument(session, page);
                        barcodeProperties.WriteMessage("Created Document " + _currentDocument.ID);
                    }
                    catch (Exception x)
                    {
                        // The error is logged and rethrown, so the run's catch block reverts every
                        // document created so far.
                        ErrorViewerWriter.Write(x, null, LogLevel.Error);
                        throw;
                    }
                }
                else if (!_added)
                {
                    // To append, the properties are pointed at the open document's rendition, with
                    // CopyParentPages and CopyNotes set. The overwrite rendition then keeps the
                    // existing pages and notes and adds this page. If Execute returns nothing, the
                    // previous document reference is kept.
                    var parentRendition = _currentDocument.LatestRevision.Renditions[DefaultRenditionType];
                    _currentDocumentProperties.DocumentProperties.Rendition = parentRendition;
                    _currentDocumentProperties.DocumentProperties.DocumentType = parentRendition.Document.DocumentType;
                    _currentDocumentProperties.DocumentProperties.Document = parentRendition.Document;
                    _currentDocumentProperties.DocumentProperties.CopyParentPages = true;
                    _currentDocumentProperties.DocumentProperties.CopyNotes = true;
                    _currentDocumentProperties.SystemProperties.FileType = parentRendition.FileType;

                    // The override lasts only for the editor's work, so the change to the
                    // document's rendition does not trip the document-type overwrite
                    // configuration.
                    using (session.Security.OverrideDocumentTypeOverwriteConfiguration())
                    {
                        using (var editor =
                            (ImageDocumentEditor)DocumentEditor.CreateDocumentEditor(
                                session,
                                DocumentEditor.Action.OverwriteRendition,
                                _currentDocumentProperties))
                        {
                            editor.AddPage(page, true);
                            var newRendition = editor.Execute();
                            _currentDocument = newRendition?.Document ?? _currentDocument;
                        }
                    }
                    barcodeProperties.WriteMessage("Added Page " + page.Page + " to Document " + _currentDocument.ID);
                }

                _currentDocumentPageCount++;
                // Read by the processing loop at the start of the next page, to apply default
                // keywords before that page is evaluated.
                _barcodeManager.PageLimitReached = barcodeProperties.PageLimit <= _currentDocumentPageCount;
            }

            // Cleared for every page, so the no-append signal from processMIKGs only affects the
            // page that created the document.
            _added = false;
        }

        /// <summary>
        /// Used after a patch or blank-page split when common keywords are kept. The next document
        /// gets the current keyword set plus the previous document's group values when both exist,
        /// or else the original list. If neither exists, an empty list is used, which clears the
        /// records.
        /// </summary>
        private void populateDocumentKeywordRecordsWithCommonKeywords(
            Session session,
            IBarcodeProperties barcodeProperties)
        {
            if (barcodeProperties.Settings.KeepCommonPreIndex || barcodeProperties.Settings.KeepCommonKeywords)
            {
                var keywords = new ElementList();
                if ((barcodeProperties.CurrentKeywordSet != null) && (_previousDocumentMIKGs != null))
                {
                    keywords.AddRange(barcodeProperties.CurrentKeywordSet);
                    keywords.AddRange(_previousDocumentMIKGs);
                }
                else if (barcodeProperties.OriginalKeywordList != null)
                {
                    keywords = barcodeProperties.OriginalKeywordList;
                }

                _currentDocumentProperties.KeywordProperties.KeywordRecords =
                    getKeywordRecordListFromElementList(
                        session,
                        DocumentType.FromID(session, barcodeProperties.CurrentDocTypeID),
                        keywords);
            }
        }

        /// <summary>
        /// Collects key type IDs from elements with a non-empty Value, descending into groups
        /// through their "keywords" list. Duplicates are kept, so the list shows how many values
        /// each key type has. An element that fails to convert is logged and skipped.
        /// </summary>
        private static void extractKeyTypeIDs(List<long> ids, ElementList el)
        {
            foreach (Element child in el)
            {
                if (child.ContainsProperty("keywords"))
                {
                    extractKeyTypeIDs(ids, child.Properties["keywords"] as ElementList);
                }
                else
                {
                    try
                    {
                        if ((child.GetProperty("Value") != null) && !string.IsNullOrEmpty(child.GetProperty("Value") + "")
                            && child.ContainsProperty("ID"))
                        {
                            ids.Add(Convert.ToInt64(child.GetProperty("ID") + ""));
                        }
                    }
                    catch (Exception x)
                    {
                        ErrorViewerWriter.Write(x, null, LogLevel.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Counts how many fields require each key type for archival, descending into groups. Every
        /// non-group element must carry requiredForArchival and ID; elements built through
        /// addContextInformationToKeywordTypeElement do. Otherwise bool.Parse or long.Parse throws.
        /// </summary>
        private static void extractRequiredKeyTypeIDs(Dictionary<long, int> requiredIDs, ElementList el)
        {
            foreach (Element child in el)
            {
                if (child.ContainsProperty("keywords"))
                {
                    extractRequiredKeyTypeIDs(requiredIDs, child.Properties["keywords"] as ElementList);
                }
                else if (bool.Parse(child.Properties["requiredForArchival"] + ""))
                {
                    var id = long.Parse(child.Properties["ID"] + "");

                    if (requiredIDs.ContainsKey(id))
                    {
                        requiredIDs[id]++;
                    }
                    else
                    {
                        requiredIDs.Add(id, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Merges the page's occurrence counts into the document's counts. For example, a document
        /// with {7:1} and a page with {7:2, 9:1} ends with {7:3, 9:1}. The page's group values are
        /// appended in the same way, and both page containers are replaced with empty ones so the
        /// next page starts clean.
        /// </summary>
        private void TransferCurrentPageDataToCurrentDocument()
        {
            foreach (var currentPageOccurrencePair in _barcodeManager.CurrentPageOccurrences)
            {
                if (_barcodeManager.CurrentDocumentOccurrences.ContainsKey(currentPageOccurrencePair.Key))
                {
                    // A key already present rises by the number of times it occurred on the
                    // page. New keys take the page count.
                    _barcodeManager.CurrentDocumentOccurrences[currentPageOccurrencePair.Key] += currentPageOccurrencePair.Value;
                }
                else
                {
                    _barcodeManager.CurrentDocumentOccurrences.Add(
                        currentPageOccurrencePair.Key,
                        currentPageOccurrencePair.Value);
                }
            }

            _barcodeManager.CurrentPageOccurrences = new Dictionary<long, int>();

            foreach (var currentPageMIKgValue in _barcodeManager.CurrentPageMIKGValues)
            {
                _barcodeManager.CurrentDocumentMIKGs.Add(currentPageMIKgValue);
            }

            _barcodeManager.CurrentPageMIKGValues = new ElementList();
        }

        #endregion

        //--------------------------------------------------------------------
        // Process MIKGs
        //--------------------------------------------------------------------
        #region Process MIKGs

        private void processMIKGs(Session session, DocumentPage page, IBarcodeProperties barcodeProperties)
        {
            // Runs only when the document has pending group values and a keyword set exists. If no
            // document is open, one is created from the current page and _added is set, so the
            // page is not appended a second time. The values are added to the records, kept as the
            // previous document's group values, and the document is reindexed and saved.
            if ((_barcodeManager != null) && (_barcodeManager.CurrentDocumentMIKGs != null)
                && (_barcodeManager.CurrentDocumentMIKGs.Count > 0) && (barcodeProperties.CurrentKeywordSet != null))
            {
                if (_currentDocument == null)
                {
                    _currentDocument = CreateNewDocument(session, page);
                    barcodeProperties.WriteMessage("Document Created - " + _currentDocument.ID);

                    _added = true;
                }
                _currentDocumentProperties.KeywordProperties.KeywordRecords.AddRange(
                    getKeywordRecordListFromElementList(
                        session,
                        DocumentType.FromID(session, _currentDocument.DocumentTypeID),
                        _barcodeManager.CurrentDocumentMIKGs));
                _previousDocumentMIKGs = _barcodeManager.CurrentDocumentMIKGs;
                _barcodeManager.CurrentDocumentMIKGs = new ElementList();

                _currentDocumentProperties.DocumentProperties.Document = _currentDocument;
                var storageHandler = StorageHandler.GetStorageHandler(session, _currentDocumentProperties.SystemProperties.FileType);
                _currentDocument = storageHandler.ReindexDocument(_currentDocumentProperties);
                _currentDocument.Save();
            }
        }

        #endregion

        //-------------------------------------------------------------------
        // Helper Method for Completing Documents
        //-------------------------------------------------------------------

        #region Complete Documents

        private void CompleteBarCodeDocument(
            Session session,
            ScanQueue scanQueue,
            DocumentPage page,
            IBarcodeProperties barcodeProperties)
        {
            // Closes the document and then chooses the next document's keywords. Kept keywords are
            // reused, falling back to the original list. Otherwise, keywords added by a script
            // become the new set. If neither applies and folder keywords are not cleared, the
            // previous keyword set is cleared in the manager.
            CompleteDocument(session, scanQueue, page, barcodeProperties);

            if (barcodeProperties.Settings.KeepCommonKeywords || barcodeProperties.Settings.KeepKeywords)
            {
                _barcodeManager.KeywordsSet = true;
                barcodeProperties.CurrentKeywordSet = barcodeProperties.CurrentKeywordSet
                                                      ?? barcodeProperties.OriginalKeywordList;
            }
            else if (_barcodeManager.KeywordsUpdatedByScript)
            {
                // The clone is made before KeywordsAddedByScript is cleared, and the current set
                // is taken from the clone.
                barcodeProperties.CurrentKeywordSet = (ElementList)_barcodeManager.KeywordsAddedByScript.Clone();
                _barcodeManager.KeywordsAddedByScript.Clear();
            }
            else if (!barcodeProperties.Settings.ClearFolderKeywords && !barcodeProperties.Settings.KeepCommonKeywords)
            {
                _barcodeManager.KeywordsSet = true;
                _barcodeManager.ClearPreviousKeywordSet();
            }
        }

        /// <summary>
        /// Pending group values are applied first, and this may create the document. If a document
        /// is open, its status is checked, it is saved and closed, and the page count and storage
        /// properties are reset for the next one. If nothing is open, this call only has the
        /// group-value effect.
        /// </summary>
        private void CompleteDocument(
            Session session,
            ScanQueue scanQueue,
            DocumentPage page,
            IBarcodeProperties barcodeProperties)
        {
            processMIKGs(session, page, barcodeProperties);

            if (_currentDocument != null)
            {
                // The non-short-circuit | runs both checks. checkMinimumOccurrence therefore
                // always runs and clears the document's occurrence counts, even when the first
                // check already returned DocumentNeedsKeywords.
                if (doubleCheckCurrentDocumentRequiredKeywords(session, barcodeProperties.IsFullIndex)
                    == DocumentStatus.DocumentNeedsKeywords
                    | (checkMinimumOccurrence(session, barcodeProperties) == DocumentStatus.DocumentNeedsKeywords))
                {
                    _currentDocumentProperties.DocumentProperties.DocumentStatus =
                        DocumentStatus.DocumentNeedsKeywords;
                    _currentDocument.Status = DocumentStatus.DocumentNeedsKeywords;
                }

                _currentDocument.Save();
                _currentDocument = null;
                _currentDocumentPageCount = 0;
                _currentDocumentProperties = BuildDocumentStorageProperties(
                    session,
                    scanQueue,
                    barcodeProperties.IsFullIndex);
            }
        }

        /// <summary>
        /// Compares the archival-required key types of the document's type with the non-empty
        /// required values actually stored on it. For example, {5:2} required with two stored
        /// values of type 5 leaves nothing missing. A full-index document then goes back to
        /// DocumentNeedsScanningOrIndexing. If anything is missing, or the run is not full-index,
        /// the result is DocumentNeedsKeywords.
        /// </summary>
        private Meldanix.DocumentStatus doubleCheckCurrentDocumentRequiredKeywords(
            Session session,
            bool isFullIndex)
        {
            try
            {
                if ((_currentDocument.KeywordRecords != null) && (_currentDocument.KeywordRecords.Count > 0))
                {
                    var requiredTypes = new Dictionary<long, int>();
                    var currentTypes = new Dictionary<long, int>();

                    extractRequiredKeyTypeIDs(requiredTypes, getKeywordsWithStructure(session, _currentDocument));

                    foreach (KeywordRecord keywordRecord in _currentDocument.KeywordRecords)
                    {
                        if (keywordRecord.Keywords.Count > 0)
                        {
                            foreach (var keyword in keywordRecord.Keywords)
                            {
                                if (keyword.KeywordType.RequiredForArchival(_currentDocument.DocumentType)
                                    && !string.IsNullOrEmpty(keyword.GetNormalizedString()))
                                {
                                    if (currentTypes.ContainsKey(keyword.KeywordType.ID))
                                    {
                                        currentTypes[keyword.KeywordType.ID]++;
                                    }
                                    else
                                    {
                                        currentTypes.Add(keyword.KeywordType.ID, 1);
                                    }
                                }
                            }
                        }
                    }

                    if (requiredTypes.Count > 0)
                    {
                        foreach (var pair in currentTypes)
                        {
                            if (requiredTypes.ContainsKey(pair.Key))
                            {
                                // One stored value covers one required occurrence. A count at or
                                // below zero means the key type is fully satisfied.
                                requiredTypes[pair.Key] -= pair.Value;
                                if (requiredTypes[pair.Key] <= 0)
                                {
                                    requiredTypes.Remove(pair.Key);
                                }
                            }
                        }

                        if ((requiredTypes.Count <= 0) && isFullIndex)
                        {
                            if (_currentDocument.Status == DocumentStatus.DocumentNeedsKeywords)
                            {
                                _currentDocumentProperties.DocumentProperties.DocumentStatus =
                                    DocumentStatus.DocumentNeedsScanningOrIndexing;
                                _currentDocument.Status = DocumentStatus.DocumentNeedsScanningOrIndexing;
                            }
                            return DocumentStatus.DocumentNeedsScanningOrIndexing;
                        }

                        return DocumentStatus.DocumentNeedsKeywords;
                    }
                }
            }
            catch (Exception x)
            {
                ErrorViewerWriter.Write(x, null, LogLevel.Error);
                throw;
            }

            // Reached when the document has no keyword records or its type requires no keywords;
            // the stored status is then returned unchanged.
            return _currentDocument.Status;
        }

        /// <summary>
        /// Checks the minimum-occurrence rules of the barcode fields for the document's type, and
        /// stops at the first failure with DocumentNeedsKeywords. It applies only to documents not
        /// already marked as needing keywords. The occurrence counts are cleared in every case, so
        /// each document is judged on its own barcodes.
        /// </summary>
        private DocumentStatus checkMinimumOccurrence(Session session, IBarcodeProperties barcodeProperties)
        {
            var status = _currentDocument.Status;

            if ((barcodeProperties != null) && (_currentDocument != null)
                && (_currentDocument.Status != DocumentStatus.DocumentNeedsKeywords)
                && (_currentDocument.DocumentTypeID > 0) && (barcodeProperties.BarcodeFields != null)
                && (barcodeProperties.BarcodeFields.Count > 0) && (barcodeProperties.CurrentKeywordSet != null))
            {
                var requiredIDs = new List<long>();
                extractKeyTypeIDs(
                    requiredIDs,
                    getKeywordsWithStructure(session, _currentDocument).Clone() as ElementList);
                foreach (var field in
                    barcodeProperties.BarcodeFields.Where(match => match.DocumentTypeID == _currentDocument.DocumentTypeID))
                {
                    if (field.MinOccurrences > 0)
                    {
                        var result = from match in requiredIDs
                                     where match == field.KeyTypeID
                                     select match;

                        // For a negative key type, only the barcode count matters. For example,
                        // with MinOccurrences 2 and counts {12:1} for field 12, the document needs
                        // keywords. A field that never occurred gives a default pair with Value 0.
                        if (field.KeyTypeID < 0)
                        {
                            var occurrence =
                                _barcodeManager.CurrentDocumentOccurrences.Where(k => k.Key.Equals(field.ID))
                                    .SingleOrDefault();

                            if (occurrence.Value < field.MinOccurrences)
                            {
                                status = DocumentStatus.DocumentNeedsKeywords;
                                break;
                            }
                        }
                        else
                        {
                            // For a real key type, the field must have occurred at least once, and
                            // the document must hold at least MinOccurrences non-empty values of
                            // that key type.
                            if ((_barcodeManager.CurrentDocumentOccurrences.ContainsKey(field.ID))
                                && (result.Count() < field.MinOccurrences))
                            {
                                status = DocumentStatus.DocumentNeedsKeywords;
                                break;
                            }

                            if (!_barcodeManager.CurrentDocumentOccurrences.ContainsKey(field.ID))
                            {
                                status = DocumentStatus.DocumentNeedsKeywords;
                                break;
                            }
                        }
                    }
                }
            }

            if (_barcodeManager != null)
            {
                _barcodeManager.CurrentDocumentOccurrences = new Dictionary<long, int>();
            }
            return status;
        }

        /// <summary>
        /// Creates a document that holds only this page. Its status comes from the snapshot of the
        /// page's source document, and it gets the current batch and the page's blank flag as the
        /// suppression for page 1. It is recorded for commit or revert. Afterwards, StorageType is
        /// switched to Update, so later reindexing through these properties updates this document
        /// instead of storing a new one.
        /// </summary>
        private Document CreateNewDocument(Session session, DocumentPage page)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(page, "page");

            if (_docIDWithStatuses.ContainsKey(page.DocumentID))
            {
                _currentDocumentProperties.DocumentProperties.DocumentStatus = _docIDWithStatuses[page.DocumentID];
            }

            _currentDocumentProperties.BatchProperties.BatchID = _currentBatchID;
            _currentDocumentProperties.PageLayoutProperties.PageSuppressions =
                new Dictionary<long, bool> { { 1, page.IsBlank } };

            Document document;

            using (var documentEditor =
                (ImageDocumentEditor)DocumentEditor.CreateDocumentEditor(
                    session,
                    DocumentEditor.Action.NewDocument,
                    _currentDocumentProperties))
            {
                documentEditor.AddPage(page, true);
                document = documentEditor.Execute().Document;
            }

            _createdDocuments.Add(document);

            // A document that still needs keywords gets a ModifyKeywords privilege override in the
            // session, so later reindexing can change it.
            if (document.Status == DocumentStatus.DocumentNeedsKeywords)
            {
                var overrideDoc =
                    session.Security.OverrideDocumentPrivilegeChecks(
                        document.ID,
                        DocumentPrivilege.ModifyKeywords);
                session.Security.AddKeyToSecurityMapList(overrideDoc);
            }

            _currentDocumentProperties.DocumentProperties.StorageType = StorageType.Update;

            return document;
        }

        #endregion

        //-------------------------------------------------------------------
        // Helper methods for keyword processing
        //-------------------------------------------------------------------
        #region Process Keywords

        private static ElementList getKeywordsWithStructure(Session session, Document document)
        {
            // Builds the document's keywords in display order. Each standalone or shared-group key
            // type gives one element per stored value, or one element with an empty Value. Each
            // keyword group gives one element per stored record with a nested "keywords" list; if
            // there is no stored record, it gives a template with no values. Every element carries
            // requiredForArchival and the other context flags.
            var result = new ElementList("keywordRecord");
            var docType = document.DocumentType;
            var documentKeywordRecords = document.KeywordRecords;
            var documentKeywords = documentKeywordRecords.Keywords;

            foreach (var krt in KeywordDisplayUtility.GetDisplayKeywords(docType))
            {
                //check for SIKGs and Standalone Keywords
                if (krt.Type == KeywordStorageType.SharedIndexKeywordGroup
                    || krt.Type == KeywordStorageType.StandaloneKeyword)
                {
                    foreach (var kt in krt.KeywordTypes)
                    {
                        var addedElement = false;

                        var aggregateKeyword = documentKeywords.GetKeywordsOfType(kt);
                        foreach (var keyword in aggregateKeyword)
                        {
                            var element = _keywordTypeSerializer.CreateElement(kt);
                            if (krt.Type == KeywordStorageType.SharedIndexKeywordGroup)
                            {
                                element.SetProperty("SIKGMember", true);
                            }
                            addContextInformationToKeywordTypeElement(session, element, kt, docType);

                            element.SetProperty("Value", keyword.GetNormalizedString());
                            element.SetProperty("CurrencyFormat", keyword.CurrencyFormatID);
                            result.Add(element);
                            addedElement = true;
                        }

                        if (!addedElement)
                        {
                            var element = _keywordTypeSerializer.CreateElement(kt);
                            if (krt.Type == KeywordStorageType.SharedIndexKeywordGroup)
                            {
                                element.SetProperty("SIKGMember", true);
                            }
                            addContextInformationToKeywordTypeElement(session, element, kt, docType);
                            element.SetProperty("Value", string.Empty);
                            result.Add(element);
                        }
                    }
                }
                //check for Keyword Groups
                else if (krt.Type == KeywordStorageType.KeywordGroup)
                {
                    bool groupAdded = false;

                    foreach (var keywordRecord in documentKeywordRecords)
                    {
                        //find the correct group and create an element
                        if (keywordRecord.KeywordRecordTypeID == krt.ID)
                        {
                            groupAdded = true;
                            // The group element's ID is overwritten with the stored record's ID,
                            // while GroupID still holds the record type's ID.
                            var groupElement = _keywordRecordTypeSerializer.CreateElement(krt);
                            groupElement.SetProperty("ID", keywordRecord.ID);
                            var keywordCollectionElement = new ElementList("Keywords");
                            foreach (var keyword in keywordRecord.Keywords)
                            {
                                var keywordType = keyword.KeywordType;
                                var kwdElem = _keywordTypeSerializer.CreateElement(keywordType);
                                addContextInformationToKeywordTypeElement(session, kwdElem, keywordType, docType);

                                kwdElem.SetProperty("Value", keyword.GetNormalizedString());
                                kwdElem.SetProperty("CurrencyFormat", keyword.CurrencyFormatID);
                                keywordCollectionElement.Add(kwdElem);
                            }

                            groupElement.SetProperty("keywords", keywordCollectionElement);
                            result.Add(groupElement);
                        }
                    }

                    //add the KeywordRecordType with empty keywords if missing
                    if (!groupAdded)
                    {
                        var groupElement = _keywordRecordTypeSerializer.CreateElement(krt);
                        var kwdRecordCollectionElement = new ElementList("Keywords");
                        foreach (KeywordType keywordType in krt.KeywordTypes)
                        {
                            var keywordTypeElement = _keywordTypeSerializer.CreateElement(keywordType);
                            addContextInformationToKeywordTypeElement(session, keywordTypeElement, keywordType, docType);
                            kwdRecordCollectionElement.Add(keywordTypeElement);
                        }
                        groupElement.SetProperty("keywords", kwdRecordCollectionElement);
                        result.Add(groupElement);
                    }
                }
            }

            return result;
        }

        #endregion

        #region Revert Revert

        /// <summary>
        /// Deletes the source documents under a DeleteDocuments privilege override. Each batch is
        /// loaded once and cached by ID.
        /// </summary>
        private static void DeleteExistingDocuments(Session session, IEnumerable<Document> documents)
        {
            var batches = new ConcurrentDictionary<long, BatchScan>();

            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DeleteDocuments))
            {
                foreach (var doc in documents)
                {
                    var batch = batches.GetOrAdd(doc.BatchID, (bID) => BatchScan.FromID(session, bID));
                    if (batch != null)
                    {
                        batch.DeleteBatchDocument(doc.ID, false);
                    }
                }
            }

            // Batches are purged only after every deletion has run, so a batch is checked for
            // emptiness only once all its source documents are gone.
            foreach (var batch in batches.Values)
            {
                if (batch != null)
                {
                    batch.PurgeIfEmpty(false);
                }
            }
        }

        /// <summary>
        /// Sets each original document to its status from statusMap and deletes every created
        /// document from its batch. Without a map, every original whose status differs is set to
        /// DocumentNeedsKeywords. Documents already at the target status are not saved again.
        /// </summary>
        private static void Revert(
            Session session,
            IEnumerable<Document> originalDocuments,
            IEnumerable<Document> createdDocuments,
            IBarcodeProperties barcodeProperties,
            IDictionary<long, DocumentStatus> statusMap = null)
        {
            statusMap = statusMap ?? new Dictionary<long, DocumentStatus>();

            foreach (var doc in originalDocuments)
            {
                DocumentStatus status;
                if (!statusMap.TryGetValue(doc.ID, out status))
                {
                    status = DocumentStatus.DocumentNeedsKeywords;
                }
                if (doc.Status != status)
                {
                    doc.Status = status;
                    doc.Save();
                }
            }

            var batches = new ConcurrentDictionary<long, BatchScan>();

            // Created documents are removed from their batches one at a time and each deletion is
            // logged. The batches are not purged here.
            foreach (var doc in createdDocuments)
            {
                if (doc != null)
                {
                    var batch = batches.GetOrAdd(doc.BatchID, (bID) => BatchScan.FromID(session, bID));
                    if (batch != null)
                    {
                        batch.DeleteBatchDocument(doc.ID, false);
                    }
                    barcodeProperties.WriteMessage("Deleted new document during revert - " + doc.ID);
                }
            }
        }

        #endregion

        #region KeywordList to ElementList

        /// <summary>
        /// Turns an element list back into keyword records. Elements with GroupID become one record
        /// per element of that group type; group IDs unknown to the document type are skipped.
        /// Keywords of a shared group type go into one record per type, and all other keywords go
        /// into a single standalone record.
        /// </summary>
        private static KeywordRecordList getKeywordRecordListFromElementList(
            Session session,
            DocumentType docType,
            ElementList keywords)
        {
            var result = new KeywordRecordList();
            var standaloneRecordKws = new KeywordList();
            var groupedRecords = new Dictionary<KeywordRecordType, KeywordRecord>();

            foreach (Element element in keywords)
            {
                //this is a grouped keyword, create a group type and group
                if (element.Properties.Contains("GroupID"))
                {
                    var rt = docType.KeywordRecordTypes.Find(Convert.ToInt64(element["GroupID"]));

                    if (rt != null)
                    {
                        var gr = rt.CreateKeywordRecord(session);
                        foreach (Element child in element["keywords"] as ElementList)
                        {
                            gr.SetKeyword(getKeywordFromElement(session, child));
                        }

                        result.Add(gr);
                    }
                }
                else
                {
                    Keyword kwd = null;
                    kwd = getKeywordFromElement(session, element);

                    if (kwd != null)
                    {
                        // The dictionary makes keywords of the same shared group type share one
                        // record. For example, two keywords of one such type give a single record
                        // that holds both.
                        if (docType.GetKeywordRecordTypeForKeywordType(kwd.KeywordType, out var sikgType)
                            && sikgType.Type == KeywordStorageType.SharedIndexKeywordGroup)
                        {
                            var sikg = (KeywordRecordType)sikgType;
                            if (!groupedRecords.TryGetValue(sikg, out var sikgRecord))
                            {
                                sikgRecord = sikg.CreateKeywordRecord(session);
                                groupedRecords.Add(sikg, sikgRecord);
                                result.Add(sikgRecord);
                            }

                            sikgRecord.SetKeyword(kwd);
                        }
                        else
                        {
                            standaloneRecordKws.Add(getKeywordFromElement(session, element));
                        }
                    }
                }
            }

            //add everything else to a record
            if (standaloneRecordKws.Count > 0)
            {
                // The standalone record is created only when at least one standalone keyword was
                // found.
                var rec = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(
                    session,
                    standaloneRecordKws);
                result.Add(rec);
            }

            return result;
        }

        /// <summary>
        /// Creates a keyword from an element's ID and Value. If the value cannot be set, the error
        /// is logged and the keyword is still returned. For specific-currency keywords, the
        /// element's CurrencyFormat is also applied.
        /// </summary>
        private static Keyword getKeywordFromElement(Session session, Element kwdElem)
        {
            var kwdId = Convert.ToInt64(kwdElem["ID"]);

            var kwdValue = Convert.ToString(kwdElem["Value"]);

            var keyword = KeywordType.FromID(session.DataSourceName, kwdId).CreateKeyword(session);
            try
            {
                keyword.SetNormalizedString(kwdValue);
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, LogLevel.Error);
            }

            if (keyword.DataType == KeywordDataType.SpecificCurrency)
            {
                var currencyFormatId = Convert.ToInt64(kwdElem["CurrencyFormat"]);
                keyword.TrySetCurrencyFormat(session.CurrencyFormatProvider.GetCurrencyFormatByID(currencyFormatId));
            }

            return keyword;
        }

        #endregion

        #region Keyword List

        /// <summary>
        /// Builds the document type's keyword layout without values, in display order: standalone
        /// types, shared-group types marked SIKGMember, and keyword groups with nested "keywords".
        /// BarcodeProperties gets this through GetKeywords and uses it as the document keyword
        /// list.
        /// </summary>
        private static ElementList GetDocumentKeywordList(Session session, DocumentType docType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(docType, "docType");

            var krtList = KeywordDisplayUtility.GetDisplayKeywords(docType);
            var eList = new ElementList("keywordRecord");

            foreach (var krt in krtList)
            {
                //check for Standalone Keywords
                if (krt.Type == KeywordStorageType.StandaloneKeyword)
                {
                    foreach (KeywordType kt in krt.KeywordTypes)
                    {
                        var element = _keywordTypeSerializer.CreateElement(kt);
                        addContextInformationToKeywordTypeElement(session, element, kt, docType);
                        eList.AddFast(element);
                    }
                }
                //check for SIKGs
                else if (krt.Type == KeywordStorageType.SharedIndexKeywordGroup)
                {
                    foreach (KeywordType kt in krt.KeywordTypes)
                    {
                        var element = _keywordTypeSerializer.CreateElement(kt);
                        addContextInformationToKeywordTypeElement(session, element, kt, docType);
                        element.SetProperty("SIKGMember", true);
                        eList.AddFast(element);
                    }
                }
                //check for Keyword Groups
                else if (krt.Type == KeywordStorageType.KeywordGroup)
                {
                    var groupElement = _keywordRecordTypeSerializer.CreateElement(krt);
                    var keywordCollectionElement = new ElementList("Keywords");
                    foreach (KeywordType keywordType in krt.KeywordTypes)
                    {
                        var kwdElem = _keywordTypeSerializer.CreateElement(keywordType);
                        addContextInformationToKeywordTypeElement(session, kwdElem, keywordType, docType);
                        keywordCollectionElement.AddFast(kwdElem);
                    }

                    groupElement.SetProperty("keywords", keywordCollectionElement);
                    eList.AddFast(groupElement);
                }
            }

            return eList;
        }

        /// <summary>
        /// Resolves a document type's keyword layout and autofill keyset. If the type ID does not
        /// resolve, empty properties are returned. If the keyset is not found, KeySetKeyTypeID
        /// becomes -1.
        /// </summary>
        private static BarcodeKeywordListProperties GetKeywords(Session session, long dtID)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var properties = new BarcodeKeywordListProperties();

            var docType = DocumentType.FromID(session.DataSourceName, dtID);

            if (docType != null)
            {
                properties.DocumentKeywordList = GetDocumentKeywordList(session, docType);

                if (docType.AutofillKeysetID > 0)
                {
                    properties.KeySetID = docType.AutofillKeysetID;
                    var keyset = Keyset.GetKeysets(session.DataSourceName).Find(docType.AutofillKeysetID);
                    properties.KeySetKeyTypeID = keyset?.PrimaryKeywordTypeID ?? -1;
                }
            }

            return properties;
        }

        #endregion

        #region AutoFill Helpers

        /// <summary>
        /// Adds the per-document-type flags to a keyword element. The required-keyword counters
        /// rely on requiredForArchival, which is set here.
        /// </summary>
        private static void addContextInformationToKeywordTypeElement(
            Session session,
            Element targetElement,
            KeywordType kt,
            DocumentType docType)
        {
            targetElement.SetProperty("requiredForRetrieval", kt.RequiredForRetrieval(docType));
            targetElement.SetProperty("requiredForArchival", kt.RequiredForArchival(docType));
            targetElement.SetProperty("Hidden", docType.IsHidden(session, kt));
            targetElement.SetProperty("ReadOnly", docType.IsReadOnly(session, kt));
            targetElement.SetProperty("DefaultValue", kt.DefaultValue(session, docType));
            targetElement.SetProperty("CascadingDataSetID", (docType?.CascadingDataSetInfos?.GetCascadingDataSetID(kt)).GetValueOrDefault());
        }

        /// <summary>
        /// Looks up keyset rows for a primary value. It returns all matches when ExpandAllMatches
        /// is set, otherwise only the last one. Each row becomes a collection of keyword elements
        /// with ID, label, data type, currency format and value. Errors are logged and whatever was
        /// collected is returned.
        /// </summary>
        private static ElementList GetAutoFillInformation(Session session, long keySetID, string primaryValue)
        {
            var keyset = Keyset.GetKeysets(session.DataSourceName).Find(keySetID);
            var returnList = new ElementList("Keysets");
            try
            {
                using (var data = keyset.FindData(session, primaryValue))
                {
                    IEnumerable<KeysetData> items = keyset.ExpandAllMatches ? data : data.LastOrDefault()?.AsEnumerable();

                    if (items == null)
                    {
                        return returnList;
                    }

                    foreach (var row in items)
                    {
                        var keysetData = new Element("KeysetElementCollection");
                        var keywordsElementList = new ElementList("Keywords");

                        foreach (var value in row.KeysetValues)
                        {
                            var kwd = value.CreateKeyword();
                            var kwdElem = new Element("keyword");
                            kwdElem["ID"] = kwd.KeywordType.ID;
                            kwdElem["label"] = kwd.KeywordType.NameLocalized;
                            kwdElem["Type"] = (long)kwd.KeywordType.DataType;

                            // Blank keywords use the localized string; non-blank ones use the raw
                            // value in the invariant culture.
                            var kwrdValue = kwd.GetLocalizedString();
                            if (!kwd.IsBlank)
                            {
                                kwrdValue = MeldanixConvert.ConvertToStringInvariantCulture(kwd.RawValue);
                            }

                            switch (kwd.KeywordType.DataType)
                            {
                                case KeywordDataType.Currency:
                                case KeywordDataType.FloatingPoint:
                                case KeywordDataType.SpecificCurrency:
                                    // Decimal points are swapped for "|" here and swapped back
                                    // below, so "12.50" ends as "12.50". Date values keep only the
                                    // part before the first space.
                                    kwrdValue = System.Text.RegularExpressions.Regex.Replace(kwrdValue, @"\.", "|");
                                    break;

                                case KeywordDataType.Date:
                                    kwrdValue = kwrdValue.Split(' ')[0];
                                    break;
                            }

                            kwdElem["CurrencyFormat"] = kwd.CurrencyFormatID;
                            kwdElem["Value"] = kwrdValue;

                            keywordsElementList.AddFast(kwdElem);
                        }

                        keysetData.Properties.Add("KeywordElementCollection", keywordsElementList);
                        keysetData.Properties.Add("PrimaryKeyTypeID", keyset.PrimaryKeywordTypeID);
                        returnList.AddFast(keysetData);
                    }
                }
            }
            catch (Exception x)
            {
                ErrorViewerWriter.Write(x, null, LogLevel.Error);
            }

            //change all invalid . => |
            foreach (Element outerSet in returnList)
            {
                // Reads the type stored on each keyword element and restores "." in numeric and
                // currency values. Elements whose Type does not parse are left as they are.
                foreach (Element keys in (outerSet["KeywordElementCollection"] as ElementList))
                {
                    var currentKwdType = -1L;

                    if (long.TryParse(keys["Type"] + "", out currentKwdType))
                    {
                        switch ((KeywordDataType)currentKwdType)
                        {
                            case KeywordDataType.Currency:
                            case KeywordDataType.FloatingPoint:
                            case KeywordDataType.SpecificCurrency:
                                keys["Value"] = System.Text.RegularExpressions.Regex.Replace(keys["Value"] + "", @"\|", ".");
                                break;
                        }
                    }
                }
            }

            return returnList;
        }

        #endregion

        #region Document Storage Methods

        /// <summary>
        /// Fresh properties for a new document: image file type, an empty record list, no default
        /// keywords and no keyword-set expansion. Workflow is skipped when the queue does not start
        /// it. Batches are never created, closed, moved on or locked, and the status depends on
        /// full indexing.
        /// </summary>
        private static DocumentStorageProperties BuildDocumentStorageProperties(
            Session session,
            ScanQueue scanQueue,
            bool isFullIndex)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            var properties = new DocumentStorageProperties
            {
                SystemProperties = { FileType = FileType.FromID(session.DataSourceName, Meldanix.FileTypes.Image) },
                KeywordProperties = { KeywordRecords = new KeywordRecordList(), ApplyDefaultKeywords = false }
            };

            properties.StorageOptions = scanQueue.InitiateWorkflow ? StorageOptions.Normal : StorageOptions.SkipWorkflow;
            properties.BatchProperties.ScanQueue = scanQueue;
            properties.BatchProperties.CreateBatch = false;
            properties.BatchProperties.CloseBatch = false;
            properties.BatchProperties.TransitionBatch = false;
            properties.BatchProperties.LockBatch = false;
            properties.DocumentProperties.DocumentStatus = isFullIndex
                ? DocumentStatus.DocumentNeedsScanningOrIndexing
                : DocumentStatus.DocumentNeedsKeywords;
            properties.KeywordProperties.ExpandKeywordSets = false;

            return properties;
        }

        #endregion

        #region Script Support

        /// <summary>
        /// Fills a script descriptor from the barcode and the page state, calls the engine's static
        /// ExecuteScript with the operation ID, and returns the descriptor's Results. Both engine
        /// types are looked up by name in this assembly.
        /// </summary>
        private static BarcodeScriptResults ExecuteBarcodeScript(
            Session session,
            BarcodeScriptProperties scriptProperties)
        {
            // The script engine is loaded by name and driven through dynamic calls, so the engine
            // assembly must be present when a script runs.
            // The engine part is built into this one assembly with every other library part.
            var engineAssembly = typeof(BarcodeProcessor).Assembly;

            // create a dynamic object to avoid compile-time dependency
            dynamic barcodeScriptDescriptor =
                Activator.CreateInstance(
                    engineAssembly.GetType(
                        "Meldanix.Unity.Scripts.Engine.Core.Core.BarcodeProcessingScriptDescriptor"),
                    session);

            barcodeScriptDescriptor.ScanQueueID = scriptProperties.ScanQueueID;
            barcodeScriptDescriptor.BarcodeData = BarCodeToElement(scriptProperties.BarCode);
            barcodeScriptDescriptor.BarcodeCount = scriptProperties.TotalPageBarcodeCount;
            barcodeScriptDescriptor.IsNewPage = scriptProperties.FirstScriptOnPage;
            barcodeScriptDescriptor.DeletePage = scriptProperties.DeletePage;
            barcodeScriptDescriptor.DocumentTypeID = scriptProperties.DocumentTypeID;
            barcodeScriptDescriptor.KeywordRecords = scriptProperties.KeywordSet;
            barcodeScriptDescriptor.UniquenessKeywords = scriptProperties.UniqueKeywordSet;
            barcodeScriptDescriptor.BarcodeFields =
                BarcodeFieldsToElementList(scriptProperties.BarcodeFields);

            var scriptServices = engineAssembly.GetType("Meldanix.Unity.Scripts.Engine.Core.UnityScriptServices");

            scriptServices.GetMethod("ExecuteScript").Invoke(
                null,
                new object[] { session, scriptProperties.OperationID, barcodeScriptDescriptor });
            return barcodeScriptDescriptor.Results;
        }

        /// <summary>
        /// Exposes the barcode's value, position, size and type name to scripts as one Element.
        /// </summary>
        private static Element BarCodeToElement(BarCode barCode)
        {
            var barcodeElement = new Element("Barcode");
            barcodeElement.Properties.Add("Value", barCode.Value);
            barcodeElement.Properties.Add("PositionX", barCode.Location.X);
            barcodeElement.Properties.Add("PositionY", barCode.Location.Y);
            barcodeElement.Properties.Add("Width", barCode.Location.Width);
            barcodeElement.Properties.Add("Height", barCode.Location.Height);
            barcodeElement.Properties.Add(
                "BarcodeTypeName",
                barCode.Type.Name);
            return barcodeElement;
        }

        /// <summary>
        /// Passes only each field's DataMatch, as IDString, and its document type ID to scripts.
        /// </summary>
        private static ElementList BarcodeFieldsToElementList(IEnumerable<IBarCodeField> barcodeFields)
        {
            var elementList = new ElementList();
            foreach (var barcodeField in barcodeFields)
            {
                var barcodeFieldElement =
                    new Element("BarcodeField");
                barcodeFieldElement["IDString"] =
                    barcodeField.DataMatch;
                barcodeFieldElement["DocumentType"] =
                    barcodeField.DocumentTypeID;

                elementList.AddFast(barcodeFieldElement);
            }

            return elementList;
        }

        #endregion

        #endregion
    }
}
