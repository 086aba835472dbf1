/*
 * Runs a server-side page scanning pipeline for a session and serves batch document listings for
 * review. StartNew builds a filter pipeline and storage, registers it under a random ID in a
 * static dictionary, and reserves the first upload slot. The client streams each page into a
 * reserved temp file, then calls AddPage, which posts the page and returns the next slot plus
 * user-visible progress messages. TryComplete is polled until the pipeline drains, then notifies
 * batch processing and returns a ScanCompletedMessage. Cancel, DisposePipeline and a
 * session-disconnect handler remove the pipeline and release its outstanding upload slots.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Meldanix.BarCodes.Detection;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using static Meldanix.Common.TempFileStorage;
using Meldanix.Core;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.License;
using Meldanix.Core.Scanning;
using Meldanix.Core.Security;
using Meldanix.Data.Legacy;
using Meldanix.Impersonation;
using Meldanix.Scanning;
using Meldanix.Scanning.Messages;
using Meldanix.Scanning.OnBase;
using Meldanix.Scanning.Pipeline;
using Meldanix.ServiceModel;
using Meldanix.ServiceModel.Messages;
using Meldanix.Services;
using Meldanix.Types;
using Document = Meldanix.Core.Document;
using DocumentInfo = Meldanix.Scanning.OnBase.DocumentInfo;
using Guard = Meldanix.Common.Guard;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(CanvasProvider), @"Core\ScanningPipeline")]
    internal class ScanningPipelineService : ServiceClassBase
    {
        /// <summary>
        /// Window size used by GetDocumentsByBatch when the client passes a positive docsReceived
        /// offset; for example, docsReceived 500 returns the documents at positions 501 to 750.
        /// </summary>
        private const Int32 DOCUMENTRESPONSELIMIT = 250;
        
        [ServiceMethod(@"StartNew")]
        [ServiceParameter("scanStart", true, ServiceParameterDirection.Input)]
        [ServiceParameter("pipelineID", true, ServiceParameterDirection.Output)]
        [ServiceParameter("pageHandle", true, ServiceParameterDirection.Output)]
        private void StartNew()
        {
            // The base64 payload must decode to exactly one ScanStart, because Single throws on
            // zero or several items.
            ScanStart scanStart = new DataContractCodec<ScanStart>().FromBase64(GetRequestProperty("scanStart", String.Empty)).Single();
            // This ID is the only key clients have to the pipeline; every later call passes it
            // back.
            Guid pipelineID = SecureGuid.NewGuid();
            
            // BuildPipeline throws on a null session or scanStart, so nothing is registered when
            // validation fails.
            var context = BuildPipeline(this.Session, scanStart);
            
            // The dictionary is static, so later requests can find the context by ID whichever
            // service instance handles them.
            _pipelines.AddOrThrow(pipelineID, context);

            // Each pipeline adds its own handler. On disconnect it completes the pipeline so no
            // more pages are accepted, then disposes it once queued pages finish. If the pipeline
            // was already disposed, TryGetValue fails and the handler does nothing.
            this.Session.SessionDisconnected += (sender, e) =>
            {
                if (_pipelines.TryGetValue(pipelineID, out var existingContext))
                {
                    existingContext.Pipeline.Complete();
                    // ContinueWith runs whether the completion task succeeded or faulted, so the
                    // pipeline is removed either way.
                    existingContext.Pipeline.Completion.ContinueWith(t =>
                    {
                        DisposePipeline(pipelineID);
                    });
                }
            };

            SoaResponse.AddParameter("pipelineID", pipelineID.ToString());

            // The first upload slot is reserved up front so the client can stream page one before
            // its first AddPage call.
            UploadTempFileHandle tempFile = UploadTempFileHandle.Reserve(context.TempFileStorage);
            SoaResponse.AddParameter("pageHandle", tempFile.ID.ToString());
        }

        /// <summary>
        /// Maps pipelineID to its context. Entries are removed only by DisposePipeline, which is
        /// reached through the service method, Cancel or session disconnect.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, ScanningPipelineContext> _pipelines = new ConcurrentDictionary<Guid, ScanningPipelineContext>();

        /// <summary>
        /// Holds every reserved upload slot, keyed by the ID returned to clients as pageHandle or
        /// sfID. AddPage removes the slot it consumes, and DisposePipeline removes all slots tied
        /// to the pipeline's TempFileStorage.
        /// </summary>
        private static readonly ConcurrentDictionary<Guid, UploadTempFileHandle> _uploadHandles = new ConcurrentDictionary<Guid, UploadTempFileHandle>();

        /// <summary>
        /// A single detector instance is shared by the barcode and patch code filters of every
        /// pipeline built here.
        /// </summary>
        private static readonly IBarCodeDetector _sharedBarCodeDetector = new AccusoftBarCodeDetector();

        /// <summary>
        /// Binds a temp file to a streaming-pool entry under one ID, so the client writes the
        /// upload through the stream service and the server later takes the file back with
        /// CompleteUpload.
        /// </summary>
        private sealed class UploadTempFileHandle
        {
            public Guid ID { get; } = SecureGuid.NewGuid();

            /// <summary>
            /// DisposePipeline uses reference equality on this storage to find the slots that
            /// belong to a pipeline.
            /// </summary>
            public TempFileStorage Storage { get; private set; }

            private TempFile TemporaryFile { get; set; }

            /// <summary>
            /// The handle is registered in _uploadHandles before its temp file is created and
            /// pooled.
            /// </summary>
            public static UploadTempFileHandle Reserve(TempFileStorage storage)
            {
                var tempFile = new UploadTempFileHandle { Storage = storage };
                _uploadHandles.AddOrThrow(tempFile.ID, tempFile);
                
                tempFile.TemporaryFile = storage.CreateNewTempFile("tmp", true);
                
                // The pool entry's Id is the same as the handle ID given to the client, so an
                // upload addressed to that ID writes into this temp file's stream.
                StreamService.AddStreamedFileToPool(new Types.StreamedFile(StreamingType.Upload)
                {
                    Id = tempFile.ID,
                    Stream = tempFile.TemporaryFile.GetStream(false),
                });

                return tempFile;
            }

            /// <summary>
            /// The private constructor forces creation through Reserve, which registers and pools
            /// every handle.
            /// </summary>
            private UploadTempFileHandle()
            {
            }

            /// <summary>
            /// Removing the pool entry stops further writes to the stream. AddPage uses the
            /// returned file, while DisposePipeline calls this only to release the pool entry.
            /// </summary>
            public TempFile CompleteUpload()
            {
                StreamService.RemoveStreamedFileFromPool(this.ID.ToString());
                return this.TemporaryFile;
            }
        }

        [ServiceMethod(@"AddPage")]
        [ServiceParameter("pipelineID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("uploadID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("fileDetails", true, ServiceParameterDirection.Input)]
        [ServiceParameter("pageNumber", true, ServiceParameterDirection.Input)]
        [ServiceParameter("scanState", false, ServiceParameterDirection.Input)]
        [ServiceParameter("pageHandle", true, ServiceParameterDirection.Output)]
        [ServiceParameter("progressMessages", true, ServiceParameterDirection.Output)]
        private void AddPage()
        {
            if (!HasSession)
            {
                throw new SessionNotFoundException("No session found.");
            }

            // Guid.Parse throws FormatException when the parameter is absent, because the default
            // empty string is not a valid GUID.
            Guid pipelineID = Guid.Parse(this.GetRequestProperty("pipelineID", String.Empty));
            Guid uploadID = Guid.Parse(this.GetRequestProperty("uploadID", String.Empty));
            FileDetails fileDetails = new DataContractCodec<FileDetails>().FromBase64(this.GetRequestProperty("fileDetails", String.Empty)).Single();
            Int64 pageNumber = this.GetRequestProperty("pageNumber", 0L);
            String scanStateString = this.GetRequestProperty("scanState", String.Empty);

            // Unlike the other methods, an unknown pipeline is reported through SoaResponse.Error
            // with empty outputs rather than thrown.
            if (!_pipelines.TryGetValue(pipelineID, out ScanningPipelineContext context))
            {
                SoaResponse.Error = new Meldanix.Types.ServiceError(new Exception("Invalid ScanPipelineID."));
                SoaResponse.AddParameter("pageHandle", String.Empty);
                SoaResponse.AddParameter("progressMessages", String.Empty);
                return;
            }

            // If the pipeline has already finished, any fault is rethrown here, so the client sees
            // the failure instead of posting into a dead pipeline. A successful completion falls
            // through.
            if (context.Pipeline.Completion.IsCompleted)
            {
                try
                {
                    context.Pipeline.Completion.GetAwaiter().GetResult();
                }
                catch (AggregateException e) when (e.InnerExceptions.Count == 1)
                {
                    // An AggregateException with exactly one inner exception is unwrapped and
                    // rethrown with that exception's original stack trace.
                    ExceptionDispatchInfo.Capture(e.InnerExceptions.Single()).Throw();
                }
            }
            
            // A non-blank scanState replaces the context's stored state. Without one, any stored
            // state is reset with ResetOptionsForScanComplete.
            if (!String.IsNullOrWhiteSpace(scanStateString))
            {
                context.ScanState = new DataContractCodec<ScanState>().FromBase64(scanStateString).Single();
            }
            else
            {
                context.ScanState?.ResetOptionsForScanComplete();
            }

            // RemoveOrThrow takes the slot out of the dictionary, so each upload ID can be turned
            // into a page only once.
            TempFile tempFile = _uploadHandles.RemoveOrThrow(uploadID).CompleteUpload();

            // The page carries the context's current ScanState and the identity captured when the
            // pipeline was built.
            var page = new ScanningServicePage(fileDetails, pageNumber, context.ScanState, tempFile, context.Identity);
            
            // Post only queues the page. Results from processing appear later as pending output on
            // this or a later call.
            context.Pipeline.Post(page);

            // Each AddPage response carries the slot for the next page, so the client always has
            // one reserved upload ahead.
            UploadTempFileHandle newPage = UploadTempFileHandle.Reserve(context.TempFileStorage);
            SoaResponse.AddParameter("pageHandle", newPage.ID.ToString());

            // ConsumePendingOutput drains the messages produced so far. Only IUserVisibleMessage
            // instances are encoded into the response; the rest are dropped.
            IList<Message> messages = context.Pipeline.ConsumePendingOutput();
            SoaResponse.AddParameter("progressMessages", new MessageCodec().ToBase64(messages.Where(msg => msg is IUserVisibleMessage)));
        }

        [ServiceMethod(@"UploadFileData")]
        [ServiceParameter("pipelineID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("sfID", true, ServiceParameterDirection.Output)]
        private void UploadFileData()
        {
            if (!HasSession)
            {
                throw new SessionNotFoundException("No session found.");
            }
            
            Guid pipelineID = Guid.Parse(this.GetRequestProperty("pipelineID", String.Empty));
            
            // Reserves an extra upload slot on the pipeline's temp storage without posting a page.
            // The indexer throws KeyNotFoundException for an unknown pipeline ID.
            UploadTempFileHandle tempFile = UploadTempFileHandle.Reserve(_pipelines[pipelineID].TempFileStorage);
            SoaResponse.AddParameter("sfID", tempFile.ID.ToString());
        }

        [ServiceMethod(@"GetDocumentsByBatch")]
        [ServiceParameter("batchnum", true, ServiceParameterDirection.Input)]
        [ServiceParameter("docsReceived", false, ServiceParameterDirection.Input)]
        [ServiceParameter("stepID", false, ServiceParameterDirection.Input)]
        [ServiceParameter("getMatches", false, ServiceParameterDirection.Input)]
        [ServiceParameter("documents", false, ServiceParameterDirection.Output)]
        [ServiceParameter("doccount", false, ServiceParameterDirection.Output)]
        private void GetDocumentsByBatch()
        {
            ScanQueueList scanQueues = ScanQueue.GetScanQueues(this.Session);
            // docsReceived selects the window: -1 means all documents, a positive value skips that
            // many and takes up to 250, and 0 reads the next 50. Values below -1 skip the whole
            // block below.
            Int64 docsReceived = this.GetRequestProperty("docsReceived", -1L);
            if (scanQueues.Count > 0 && docsReceived >= -1)
            {
                BatchScan batchScan = null;
                Boolean getMatches = this.GetRequestProperty("getMatches", false);
                Int64 statusStepID = Convert.ToInt64(this.GetRequestProperty("stepID", 0L));
                // Batch query security is overridden only while the batch loads. Access is then
                // limited by requiring the batch's queue to be one of the user's scan queues.
                using (this.Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    batchScan = BatchScan.FromID(this.Session, this.GetRequestProperty("batchnum", 0L));
                }
                if (batchScan != null && scanQueues.ContainsID(batchScan.ScanQueue.ID))
                {
                    var processServiceHelper = new BatchScanningIndexing.ProcessServiceHelper(this.Session, false);
                    // A document review process is started for the batch only when the helper
                    // reports none is current.
                    if (processServiceHelper.CurrentDocumentReviewProcess == null)
                    {
                        processServiceHelper.StartProcess(ManualProcess.DocumentReview, batchScan.ID, 0L);
                    }
                    List<DocumentInfo> documentsByBatch = GetDocumentsByBatch(batchScan, statusStepID, docsReceived, getMatches);
                    SoaResponse.AddParameter("documents", documentsByBatch.Serialize());
                    // doccount is the batch's total document count, not the number returned, so
                    // the client can request the next window by passing how many it has received.
                    SoaResponse.AddParameter("doccount", (Int64)batchScan.Documents.Count<Document>());
                }
            }
        }

        /// <summary>
        /// Builds a DocumentInfo for each non-deleted document in the requested window. When
        /// getMatchingDocuments is set, it also adds keyword-matched existing documents and
        /// revision options.
        /// </summary>
        private List<DocumentInfo> GetDocumentsByBatch(BatchScan batch, Int64 statusStepID, Int64 docCount, Boolean getMatchingDocuments)
        {
            List<DocumentInfo> list = new List<DocumentInfo>();
            // Default settings are used when matches are not requested.
            AppendAndRevisionSettings appendAndRevisionSettings = new AppendAndRevisionSettings();
            if (getMatchingDocuments)
            {
                // A process step is looked up by statusStepID only for queues with a custom scan
                // process; otherwise the step is null.
                var scanProcessStep = batch.ScanQueue.CustomScanProcess ? BatchDocumentStep.FromID(this.Session, statusStepID, false) : null;
                appendAndRevisionSettings = BatchScan.GetAppendAndRevisionSettings(batch.ScanQueue, scanProcessStep);
            }
            using (DocumentResults batchDocuments = batch.Documents)
            {
                DocumentList documentList = new DocumentList();
                if (docCount == -1L)
                {
                    documentList.AddRange(batchDocuments);
                }
                else if (docCount > 0)
                {
                    // For example, docCount 250 skips 250 documents and takes the next 250 at
                    // most.
                    documentList.AddRange(batchDocuments.Skip<Document>(docCount.ConvertToInt32()).Take(DOCUMENTRESPONSELIMIT).ToList());
                } 
                else 
                {
                    // Reached only for docCount 0, given the caller's filter. It takes the next 50
                    // documents from the result set.
                    documentList = batchDocuments.MoveNext(50L);
                }
                // Cache keyed by document type plus keyword records, so documents that share both
                // need only one matching lookup.
                var docTypeToKeywordRecordListToMatchingDocuments = new Dictionary<DocTypeKeywordRecordListPair, List<MatchingDocumentInfo>>();
                foreach (Document document in documentList)
                {
                    if (document.Status != DocumentStatus.Deleted)
                    {
                        var documentInfo = new DocumentInfo
                        {
                            ID = document.ID
                        };
                        // The page count is read with the AddRelationships and UpdateIndexes
                        // privilege checks overridden for the duration of the using block.
                        using (document.Session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege>
                        {
                            ClientPrivilege.AddRelationships,
                            ClientPrivilege.UpdateIndexes
                        }))
                        {
                            documentInfo.PageCount = document.DefaultRenditionOfLatestRevision.Pages.Count;
                        }
                        // The name is prefixed with the next revision number; for example,
                        // MaximumRevisionID 2 gives "[3] name".
                        String text = String.Format("[{0}] {1}", (document.MaximumRevisionID + 1L).ToString(), document.NameLocalized);
                        documentInfo.Name = text;
                        documentInfo.Status = (Int64)document.Status;
                        if (document.Status == DocumentStatus.CheckedIn && getMatchingDocuments)
                        {
                            // A matching lookup runs only when at least one keyword has a
                            // non-empty localized string.
                            if (document.KeywordRecords.Keywords.Any((Keyword keyword) => StringUtils.IsNotNullOrEmpty(keyword.LocalizedString)))
                            {
                                var docTypeAndKeywordRecords = new DocTypeKeywordRecordListPair(document.DocumentType, document.KeywordRecords);
                                List<MatchingDocumentInfo> existingDocumentsMatchedOnKeywords;
                                if (!docTypeToKeywordRecordListToMatchingDocuments.TryGetValue(docTypeAndKeywordRecords, out existingDocumentsMatchedOnKeywords))
                                {
                                    existingDocumentsMatchedOnKeywords = BatchScan.GetExistingDocumentsMatchedOnKeywords(this.Session, document, document.DocumentType, document.KeywordRecords, appendAndRevisionSettings, true);
                                    docTypeToKeywordRecordListToMatchingDocuments.Add(docTypeAndKeywordRecords, existingDocumentsMatchedOnKeywords);
                                }
                                // A null or empty lookup result leaves MatchingDocuments and
                                // RevisionInfo unset. Otherwise RevisionInfo is set even if the
                                // only match is the document itself, which is excluded from its
                                // own list.
                                if(existingDocumentsMatchedOnKeywords?.Count > 0)
                                {
                                    foreach (MatchingDocumentInfo matchingDocumentInfo in existingDocumentsMatchedOnKeywords)
                                    {
                                        if (matchingDocumentInfo.ID != documentInfo.ID)
                                        {
                                            documentInfo.MatchingDocuments.Add(matchingDocumentInfo);
                                        }
                                    }
                                    // Comments are allowed only for revisable types that do not
                                    // disable comments. Requiring comments and skipping them on
                                    // the first revision both depend on that.
                                    Boolean flag = document.DocumentType.Options.Revisable && !document.DocumentType.Options.DisableComments;
                                    documentInfo.RevisionInfo = new RevisionInfo
                                    {
                                        AllowComments = flag,
                                        RequireComments = (flag && document.DocumentType.Options.ForceComment),
                                        NoCommentsOnFirstRevision = (flag && document.DocumentType.Options.SaveFirstRevisionNoComment),
                                        PromptForRevision = (document.DocumentType.Options.Revisable && !document.DocumentType.Options.AssumeNewRevision)
                                    };
                                }
                            }
                        }
                        // For the listed statuses, or when the type exists and the retrieval
                        // security keyword check returns false, a Retrieve override is created. It
                        // is stored in the session's security map list instead of being disposed,
                        // so it lasts beyond this request.
                        if (document.Status == DocumentStatus.Barcoded || document.Status == DocumentStatus.Permanent || document.Status == DocumentStatus.Retained || document.Status == DocumentStatus.Stored || (DocumentType.GetDocumentTypes(this.Session).Find(document.DocumentTypeID) != null && !SecurityManager.GetSecurityManager(this.Session).CheckRetrievalSecurityKeywordsOnDocument(document, true)))
                        {
                            IDisposable overrideToken = this.Session.Security.OverrideDocumentPrivilegeChecks(document.ID, DocumentPrivilege.Retrieve);
                            this.Session.Security.AddKeyToSecurityMapList(overrideToken);
                        }
                        list.Add(documentInfo);
                    }
                }
                // PurgeIfEmpty(false) runs after the listing, inside the using block that owns the
                // result set.
                batch.PurgeIfEmpty(false);
            }
            return list;
        }

        [ServiceMethod(@"TryComplete")]
        [ServiceParameter("pipelineID", true, ServiceParameterDirection.Input)]
        [ServiceParameter("completed", true, ServiceParameterDirection.Output)]
        [ServiceParameter("progressMessages", true, ServiceParameterDirection.Output)]
        [ServiceParameter("scanCompletedMessage", false, ServiceParameterDirection.Output)]
        private void TryComplete()
        {
            // The client polls this method until completed is true.
            if (!HasSession)
            {
                throw new SessionNotFoundException("No session found.");
            }
            Guid pipelineID = Guid.Parse(this.SoaRequest["pipelineID"].ToString());
            Boolean completed = true;
            ScanningPipelineContext context = null;
            try
            {
                if (!_pipelines.TryGetValue(pipelineID, out context))
                {
                    throw new InvalidOperationException("Unknown pipelineID");
                }
                // Complete is called on every poll, so the pipeline takes no new pages after the
                // first TryComplete.
                context.Pipeline.Complete();
                if (!context.Pipeline.Completion.IsCompleted)
                {
                    // While queued pages are still processing, completed is false and the finally
                    // block still returns the progress messages gathered so far.
                    completed = false;
                    return;
                }
                // A faulted pipeline throws here. A single-inner AggregateException is unwrapped
                // by the catch below.
                context.Pipeline.Completion.GetAwaiter().GetResult();
                BatchScan batch = BatchScan.FromID(this.Session, context.Storage.BatchIDToBeDisplayedInDocReview);
                IEnumerable<Int64> docIDs = context.Storage.StoredDocIDsWithBatchIDs.Keys;
                // A positive ScanStart BatchID marks a scan that adds to an existing batch.
                Boolean addsToExistingBatch = context.Storage.ScanStart.BatchID > 0L;
                Boolean isIndexOperation = context.Storage.ScanStart.ScanOperation == ScanOperation.Index;
                BatchProcessService.NotifyAcquisitionComplete(this.Session, batch, docIDs, addsToExistingBatch, isIndexOperation);
                var scanCompletedMessage = new ScanCompletedMessage
                {
                    ScanWasSuccessful = true,
                    PipelineID = pipelineID,
                    BatchID = batch?.ID ?? 0L,
                    BatchName = (batch?.Name ?? String.Empty),
                    StatusStepID = context.Storage.ScanStart.StepID,
                    AcquisitionMode = context.Storage.ScanStart.AcquisitionMode,
                    ScanOperation = context.Storage.ScanStart.ScanOperation,
                    FindMatchingDocuments = context.Storage.FindMatchingDocumentsOnCompletion
                };
                scanCompletedMessage.StoredBatchIDsByDocID.AddRange(context.Storage.StoredDocIDsWithBatchIDs);
                scanCompletedMessage.StoredFilePathsByDocID.AddRange(context.Storage.StoredDocIDsWithFilePaths);
                SoaResponse.AddParameter("scanCompletedMessage", new DataContractCodec<ScanCompletedMessage>().ToBase64(scanCompletedMessage.AsEnumerable()));
                // A Retrieve override is registered for every stored document, so the session can
                // open the new documents afterward.
                foreach (Int64 num in context.Storage.StoredDocIDsWithBatchIDs.Keys)
                {
                    this.Session.Security.AddKeyToSecurityMapList(this.Session.Security.OverrideDocumentPrivilegeChecks(num, DocumentPrivilege.Retrieve));
                }
                foreach (Rendition rendition in context.Storage.StoredRenditions)
                {
                    // Key format is DocumentID|RevisionID|ID; for example, document 10, revision
                    // 1, rendition 3 gives "10|1|3", and that cache entry is removed.
                    String key = String.Format("{0}|{1}|{2}", rendition.DocumentID, rendition.RevisionID, rendition.ID);
                    ItemCacher.RemoveItem(this.Session, key);
                }
            }
            catch (AggregateException e) when (e.InnerExceptions.Count == 1)
            {
                ExceptionDispatchInfo.Capture(e.InnerExceptions.Single()).Throw();
            }
            finally
            {
                SoaResponse.AddParameter("completed", completed);
                IEnumerable<Message> remainingMessages = context?.Pipeline?.ConsumePendingOutput() ?? Enumerable.Empty<Message>();
                SoaResponse.AddParameter("progressMessages", new MessageCodec().ToBase64(remainingMessages.Where(msg => msg is IUserVisibleMessage)));
            }
        }

        [ServiceMethod(@"DisposePipeline")]
        [ServiceParameter("pipelineID", true, ServiceParameterDirection.Input)]
        private void DisposePipeline()
        {
            if (!HasSession)
            {
                throw new SessionNotFoundException("No session found.");
            }
            Guid pipelineID = Guid.Parse(this.SoaRequest["pipelineID"].ToString());
            
            DisposePipeline(pipelineID);
        }

        [ServiceMethod(@"Cancel")]
        [ServiceParameter("pipelineID", true, ServiceParameterDirection.Input)]
        private void Cancel()
        {
            if (!HasSession)
            {
                throw new SessionNotFoundException("No session found.");
            }

            Guid pipelineID = Guid.Parse(this.SoaRequest["pipelineID"].ToString());

            // Pages are discarded before disposal because DiscardAllScannedPages finds the context
            // in _pipelines, which DisposePipeline empties.
            DiscardAllScannedPages(pipelineID);
            DisposePipeline(pipelineID);
        }
        
        [ServiceMethod("StoreDocumentAsRevisionOrRendition")]
        [ServiceParameter("doc", true, ServiceParameterDirection.Input)]
        [ServiceParameter("revResp", false, ServiceParameterDirection.Output)]
        private void StoreDocumentAsRevisionOrRendition()
        {
            RevisionResponseModel revisionResponseModel = ScanAndSweepStorage.StoreDocumentAsRevisionOrRendition(this.Session, new DocRevisionOrRenditionModel(this.GetRequestElement("doc")));
            // revResp is added only when storage returns a model.
            if(revisionResponseModel != null)
            {
                SoaResponse.AddParameter("revResp", revisionResponseModel.BackingElement);
            }
        }

        private void DiscardAllScannedPages(Guid pipelineID)
        {
            // An unknown ID or a null Storage makes this a no-op.
            _pipelines.TryGetValue(pipelineID, out var context);
            context?.Storage?.DiscardAllScannedPages(Session);
        }

        /// <summary>
        /// Removes the pipeline, completes each upload slot whose Storage is the same instance as
        /// the context's TempFileStorage, then disposes the context. A second call finds nothing
        /// and does nothing.
        /// </summary>
        private static void DisposePipeline(Guid pipelineID)
        {
            _pipelines.TryRemove(pipelineID, out var context);
            if (context != null)
            {
                // ToList takes a snapshot before removal. TryRemove skips any slot that AddPage
                // consumed in the meantime.
                foreach (var entry in _uploadHandles.Where(h => ReferenceEquals(h.Value.Storage, context.TempFileStorage)).ToList())
                {
                    if (_uploadHandles.TryRemove(entry.Key, out var handle))
                    {
                        handle.CompleteUpload();
                    }
                }
            }
            context?.Dispose();
        }

        /// <summary>
        /// Filters are appended in this order: DeleteLastPageFilter for native acquisition,
        /// PagesPerDocumentFilter for scan operations, then barcode detection, patch code detection
        /// and barcode processing. When no barcode processing filter was added, a blank-page
        /// separation filter may be inserted at the front.
        /// </summary>
        private static ScanningPipelineContext BuildPipeline(Session session, ScanStart scanStart)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(scanStart, nameof(scanStart));
            var queue = ScanQueue.FromID(session.DataSourceName, scanStart.QueueID);
            var identity = WindowsIdentityImpersonationHelper.Create();

            var pipelineFilters = new List<IFilter<IPageInfo>>();

            if (scanStart.AcquisitionMode == AcquisitionMode.Native)
            {
                pipelineFilters.Add(new DeleteLastPageFilter());
            }

            if (scanStart.ScanOperation == ScanOperation.Scan)
            {
                pipelineFilters.Add(new PagesPerDocumentFilter());
                if (scanStart.AcquisitionMode.IsScan())
                {
                    // With no scan-time barcode properties, no barcode, patch code or blank-page
                    // filter is added.
                    IBarcodeProperties props = BarCodeProcessingFilter.GetScanTimeBarCodeProperties(session, queue, scanStart);
                    if (props is not null)
                    {
                        // Licensing gates only the barcode and patch code filters. Blank-page
                        // handling below is still considered when unlicensed.
                        if (IsScanTimeBarCodeProcessingLicensed(session))
                        {
                            bool doesQueueBarcodeProcessing = props.BarcodeProcess != null // This queue / step uses barcode separation AND...
                                && scanStart.ScanMode != ScanMode.OCR; // The scanning session is not in OCR Only mode.

                            if (doesQueueBarcodeProcessing)
                            {
                                BarCodeDetectorSettings barCodeDetectorSettings = props.BarcodeProcess.ToBarCodeDetectorSettings();
                                // Any positive RawVerifyCheckSum turns on checksum calculation.
                                Boolean calculateChecksum = props.BarcodeProcess.RawVerifyCheckSum > 0;

                                pipelineFilters.Add(new BarCodeDetectionFilter(_sharedBarCodeDetector, barCodeDetectorSettings, calculateChecksum));
                            }

                            bool shouldDetectPatchCodes = props.Settings.ArePatchCodesEnabled();
                            if (shouldDetectPatchCodes)
                            {
                                pipelineFilters.Add(new PatchCodeDetectionFilter(_sharedBarCodeDetector, (Int64)props.Settings.PatchExclude));
                            }

                            // The processing filter is added whenever either detection filter was
                            // added.
                            if (doesQueueBarcodeProcessing || shouldDetectPatchCodes)
                            {
                                pipelineFilters.Add(new BarCodeProcessingFilter(session, identity, queue, scanStart));
                            }
                        }

                        // doc holds the barcode processing filter, if any. Blank-page separation
                        // is configured only when none was added.
                        var doc = pipelineFilters.OfType<BarCodeProcessingFilter>().FirstOrDefault();
                        if(doc == null)
                        {
                            if (props.Settings.DiscardBlankPage || props.Settings.SeparateOnBlankPage)
                            {
                                BlankPageSeparationFilter.BlankPageSeparationSettings settings = new BlankPageSeparationFilter.BlankPageSeparationSettings()
                                {
                                    DiscardBlankPages = props.Settings.DiscardBlankPage,
                                    MaintainBlankPages = props.Settings.MaintainBlankPages,
                                    SeparateOnBlankPages = props.Settings.SeparateOnBlankPage,
                                    SizeThreshold = props.Settings.Threshold
                                };

                                // Inserted at index 0, ahead of DeleteLastPageFilter and
                                // PagesPerDocumentFilter in the filter list.
                                pipelineFilters.Insert(0, new BlankPageSeparationFilter(settings));
                            }
                        }
                    }
                }
            }          

            // Storage is passed to the pipeline and also kept in the context, where TryComplete
            // reads the stored document IDs, renditions and ScanStart.
            var storage = new ScanAndSweepStorage(session, identity, queue, scanStart);          

            // The cancellation source is handed to the context along with its token, which the
            // pipeline receives.
            var pipelineCancellationSource = new CancellationTokenSource();

            return new ScanningPipelineContext(new Pipeline<IPageInfo, Message>(pipelineFilters, storage, pipelineCancellationSource.Token), 
                storage, pipelineFilters, identity, pipelineCancellationSource);
        }

        /// <summary>
        /// The user's license flag is checked first. Failing that, a registered workstation product
        /// of one of the four listed types or the enterprise product license also qualifies.
        /// </summary>
        private static Boolean IsScanTimeBarCodeProcessingLicensed(Session session)
        {
            Boolean isLicensed = session.User.LicenseOptions.NamedProductionDocumentImagingTwainUser;

            if (!isLicensed)
            {
                bool doesWorkstationLookLikeOBDirect = session.Workstation.RegisteredProducts.Find(p => p.ProductType is ProductType.ProductionDocumentImagingTwainWorkstationClient or ProductType.NamedUser or ProductType.PDIImage or ProductType.ProductionImaging) != null;
                isLicensed = doesWorkstationLookLikeOBDirect || IsLicensedForEnterprisePDI(session);
            }

            return isLicensed;
        }

        private static Boolean IsLicensedForEnterprisePDI(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.Scan0MaticIo);
        }
    }
}
