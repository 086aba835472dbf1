/*
 * Runs a manual indexing session over one scan batch and keeps an undo history of what was done to
 * its documents. The constructor grants process-wide privilege overrides, logs the start and,
 * unless the scan queue is a custom scan process, loads the batch's documents into the working
 * list. Callers then move a cursor over that list with the first, next, previous and last methods,
 * which pass over documents in Active status, and act on the current document: index it, append
 * its pages to the last indexed document, split it, delete it or its pages, or mark it for rescan.
 * Most of these actions push an IndexingProgressItem onto a progress stack so Undo can reverse
 * them. StopIndex or CommitChangesMadeInCurrentIndexProcess commits the stack, and StopIndex
 * totals the items into a completion audit entry; the static overloads do the storage work without
 * needing a running process.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning;
using Meldanix.Core.CoreServices;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Batch, CoreDocuments, _session and the granted clearance lists are inherited from
    /// ManualProcessBase, since the class is not partial; this class adds the cursor, the last
    /// indexed document, the process state and the undo stack.
    /// </summary>
    public class IndexProcess : ManualProcessBase, ICoreSessionState
    {
        /// <summary>
        /// startIndex moves the process from Idle to Indexing and StopIndex moves it back;
        /// StopIndex and startIndex each throw when the state is not the one they expect.
        /// </summary>
        public enum ProcessState : long
        {
            Idle = 0,
            Indexing = 1
        }

        /// <summary>
        /// Plain snapshot filled by the State getter; changing its properties has no effect on the
        /// running process.
        /// </summary>
        public class IndexProcessProperties
        {
            private long _batchID;
            private Meldanix.Common.Core.BatchStatus _batchStatus = BatchStatus.None;
            private bool _canAppendPages;
            private bool _canUndo;

            private long _currentDocumentID;
            private ProcessState _indexProcessState;
            private bool _nextDoc;


            private bool _prevDoc;

            private bool _skipDoc;
            private long _totalDocuments;
            private long _unindexedDocuments;

            public long BatchID { get => _batchID; set => _batchID = value; }
            public Meldanix.Common.Core.BatchStatus BatchStatus { get => _batchStatus; set => _batchStatus = value; }
            public long CurrentDocumentID { get => _currentDocumentID; set => _currentDocumentID = value; }
            public ProcessState ProcessState { get => _indexProcessState; set => _indexProcessState = value; }
            public long TotalDocuments { get => _totalDocuments; set => _totalDocuments = value; }
            public long UnindexedDocuments { get => _unindexedDocuments; set => _unindexedDocuments = value; }
            public bool CanAppendPages { get => _canAppendPages; set => _canAppendPages = value; }
            public bool CanUndo { get => _canUndo; set => _canUndo = value; }
            /// <summary>
            /// PreviousDocument and NextDocument are true only when the State getter found a
            /// non-Active document in that direction from the cursor.
            /// </summary>
            public bool PreviousDocument { get => _prevDoc; set => _prevDoc = value; }
            public bool NextDocument { get => _nextDoc; set => _nextDoc = value; }
            /// <summary>
            /// Set by the State getter only when more than one document remains unindexed and the
            /// batch is not in a secondary index status.
            /// </summary>
            public bool SkipDocument { get => _skipDoc; set => _skipDoc = value; }
        }

        /// <summary>
        /// Zero-based position in CoreDocuments; -1 means no position, and CurrentDocument returns
        /// null while it holds -1. StopIndex resets it to -1.
        /// </summary>
        private long _currentIndex = -1;

        /// <summary>
        /// Target that AppendPages adds pages to; set by IndexDocument, the IndexDocumentAs*
        /// instance methods and SetAppendTargetDoc, and cleared by StopIndex and
        /// ReloadDocumentsInCurrentIndexProcess.
        /// </summary>
        private Document _lastIndexedDocument;

        private ProcessState _processState = ProcessState.Idle;

        /// <summary>
        /// Holds one IndexingProgressItem per undoable action; Undo pops from it and CommitChanges
        /// fixes the pushed items in place.
        /// </summary>
        private ProgressStack<IndexingProgressItem> _progressStack;

        /// <summary>
        /// Collects stack items across every commit, so LogStopIndex can count actions committed
        /// earlier and not only those still on the stack.
        /// </summary>
        private List<IndexingProgressItem> _progressStackLogList = new List<IndexingProgressItem>();

        /// <summary>
        /// Set when indexing starts; StopIndex refuses to run when it is null.
        /// </summary>
        private BatchScan _lockedBatch = null;

        /// <summary>
        /// Both arguments are also passed to the base constructor before the guards here run.
        /// </summary>
        public IndexProcess(Session session, BatchScan batch, long statusStepID)
            : base(session, batch, statusStepID)
        {
            Guard.VerifyArgumentNotNull(batch, "batch");
            Guard.VerifyArgumentNotNull(session, "session");

            // The field starts as Idle, so this check only matters if the initializer changes.
            if (_processState != ProcessState.Idle)
            {
                throw new InvalidOperationException("Invalid process state. Index process is not active.");
            }

            // The override is kept in GrantedProcessLevelClearanceList instead of a using block so
            // that it lasts beyond the constructor, for the whole indexing session.
            IDisposable processClearance = _session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_QA_METADATA_MODIFY,
                DocumentPrivilege.DocDeletePage,
                DocumentPrivilege.ReindexDocument
            });
            GrantedProcessLevelClearanceList.Add(processClearance);
            GrantedProcessLevelClearanceList.Add(_session.Security.OverrideDocumentTypeOverwriteConfiguration());

            // The queue's PreventUndoDuringIndex flag is handed to the stack when it is created.
            _progressStack = new ProgressStack<IndexingProgressItem>(batch.ScanQueue.PreventUndoDuringIndex);
            // Called last, after the stack and clearances exist, because it logs the start and
            // loads the documents.
            startIndex();
        }

        /// <summary>
        /// Merges the existing records of the last indexed document (sourceRecords) into the
        /// incoming list (targetRecords). For a single-instance record whose group appears exactly
        /// once in the incoming list, the incoming non-blank values are copied onto the existing
        /// record, which then replaces the incoming one. Example: existing A=1, B=2 and incoming A
        /// blank, B=5 give one record with A=1, B=5. Groups with zero or several incoming records
        /// are left as they are and the existing record is added beside them.
        /// </summary>
        private static void AppendPageMergeKeywords(Meldanix.Common.Core.Keywords.KeywordRecordList sourceRecords, Meldanix.Common.Core.Keywords.KeywordRecordList targetRecords)
        {
            foreach (Meldanix.Common.Core.Keywords.KeywordRecord sourceRecord in sourceRecords)
            {
                if (sourceRecord.Type == Meldanix.Keywords.KeywordStorageType.Single)
                {
                    Meldanix.Common.Core.Keywords.KeywordRecordList targetRecordsForType = targetRecords.GetRecordsForGroup(sourceRecord.KeywordRecordTypeID);
                    if (targetRecordsForType.Count == 1)
                    {
                        Meldanix.Common.Core.Keywords.KeywordRecord targetRecord = targetRecordsForType[0];
                        foreach (Meldanix.Common.Core.Keywords.Keyword keyword in targetRecord.Keywords)
                        {
                            // Blank incoming values are skipped so they never erase a value the
                            // document already has.
                            if (!keyword.IsBlank)
                            {
                                sourceRecord.SetKeyword(keyword);
                            }
                        }

                        // The incoming record is removed because its values now live in the
                        // existing record, which is added below.
                        targetRecords.Remove(targetRecord);
                    }
                }

                // Every existing record ends up in the incoming list, merged or not, so the caller
                // can apply the whole list to the document.
                targetRecords.Add(sourceRecord);
            }

            // Because every existing record is added, a record present in both lists appears twice
            // until this call.
            targetRecords.RemoveDuplicates();
        }

        /// <summary>
        /// Appends to the end of the last indexed document without applying any keywords.
        /// </summary>
        public Document AppendPages()
        {
            return AppendPages(null);
        }

        /// <summary>
        /// Appends to the end and keeps the scan queue's DisableAppendPage check in force.
        /// </summary>
        public Document AppendPages(Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList)
        {
            return AppendPages(keywordRecordList, false, false);
        }

        /// <summary>
        /// Moves the current document's pages into _lastIndexedDocument through the static
        /// overload, then takes the current document out of the working list and records an
        /// AppendPages undo item. Returns the document that becomes current afterwards.
        /// </summary>
        public Document AppendPages(Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList, bool appendToBeginning, bool appendOnKeywordMatch)
        {
            // Captured before the static call, which may bring the target into this batch, so the
            // comparison below can tell whether its batch ID changed.
            long bookPostAppendBatchID = _lastIndexedDocument.BatchID;

            List<UndoableIndexingActionDocumentLogItem> originalLogItems = new List<UndoableIndexingActionDocumentLogItem>();
            bool keywordsMerged = AppendPages(
                _lastIndexedDocument,
                CurrentDocument,
                Batch,
                keywordRecordList,
                appendToBeginning,
                appendOnKeywordMatch,
                IsBringAppendTargetToBatchSet,
                _session,
                originalLogItems);

            // With no current document there is nothing to undo, so no stack item is pushed.
            if (CurrentDocument != null)
            {
                // Removing also decrements the batch's total and unindexed counts; the removed
                // document is kept on the stack item.
                Document appendedDocument = removeCurrentDocument();
                IndexingProgressItem stackItem = new IndexingProgressItem(_session);
                stackItem.UndoType = IndexingProgressItem.ProgressTypes.AppendPages;
                // The cursor position is saved so the undo can place the appended document back
                // where it was.
                stackItem.Bookmark = _currentIndex;
                stackItem.AppendedDocument = appendedDocument;
                stackItem.IndexedDocument = _lastIndexedDocument;
                stackItem.IndexProcess = this;
                stackItem.AppendBeginning = appendToBeginning;

                // When no keywords were merged the undo item is flagged to skip auto-foldering.
                if (!keywordsMerged)
                {
                    stackItem.ForceSkipAutoFoldering = true;
                }

                // Store the original batchId of the target document. We need this information during undo since we no longer
                // use the undo item as the document for set logic.
                if (IsBringAppendTargetToBatchSet && bookPostAppendBatchID != _lastIndexedDocument.BatchID)
                {
                    stackItem.OriginalBatchIDOfTargetDocument = bookPostAppendBatchID;
                }

                // Save off a bunch of ID information for audit logging during undo.
                stackItem.OriginalLogItems.AddRange(originalLogItems);

                _progressStack.Push(stackItem);
            }

            // After removal the cursor index points at the following document, and CurrentDocument
            // clamps it if it now lies past the end.
            return CurrentDocument;
        }

        /// <summary>
        /// Adds every page of documentToBeAppended to lastIndexedDocument, writes one page audit
        /// entry per page into undoLogList, optionally merges keywords and brings the target into
        /// the batch. Returns true only when a keyword list was merged; with a null
        /// documentToBeAppended the editor still executes but no pages, audit entries or keywords
        /// are added.
        /// </summary>
        public static bool AppendPages(Document lastIndexedDocument,
                                       Document documentToBeAppended,
                                       BatchScan batch,
                                       Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList,
                                       bool appendToBeginning,
                                       bool appendOnKeywordMatch,
                                       bool bringAppendTargetToBatch,
                                       Session session,
                                       List<UndoableIndexingActionDocumentLogItem> undoLogList)
        {
            Guard.VerifyArgumentNotNull(batch, "batch");

            if (lastIndexedDocument == null)
            {
                throw new InvalidOperationException("Could not append page.  No document was previously indexed.");
            }

            // Appending is refused while the batch waits for or is in secondary indexing;
            // DeleteDocument, DeletePage and Undo share this rule.
            if (batch.Status == BatchStatus.IndexQueueWaitingSecondaryIndex
                || batch.Status == BatchStatus.SecondaryIndexInProgress)
            {
                throw new InvalidOperationException("Unable to append pages when batch is either awaiting secondary index or secondary index in progress.");
            }

            // A queue that disables page appending still allows it when the append is driven by a
            // keyword match.
            if (batch.ScanQueue.DisableAppendPage && !appendOnKeywordMatch)
            {
                throw new InvalidOperationException("This scan queue does not allow appending pages during indexing.");
            }

            bool keywordsMerged = false;

            Rendition rendition = lastIndexedDocument.DefaultRenditionOfLatestRevision;

            // The overwrite-configuration override is held for the whole edit, until the editor
            // has executed.
            using (lastIndexedDocument.Session.Security.OverrideDocumentTypeOverwriteConfiguration())
            {
                // A null result means the rendition's editor is not page-based.
                using (PageBasedDocumentEditor editor = rendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
                {
                    if (editor == null)
                    {
                        throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based", rendition.ID, rendition.DocumentID));
                    }

                    // The editor stores as an update without rendering; when there is a document
                    // to append, it is committed only if that document is committed.
                    editor.StorageOptions = StorageOptions.SkipAll;
                    editor.DocumentProperties.IgnoreRendering = true;
                    editor.DocumentProperties.StorageType = StorageType.Update;
                    if (documentToBeAppended != null)
                    {
                        editor.DocumentProperties.CommitDocument = documentToBeAppended.IsCommitted;
                    }
                    editor.BatchProperties.ScanQueue = batch.ScanQueue;
                    editor.DocumentProperties.CopyNotes = true;
                    editor.DocumentProperties.IgnoreRendering = true;

                    DocumentPageList targetDocPages = null;
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                    {
                        DocumentPrivilege.DOC_PRIV_EXPORT,
                        DocumentPrivilege.DOC_PRIV_PRINT
                    }))
                    {
                        // Reading pages needs export and print privileges, which are overridden
                        // only for the read.
                        targetDocPages = lastIndexedDocument.DefaultRenditionOfLatestRevision.Pages;
                    }

                    // Only the first page decides whether the target counts as an image document.
                    DocumentPage page = targetDocPages[0];

                    if (DisplayType.DTImage != page.DisplayTypeID)
                    {
                        throw new InvalidOperationException("Unable to append pages. Last indexed document is a non image document");
                    }

                    if (documentToBeAppended != null)
                    {
                        // Refresh to be sure we are up to date.
                        documentToBeAppended.Refresh();

                        using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                        {
                            DocumentPrivilege.DOC_PRIV_EXPORT,
                            DocumentPrivilege.DOC_PRIV_PRINT
                        }))
                        {
                            // CLONE the pages collection here, so that separately when we BSeal the
                            // "editor" it doesn't deal with the incorrect document pages collection!

                            targetDocPages = documentToBeAppended.DefaultRenditionOfLatestRevision.Pages.Clone() as DocumentPageList;
                        }

                        // The same first-page image check is applied to the document being
                        // appended.
                        if (targetDocPages[0].DisplayTypeID != DisplayType.DTImage)
                        {
                            throw new InvalidOperationException("Unable to append pages. Current document is a non image document");
                        }

                        TransactionLogAuditEntryList auditLog = new TransactionLogAuditEntryList();
                        // Stays -1 until the first page is inserted at the beginning; later pages
                        // then go to 1, 2 and so on, keeping their order. Example: X, Y, Z added
                        // to the beginning of P, Q give X, Y, Z, P, Q.
                        int index = -1;
                        foreach (DocumentPage addPage in targetDocPages)
                        {
                            // The source page number is read before AddPage, which can renumber
                            // the page for its new document.
                            addPage.IsNew = false;
                            long sourcePage = addPage.Page;

                            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                            {
                                DocumentPrivilege.DOC_PRIV_EXPORT,
                                DocumentPrivilege.DOC_PRIV_PRINT
                            }))
                            {
                                // Unless the target is being brought into this batch, each page
                                // takes the target's own batch ID when that ID is positive and
                                // differs.
                                if (!bringAppendTargetToBatch && lastIndexedDocument.BatchID > 0 && lastIndexedDocument.BatchID != addPage.BatchID)
                                {
                                    addPage.BatchID = lastIndexedDocument.BatchID;
                                }

                                // Appending to the end uses the image editor's AddPage overload;
                                // the index counter is not used on this path.
                                if (!appendToBeginning)
                                {
                                    ((ImageDocumentEditor)editor).AddPage(addPage, false, true);
                                }
                                else if (appendToBeginning && index == -1)
                                {
                                    editor.AddPage(0, addPage);
                                    index = 0;
                                }
                                else
                                {
                                    editor.AddPage(index, addPage);
                                }
                            }
                            // Document history
                            DocModAddedPage docModAddedPageEntry = AuditEntry.NewEntry<DocModAddedPage>(session);
                            docModAddedPageEntry.SourceDocument = documentToBeAppended;
                            docModAddedPageEntry.Document = lastIndexedDocument;
                            // Both page numbers are stored one-based in the audit entry.
                            docModAddedPageEntry.SourcePageNumber = sourcePage + 1;
                            docModAddedPageEntry.DestinationPageNumber = addPage.Page + 1;

                            auditLog.Add(docModAddedPageEntry);

                            // For undo
                            undoLogList.Add(docModAddedPageEntry);
                            index++;
                        }

                        // All page entries are saved in a single call once every page has been
                        // added to the editor.
                        auditLog.Save(session.DataSourceName);

                        // Scan history
                        if (appendOnKeywordMatch)
                        {
                            // The scan history entry goes on the target's own batch, which may
                            // differ from the batch passed in; it is skipped when that batch
                            // cannot be loaded.
                            BatchScan thisBatchScan = BatchScan.FromID(session, lastIndexedDocument.BatchID);
                            if (thisBatchScan != null)
                            {
                                ScanningLogAuditEntry.LogBatchAction(thisBatchScan, ScanningLogAuditEntry.Actions.APPENDED_DOCUMENTS, null, null, null, documentToBeAppended.ID);
                            }
                        }

                        // A null or keyword-free list leaves the target's keywords unchanged and
                        // the method returns false.
                        if (keywordRecordList != null && keywordRecordList.Keywords.Count != 0)
                        {
                            AppendPageMergeKeywords(lastIndexedDocument.KeywordRecords, keywordRecordList);

                            // Store new info on last indexed document.
                            lastIndexedDocument.ApplyKeywordRecords(keywordRecordList);
                            keywordsMerged = true;
                        }

                        // The name is recomputed after the keywords may have changed.
                        lastIndexedDocument.AutoName();

                        // Every page of the target is moved to this batch and the batch counts are
                        // updated, so the target is indexed as part of this batch.
                        if (bringAppendTargetToBatch && lastIndexedDocument.BatchID != batch.ID)
                        {
                            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                            {
                                DocumentPrivilege.DOC_PRIV_EXPORT,
                                DocumentPrivilege.DOC_PRIV_PRINT
                            }))
                            {
                                foreach (DocumentPage docPage in lastIndexedDocument.DefaultRenditionOfLatestRevision.Pages)
                                {
                                    docPage.BatchID = batch.ID;
                                }
                            }

                            // Update batch stats.
                            batch.AddDocument(lastIndexedDocument, Meldanix.DocumentStatus.Storage);
                            batch.UpdateTotalDocumentCount();
                        }
                    }

                    // The page changes are stored only here, after the audit entries were saved
                    // and the keywords applied.
                    editor.Execute();
                }
            }

            return keywordsMerged;
        }

        /// <summary>
        /// A custom process locks its batch document set and any other process locks the batch with
        /// an Indexing lock; a lock that already existed counts as success. Returns false when the
        /// set or batch is null.
        /// </summary>
        public override bool Lock()
        {
            bool batchLocked = false;
            if (IsCustomProcess)
            {
                LockableItem item = null;
                if (BatchDocumentSet != null)
                    batchLocked = BatchDocumentSet.TryLock(_session, out item) || (item.LockStatus == LockStatus.PreExisting);
            }
            else
            {
                // Set before the lock attempt, and only on the batch path.
                TryUnlockBatch = true;

                BatchLockStatus status;
                if (Batch != null)
                    batchLocked = this.Batch.TryLock(Meldanix.Common.Core.LockType.Indexing, out status) || (status.Status == LockStatus.PreExisting);
            }

            return batchLocked;
        }

        /// <summary>
        /// Splits the pages in pageRange out of doc into a new, uncommitted document with doc's
        /// status, optionally removes those pages from doc, and places the new document in the
        /// batch's sequence table when allowed. Page numbers in the range are used as zero-based
        /// indexes.
        /// </summary>
        public static Document CreateNewDocument(Document doc, PageRangeSet pageRange, bool deletePagesFromExistingDocument, BatchScan batch, BatchDocumentAction batchDocAction = BatchDocumentAction.None)
        {
            Guard.VerifyArgumentNotNull(pageRange, "pageRange");

            DocumentPageList pages = null;
            using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                pages = doc.DefaultRenditionOfLatestRevision.Pages;
            }

            // Only the first page is checked to decide whether doc is an image document.
            DocumentPage page = pages[0];

            if (DisplayType.DTImage != page.DisplayTypeID)
            {
                throw new InvalidOperationException("Unable to create new document. Current document is a non image document.");
            }

            DocumentStorageProperties properties = new DocumentStorageProperties();
            properties.StorageOptions = StorageOptions.SkipAll;
            properties.DocumentProperties.DocumentStatus = doc.Status;
            properties.DocumentProperties.CommitDocument = false;
            properties.PageLayoutProperties.PageRange = pageRange;

            // Without a batch the status stays None, so the secondary index check below passes.
            Meldanix.Common.Core.BatchStatus batchStatus = Meldanix.Common.Core.BatchStatus.None;
            if (batch != null)
            {
                // The split must neither close nor transition the batch.
                properties.BatchProperties.CloseBatch = false;
                properties.BatchProperties.TransitionBatch = false;
                properties.BatchProperties.BatchID = batch.ID;
                batchStatus = batch.Status;
            }

            if (BatchStatus.IndexQueueWaitingSecondaryIndex == batchStatus
                || BatchStatus.SecondaryIndexInProgress == batchStatus)
            {
                throw new InvalidOperationException("Unable to create new document when batch is either awaiting secondary index or secondary index in progress.");
            }

            StorageProvider storageProvider = new StorageProvider(doc.Session);
            // Only the first document of the split result is used; a null result list or null
            // first entry both lead to the exception below.
            Document newDoc = storageProvider.SplitDocument(doc.DefaultRenditionOfLatestRevision, properties)?[0];
            if (newDoc == null)
            {
                throw new InvalidOperationException("The new document returned from the splitting operation is not valid. Please ensure the rendition contains multiple pages to be split.");
            }

            using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                // The page list is read again after the split has run.
                pages = doc.DefaultRenditionOfLatestRevision.Pages;
            }

            // Delete pages from old doc
            if (deletePagesFromExistingDocument)
            {
                DocumentPageList delPages = new DocumentPageList();
                foreach (long p in pageRange.ToPageList())
                {
                    int pn = (int)p;
                    page = pages[pn];
                    delPages.Add(page);
                }

                Rendition rendition;
                using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {
                    DocumentPrivilege.DOC_PRIV_EXPORT,
                    DocumentPrivilege.DOC_PRIV_PRINT
                }))
                {
                    rendition = doc.DefaultRenditionOfLatestRevision;
                }

                // Removing pages needs the overwrite-configuration override and the
                // metadata-modify privilege on top of the export and print override.
                using(doc.Session.Security.OverrideDocumentTypeOverwriteConfiguration())
                using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.DOC_PRIV_QA_METADATA_MODIFY }))
                {
                using (PageBasedDocumentEditor editor = rendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
                {
                    if (editor == null)
                    {
                        throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based", rendition.ID, rendition.DocumentID));
                    }

                    editor.StorageOptions = StorageOptions.SkipAll;
                    editor.DocumentProperties.StorageType = StorageType.Update;
                    // This path reads batch.ScanQueue, so deleting pages requires a batch.
                    editor.BatchProperties.ScanQueue = batch.ScanQueue;

                    var pageNums = pageRange.ToPageList();
                    // Pages are removed from the highest number down so lower indexes stay valid.
                    // Example: range 1, 2, 4 is removed as 4, 2, 1; removing 1 first would shift
                    // page 4 to index 3.
                    pageNums.Reverse();
                    foreach (long pageNum in pageNums)
                    {
                        editor.RemovePage((int)pageNum);
                    }

                    editor.Execute();
                }
            }
            }

            // Add new doc
            if (batch != null && batch.Status != BatchStatus.ManagerResolution && batchDocAction != BatchDocumentAction.PreserveOriginalOrder && batchDocAction != BatchDocumentAction.NewDocumentFollowsOriginalDocument)
            {
                batch.AddNewBatchDocToSequenceTable(newDoc.ID, doc.ID);
            }

            return newDoc;
        }

        /// <summary>
        /// Sets the given type and date on the current document, splits the page range out of it,
        /// stores the given keywords on the new document and inserts it right after the cursor.
        /// Returns the next non-Active document, normally the new one.
        /// </summary>
        public Document CreateNewDocument(PageRangeSet pageRange, bool deletePagesFromExistingDocument, DocumentType newDocType, DateTime newDocDate, Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList)
        {
            Document doc = CurrentDocument;
            doc.DocumentType = newDocType;
            doc.DocumentDate = newDocDate;

            Document newDoc = CreateNewDocument(doc, pageRange, deletePagesFromExistingDocument, Batch);
            if (newDoc != null)
            {
                newDoc.ApplyKeywordRecords(keywordRecordList);
                newDoc.StoreKeywords();

                // The new document joins the batch document set only when it is not already there
                // and the set has a status step.
                if (BatchDocumentSet != null && !BatchDocumentSet.GetDocuments(_session).Any(b => b.DocumentID == newDoc.ID))
                {
                    if (BatchDocumentSet.StatusStep != null)
                        BatchDocumentSet.AddDocument(_session, new BatchDocument(newDoc.ID, BatchDocumentSet.StatusStep.ScanProcessXScanQueueID));
                }

                // Example: with the cursor at 2 the new document goes to index 3, where
                // GetNextDocument below finds it.
                Documents.Insert(OnBaseUtility.ConvertToInt32(_currentIndex + 1), newDoc);

                // The modify override for the new document is held for the session like those
                // granted at start.
                IDisposable item = _session.Security.OverrideDocumentPrivilegeChecks(newDoc.ID, DocumentPrivilege.DOC_PRIV_MODIFY);
                GrantedDocumentLevelClearanceList.Add(item);

                // A split adds one document that still needs indexing, so both counts go up by
                // one.
                Batch.UnindexedDocuments++;
                Batch.TotalDocuments++;
            }

            return GetNextDocument();
        }

        /// <summary>
        /// Passes the current document's own type, date and keyword records to the new document.
        /// </summary>
        public Document CreateNewDocument(PageRangeSet pageRange, bool deletePagesFromExistingDocument)
        {
            Document doc = CurrentDocument;
            return CreateNewDocument(pageRange, deletePagesFromExistingDocument, doc.DocumentType, doc.DocumentDate,
                doc.KeywordRecords);
        }


        /// <summary>
        /// Takes the current document out of the working list, saves a deleted-unindexed audit
        /// entry and pushes a DeleteDocument undo item holding that document. Returns the document
        /// that becomes current.
        /// </summary>
        public Document DeleteDocument()
        {
            BatchStatus batchStatus = BatchStatus.None;
            if (Batch != null)
            {
                batchStatus = Batch.Status;
            }

            if (BatchStatus.IndexQueueWaitingSecondaryIndex == batchStatus
                || BatchStatus.SecondaryIndexInProgress == batchStatus)
            {
                throw new InvalidOperationException("Unable to delete documents when batch is either awaiting secondary index or secondary index in progress.");
            }

            // With secure deletion on, the user needs the system administrator privilege, the
            // delete privilege, or delete rights on the current document type; a document without
            // a type passes only through the first two.
            if (Batch.ScanQueue.SecureUnindexedDocumentDelete)
            {
                if (!User.AccessPermissions(Session, ClientPrivilege.SYSTEM_ADMINISTRATOR) &&
                    !User.AccessPermissions(Session, ClientPrivilege.DELETE) &&
                    (CurrentDocument.DocumentType == null || !User.GetDocumentTypePrivileges(Session, DocumentPrivilege.DOC_PRIV_DELETE, CurrentDocument.DocumentType.ID)))
                {
                    throw new InvalidOperationException("User does not have rights to delete secure unindexed documents.");
                }
            }

            // Only removes the document from the working list and lowers the batch counts.
            Document doc = removeCurrentDocument();

            IndexingProgressItem stackItem = new IndexingProgressItem(_session);
            stackItem.IndexProcess = this;
            stackItem.DeletedDocument = doc;
            // Read after the removal, so it holds the slot the document occupied.
            stackItem.Bookmark = CurrentIndex;
            stackItem.UndoType = IndexingProgressItem.ProgressTypes.DeleteDocument;
            DocumentDeletedUnindexed auditEntry =
                AuditEntry.NewEntry<DocumentDeletedUnindexed>(_session);
            auditEntry.Document = doc;
            auditEntry.Save();
            stackItem.OriginalLogItems.Add(auditEntry);

            _progressStack.Push(stackItem);

            return CurrentDocument;
        }

        /// <summary>
        /// Deletes one zero-based page from the current document and pushes a DeletePage undo item.
        /// When the document has a single page the static method returns no page and the whole
        /// document is deleted through DeleteDocument instead, which pushes its own item.
        /// </summary>
        public Document DeletePage(long pageNumber)
        {
            DocumentPage deletedPage;
            Document doc = DeletePage(pageNumber, CurrentDocument, Batch, _session, out deletedPage);

            if (deletedPage == null)
            {
                DeleteDocument();
            }
            else
            {
                IndexingProgressItem stackItem = new IndexingProgressItem(_session);
                stackItem.UndoType = IndexingProgressItem.ProgressTypes.DeletePage;
                // Unlike the other undo items, the bookmark here is the page number, not the
                // document position.
                stackItem.Bookmark = pageNumber;
                stackItem.IndexProcess = this;
                stackItem.DeletedDocument = doc;
                stackItem.DeletedPage = deletedPage;
                DocModDragPageFrom docModAuditEntry = AuditEntry.NewEntry<DocModDragPageFrom>(_session);
                docModAuditEntry.Document = doc;
                // The audit entry records the page one-based.
                docModAuditEntry.DeletedPage = deletedPage.Page + 1;
                docModAuditEntry.Save();
                stackItem.OriginalLogItems.Add(docModAuditEntry);
                _progressStack.Push(stackItem);
            }

            return CurrentDocument;
        }

        /// <summary>
        /// Removes page pageNumber (zero-based) from the document's default rendition and returns
        /// the same document with the removed page in deletedPage. A single-page document is not
        /// edited: an audit entry is saved and both the return value and deletedPage are null.
        /// </summary>
        public static Document DeletePage(long pageNumber, Document document, BatchScan batch, Session session, out DocumentPage deletedPage)
        {
            BatchStatus batchStatus = BatchStatus.None;
            if (batch != null)
            {
                batchStatus = batch.Status;
            }

            if (BatchStatus.IndexQueueWaitingSecondaryIndex == batchStatus
                || BatchStatus.SecondaryIndexInProgress == batchStatus)
            {
                throw new InvalidOperationException("Unable to delete pages when batch is either awaiting secondary index or secondary index in progress.");
            }

            // Refreshed first so the page count and page list are current.
            document.Refresh();
            DocumentPageList pgs = new DocumentPageList();
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                pgs = document.DefaultRenditionOfLatestRevision.Pages;
            }

            long pageCount = pgs.Count;

            // Example: with three pages, pageNumber 3 gives 4 > 3 and throws; 0 to 2 are accepted.
            if ((pageNumber + 1) > pageCount)
            {
                throw new ArgumentOutOfRangeException("Page does not exist on document.");
            }

            if (pageCount > 1)
            {
                deletedPage = pgs[OnBaseUtility.ConvertToInt32(pageNumber)];

                Rendition rendition;
                using(session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {
                    DocumentPrivilege.DOC_PRIV_EXPORT,
                    DocumentPrivilege.DOC_PRIV_PRINT
                }))
                {
                    rendition = document.DefaultRenditionOfLatestRevision;
                }
                using (var editor = rendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
                {
                    if (editor == null)
                    {
                        throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based", rendition.ID, rendition.DocumentID));
                    }

                    // The removed page is marked new and its data is preserved after the
                    // overwrite, and it is returned through deletedPage.
                    deletedPage.IsNew = true;
                    editor.DocumentProperties.StorageType = StorageType.Update;
                    editor.DocumentProperties.PreserveUnusedPageDataAfterOverwrite = true;
                    editor.StorageOptions = StorageOptions.SkipAll;
                    editor.BatchProperties.ScanQueue = batch.ScanQueue;
                    editor.RemovePage(OnBaseUtility.ConvertToInt32(pageNumber));

                    editor.Execute();
                }

                return document;
            }
            else
            {
                DocModDragPageFrom docModAuditEntry = AuditEntry.NewEntry<DocModDragPageFrom>(session);
                docModAuditEntry.Document = document;
                docModAuditEntry.DeletedPage = pageNumber;
                docModAuditEntry.Save();

                deletedPage = null;
                return null;
            }
        }

        /// <summary>
        /// Removes every page in pageRange, treated as zero-based indexes, from the document's
        /// default rendition in one edit; no audit entry or undo item is written.
        /// </summary>
        public static void DeletePageRange(Document doc, PageRangeSet pageRange, BatchScan batch)
        {
            DocumentPageList pages = new DocumentPageList();
            using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                pages = doc.DefaultRenditionOfLatestRevision.Pages;
            }

            // Reads the first page, so a document without pages throws here.
            DocumentPage page = pages[0];

            DocumentPageList deletedPages = new DocumentPageList();
            foreach (long p in pageRange.ToPageList())
            {
                int pn = (int)p;
                page = pages[pn];
                deletedPages.Add(page);
            }

            Rendition rendition;
            using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                rendition = doc.DefaultRenditionOfLatestRevision;
            }

            using (var editor = rendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
            {
                if (editor == null)
                {
                    throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based", rendition.ID, rendition.DocumentID));
                }
                editor.StorageOptions = StorageOptions.SkipAll;
                editor.DocumentProperties.StorageType = StorageType.Update;
                editor.BatchProperties.ScanQueue = batch.ScanQueue;

                var pageNums = pageRange.ToPageList();
                // Iterates from the end of the list, highest page number first, so earlier
                // removals do not shift later indexes.
                for (int i = pageNums.Count - 1; i >= 0; i--)
                {
                    editor.RemovePage((int)pageNums[i]);
                }

                editor.Execute();
            }
        }

        /// <summary>
        /// Puts the cursor on the first non-Active document and returns it. An empty list sets the
        /// cursor to 0 and returns null.
        /// </summary>
        public Document GetFirstDocument()
        {
            Document doc = null;

            if (!CoreDocuments.HasItems())
            {
                _currentIndex = 0;
                return doc;
            }

            long i = 0;
            foreach (Document d in CoreDocuments)
            {
                if (d.Status != DocumentStatus.Active)
                {
                    doc = d;
                    _currentIndex = i;
                    break;
                }

                i++;
            }

            // When every document is Active, the first entry is returned anyway and the cursor set
            // to 0.
            if (doc == null)
            {
                foreach (Document d in CoreDocuments)
                {
                    doc = CoreDocuments[0];
                }
                _currentIndex = 0;
            }

            return doc;
        }

        /// <summary>
        /// Scans backward for the last non-Active document; when none exists the cursor is left
        /// unchanged and null is returned.
        /// </summary>
        public Document GetLastDocument()
        {
            Document doc = null;

            for (int i = CoreDocuments.Count - 1; i > -1; i--)
            {
                Document d = CoreDocuments[i];
                if (d.Status != DocumentStatus.Active)
                {
                    _currentIndex = i;
                    doc = d;
                    break;
                }
            }

            return doc;
        }

        /// <summary>
        /// Moves the cursor forward to the next non-Active document. Running off the end steps back
        /// one, so the cursor rests on the last index examined. Example: four documents, cursor 1,
        /// entries 2 and 3 Active: the cursor passes 2 and 3, reaches 4, returns to 3 and null is
        /// returned.
        /// </summary>
        public Document GetNextDocument()
        {
            Document doc = null;

            do
            {
                _currentIndex++;
                // The count is read on every pass, so documents removed between calls are
                // accounted for.
                if (_currentIndex > (CoreDocuments.Count - 1))
                {
                    _currentIndex--;
                    break;
                }

                Document d = CoreDocuments[OnBaseUtility.ConvertToInt32(_currentIndex)];
                if (d.Status != DocumentStatus.Active)
                {
                    doc = d;
                    break;
                }
            } while (_currentIndex < CoreDocuments.Count);

            return doc;
        }

        /// <summary>
        /// Mirror of GetNextDocument: moves backward past Active documents and, at the start of the
        /// list, leaves the cursor at 0 and returns null.
        /// </summary>
        public Document GetPrevDocument()
        {
            Document doc = null;

            do
            {
                _currentIndex--;
                if (_currentIndex < 0)
                {
                    _currentIndex++;
                    break;
                }

                Document d = CoreDocuments[OnBaseUtility.ConvertToInt32(_currentIndex)];
                if (d.Status != DocumentStatus.Active)
                {
                    doc = d;
                    break;
                }
            } while (_currentIndex > -1);

            return doc;
        }

        /// <summary>
        /// A document that cannot be loaded by its ID is ignored.
        /// </summary>
        private void AddCoreDocument(long itemnum)
        {
            Document document = Document.FromID(Session, itemnum);
            if (document != null)
            {
                CoreDocuments.Add(document);
            }
        }

        /// <summary>
        /// Stores the current document as a new revision of targetDoc, makes targetDoc the append
        /// target and takes the current document out of the working list. No undo item is pushed.
        /// </summary>
        public void IndexDocumentAsNewRevision(Document targetDoc, Meldanix.Common.Core.Keywords.KeywordRecordList records, string comment)
        {
            Document doc = CurrentDocument;
            if (doc.Status == DocumentStatus.Active)
            {
                throw new InvalidOperationException("Indexing operation cannot be performed on an active document.");
            }

            IndexDocumentAsNewRevision(_session, doc, targetDoc, records, comment);
            _lastIndexedDocument = targetDoc;
            removeCurrentDocument();
        }

        /// <summary>
        /// The source rendition is read under the export and print override; the new revision is
        /// committed only if targetDoc is committed.
        /// </summary>
        public static void IndexDocumentAsNewRevision(Session session, Document docToBeIndexed, Document targetDoc,
                Meldanix.Common.Core.Keywords.KeywordRecordList keywords, string comment)
        {
            if (targetDoc == null)
                throw new InvalidOperationException("target document cannot be null");

            Rendition targetRendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                targetRendition = docToBeIndexed != null ? docToBeIndexed.DefaultRenditionOfLatestRevision : null;
            }

            if (targetRendition == null)
            {
                throw new InvalidOperationException("No rendition found for the source document");
            }

            StorageHandler.StoreRenditionAsNewRevisionOfExistingDocument(session, targetRendition, targetDoc,
                keywords, comment, targetDoc.IsCommitted);
        }
        /// <summary>
        /// Same flow as IndexDocumentAsNewRevision, but stores the current pages as an appended
        /// revision and purges the source document.
        /// </summary>
        public void IndexDocumentAsNewAppendedRevision(Document targetDoc, Meldanix.Common.Core.Keywords.KeywordRecordList records, string comment)
        {
            Document doc = CurrentDocument;
            if (doc.Status == DocumentStatus.Active)
            {
                throw new InvalidOperationException("Indexing operation cannot be performed on an active document.");
            }

            IndexDocumentAsNewAppendedRevision(_session, doc, targetDoc, records, comment);
            _lastIndexedDocument = targetDoc;
            removeCurrentDocument();
        }

        /// <summary>
        /// Copies the data of every source page into a list, stores it as a new revision of
        /// targetDoc with parent pages and notes copied and the target type's file type, then
        /// purges the source document. The purge runs only if storing did not throw.
        /// </summary>
        public static void IndexDocumentAsNewAppendedRevision(Session session, Document docToBeIndexed, Document targetDoc,
                Meldanix.Common.Core.Keywords.KeywordRecordList keywords, string comment)
        {
            if (targetDoc == null)
                throw new InvalidOperationException("target document cannot be null");

            Rendition targetRendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                // Despite its name, this variable holds the rendition of the document being
                // indexed.
                targetRendition = docToBeIndexed != null ? docToBeIndexed.DefaultRenditionOfLatestRevision : null;
            }

            if (targetRendition == null)
            {
                throw new InvalidOperationException("No rendition found for the source document");
            }

            using (PageDataList pageDataList = new PageDataList())
            {
                DocumentDataProvider dataProvider = new DocumentDataProvider(session);
                GetPageProperties props = new GetPageProperties();
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {
                    DocumentPrivilege.DOC_PRIV_EXPORT,
                    DocumentPrivilege.DOC_PRIV_PRINT
                }))
                {
                    foreach (DocumentPage p in docToBeIndexed.DefaultRenditionOfLatestRevision.Pages)
                    {
                        // Each page's data is read from the source rendition and collected before
                        // anything is stored.
                        PageData pageData = dataProvider.GetPage(targetRendition, p, props);
                        pageDataList.Add(pageData);
                    }
                }

                StorageProvider storageProvider = new StorageProvider(session);
                DocumentStorageProperties properties = new DocumentStorageProperties();
                properties.DocumentProperties.Document = targetDoc;
                properties.DocumentProperties.CopyParentPages = true;
                properties.DocumentProperties.CopyNotes = true;
                properties.KeywordProperties.KeywordRecords = keywords;
                properties.SystemProperties.FileType = targetDoc.DocumentType.FileType;

                // A null or empty comment leaves the storage property unset.
                if (!string.IsNullOrEmpty(comment))
                {
                    properties.DocumentProperties.Comment = comment;
                }

                storageProvider.StoreRevision(pageDataList, properties);
            }

            // Purging needs the general purge privilege and each subsystem purge privilege,
            // overridden only around the purge.
            using (session.Security.OverrideClientPrivilegeChecks(Meldanix.ClientPrivilege.Purge))
            {
                using (session.Security.OverrideClientPrivilegeChecks(new List<Meldanix.ClientPrivilege> { Meldanix.ClientPrivilege.PURGE__SUBSYSTEM_CORE, Meldanix.ClientPrivilege.PURGE__SUBSYSTEM_RENDERING, Meldanix.ClientPrivilege.PURGE__SUBSYSTEM_WORKFLOW, Meldanix.ClientPrivilege.PURGE__SUBSYSTEM_BATCH_OPTIONAL }))
                {
                        // PurgeFlags.All is passed, so the source document is purged under every
                        // flag once its pages live on in the target.
                        Document.Purge(session, docToBeIndexed, PurgeFlags.All);
                }
            }
        }
        /// <summary>
        /// Stores the current document as a rendition of targetDoc, makes targetDoc the append
        /// target and takes the current document out of the working list; no undo item is pushed.
        /// </summary>
        public void IndexDocumentAsRendition(Document targetDoc, Meldanix.Common.Core.Keywords.KeywordRecordList records, string comment)
        {
            Document doc = CurrentDocument;
            if (doc.Status == DocumentStatus.Active)
            {
                throw new InvalidOperationException("Indexing opeartion cannot be performed on an active document.");
            }

            IndexDocumentAsRendition(_session, doc, targetDoc, records, comment);
            _lastIndexedDocument = targetDoc;
            removeCurrentDocument();
        }

        /// <summary>
        /// The source rendition is added to targetDoc, committed only if targetDoc is committed.
        /// </summary>
        public static void IndexDocumentAsRendition(Session session, Document docToBeIndexed, Document targetDoc,
                Meldanix.Common.Core.Keywords.KeywordRecordList keywords, string comment)
        {
            if (targetDoc == null)
                throw new InvalidOperationException("target document cannot be null");

            Rendition targetRendition;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                targetRendition = docToBeIndexed != null ? docToBeIndexed.DefaultRenditionOfLatestRevision : null;
            }

            if (targetRendition == null)
            {
                throw new InvalidOperationException("No rendition found for the source document");
            }

            StorageHandler.StoreRenditionToAnExistingDocument(session, targetRendition, targetDoc, keywords, comment, targetDoc.IsCommitted, true);
        }

        /// <summary>
        /// Applies date, type and keywords to doc and stores it through UpdateDocument with the
        /// given status. Keywords are applied only when doc already had a type and the queue does
        /// not set keywords read-only; storing runs in every case.
        /// </summary>
        public static void IndexDocument(Document doc, DocumentType newDocType, DateTime documentDate,
            Meldanix.DocumentStatus docStatus, Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList, BatchScan batch,
            DocumentStorageProperties storeDocProps)
        {
            doc.DocumentDate = documentDate;
            DocumentType prevDocType = doc.DocumentType;
            doc.SetDocumentType(newDocType, false);
            // A document that had no type before this call gets no keyword records applied.
            if (prevDocType != null
                && !batch.ScanQueue.SetKeywordsAsReadOnly)
            {
                //hidden keywords that aren't set by the user AND whose keyword type is hidden reset.
                Meldanix.Keywords.KeywordCopyOptions copyOptions = storeDocProps != null && storeDocProps.KeywordProperties.HiddenKeywordsAreExplicit ?
                                                Meldanix.Keywords.KeywordCopyOptions.CopyOnlyValidKeywords : Meldanix.Keywords.KeywordCopyOptions.CopyValidKeywordsAndResetHiddenOnes;

                //Skip validation if the batch is going to a QA status. Keep in mind this means
                //that any invalid data will not be removed from the keyword in the database.
                if (batch != null)
                {
                    if (batch.Status == BatchStatus.IndexQueueWaitingSecondaryIndex
                        || batch.Status == BatchStatus.SecondaryIndexInProgress)
                    {
                        // NoValidation is added on top of the chosen copy option, so hidden
                        // keyword handling still follows storeDocProps.
                        copyOptions |= Meldanix.Keywords.KeywordCopyOptions.NoValidation;
                    }
                }

                doc.ApplyKeywordRecords(keywordRecordList, copyOptions);
            }

            // Runs even when the keyword step was skipped, so status and type are always stored.
            UpdateDocument(doc, docStatus, batch, storeDocProps);
        }

        /// <summary>
        /// Indexes without closing the batch and with an empty archival comment.
        /// </summary>
        public void IndexDocument(Document doc, DocumentType newDocType, DateTime documentDate, Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList)
        {
            IndexDocument(doc, newDocType, documentDate, keywordRecordList, false, string.Empty);
        }

        /// <summary>
        /// Indexes the current document into Storage status, lowers the unindexed count, makes it
        /// the append target, pushes an IndexDocument undo item and writes its history entry. With
        /// closeBatch the stack is committed and the batch closed.
        /// </summary>
        public void IndexDocument(Document doc, DocumentType newDocType, DateTime documentDate, Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList, bool closeBatch, string comment)
        {
            Document currentDoc = CurrentDocument;
            // The previous type is read before indexing so the history entry can record it.
            DocumentType prevDocType = currentDoc.DocumentType;

            if (doc.Status == DocumentStatus.Active)
            {
                throw new InvalidOperationException("Indexing operation cannot be performed on an active document.");
            }

            if (doc != currentDoc)
            {
                throw new InvalidOperationException("Indexed document is not current document.");
            }

            DocumentStorageProperties storeDocProps = new DocumentStorageProperties();
            // Workflow, auto-foldering and the other listed subsystems are skipped while indexing.
            storeDocProps.StorageOptions = StorageOptions.SkipWorkflow | StorageOptions.SkipAutoFoldering | StorageOptions.SkipMedicalRecords | StorageOptions.SkipMeditech;

            if (!Batch.ScanQueue.LogKeywordModifications)
            {
                storeDocProps.StorageOptions |= StorageOptions.SkipKeywordLogging;
            }

            storeDocProps.BatchProperties.ScanQueue = this.Batch.ScanQueue;
            doc.ArchivalComment = comment;

            IndexDocument(doc,
                newDocType, documentDate,
                Meldanix.DocumentStatus.Storage,
                keywordRecordList, Batch, storeDocProps);

            Batch.UnindexedDocuments--;

            _lastIndexedDocument = doc;

            IndexingProgressItem stackItem = new IndexingProgressItem(_session);
            stackItem.IndexProcess = this;
            stackItem.IndexedDocument = doc;
            stackItem.Bookmark = CurrentIndex;
            stackItem.UndoType = IndexingProgressItem.ProgressTypes.IndexDocument;
            _progressStack.Push(stackItem);
            // Called after the push so the history entry is attached to the item that was just
            // pushed.
            logToDocumentHistory(_session, Batch, doc, prevDocType, stackItem);

            if (closeBatch)
            {
                // The stack is committed before the batch is closed.
                _progressStack.CommitChanges();
                BatchStatus initialStatus = Batch.Status;
                Batch.Close(false, true);
                BatchStatus endStatus = Batch.Status;

                if (initialStatus != endStatus && endStatus == BatchStatus.IndexQueueWaitingSecondaryIndex)
                {
                    // The BatchesInQueue query routes the batch to Secondary Index using
                    //  the UnindexedDocuments count if the layout contains OBCWorkflowAction#PERFORM_SECONDARY_INDEXING.
                    Batch.UnindexedDocuments = Batch.TotalDocuments;
                }
            }
        }

        /// <summary>
        /// Picks the history entry type from the batch status; a Custom status decides by the
        /// status step's action settings, with PerformSecondaryIndexing checked before ReIndex.
        /// Other statuses write no entry. The saved entry is also attached to the progress item.
        /// </summary>
        private void logToDocumentHistory(Session session, BatchScan batch, Document document, DocumentType previousDocumentType, IndexingProgressItem progressItem)
        {
            DocModIndexedActionLogItem logItem = null;

            switch (batch.Status)
            {
                case BatchStatus.FinishedScanningManualIndexRequired: // Indexed from index queue
                case BatchStatus.Index:
                    logItem = AuditEntry.NewEntry<DocModIndexedFromIndexQueue>(session);
                    break;
                case BatchStatus.IndexQueueWaitingSecondaryIndex:
                case BatchStatus.SecondaryIndexInProgress:
                    logItem = AuditEntry.NewEntry<DocModIndexedFromSecondaryIndexQueue>(session);
                    break;
                case BatchStatus.IndexDocSetWaitingSecondaryIndex:
                case BatchStatus.SecondaryIndexDocSetInProgress:
                    logItem = AuditEntry.NewEntry<DocModIndexedFromReIndexQueue>(session);
                    break;
                case BatchStatus.Custom:
                    var actionSettings = StatusStep.Settings.ActionSettings;
                    if (actionSettings.Contains((long)BatchDocumentAction.PerformSecondaryIndexing))
                        logItem = AuditEntry.NewEntry<DocModIndexedFromSecondaryIndexQueue>(session);
                    else if (actionSettings.Contains((long)BatchDocumentAction.ReIndex))
                        logItem = AuditEntry.NewEntry<DocModIndexedFromReIndexQueue>(session);
                    else
                        logItem = AuditEntry.NewEntry<DocModIndexedFromIndexQueue>(session);
                    break;
            }

            if (logItem != null)
            {
                logItem.Document = document;
                logItem.PreviousDocumentType = previousDocumentType;
                logItem.Save();
                progressItem.OriginalLogItems.Add(logItem);
            }
        }

        /// <summary>
        /// Marks the current document for rescan on this scan queue, saves an audit entry and
        /// pushes a MarkDocumentForRescan undo item; the document stays in the working list.
        /// </summary>
        public void MarkDocumentForRescan()
        {
            CurrentDocument.MarkDocumentForRescan(Batch.ScanQueue.ID, true, true);

            IndexingProgressItem stackItem = new IndexingProgressItem(_session);
            stackItem.IndexProcess = this;
            stackItem.DocumentMarkedForRescan = CurrentDocument;
            stackItem.Bookmark = CurrentIndex;
            stackItem.UndoType = IndexingProgressItem.ProgressTypes.MarkDocumentForRescan;

            DocModMarkedDocumentRescan docModAuditEntry = AuditEntry.NewEntry<DocModMarkedDocumentRescan>(_session);
            docModAuditEntry.Document = CurrentDocument;
            docModAuditEntry.Save();
            stackItem.OriginalLogItems.Add(docModAuditEntry);

            _progressStack.Push(stackItem);
        }

        /// <summary>
        /// pageId is a zero-based page index; an out-of-range value marks no page, but the batch is
        /// flagged for QA rescan in every case, which CloseAndTransitionIndex later uses to send it
        /// to QARescan.
        /// </summary>
        public void MarkPageForRescan(long pageId)
        {
            if (pageId > -1 && CurrentDocument.DefaultRenditionOfLatestRevision.Pages.Count > pageId)
            {
                CurrentDocument.SetPageRescanInfo(OnBaseUtility.ConvertToInt32(pageId), Batch.ScanQueue.ID, true, false);
            }

            Batch.MarkedForQaRescan = true;
        }

        /// <summary>
        /// Removes the current document from the working list and lowers both the total and
        /// unindexed batch counts by one.
        /// </summary>
        private Document removeCurrentDocument()
        {
            Document document = CurrentDocument;
            CoreDocuments.Remove(document);
            Batch.TotalDocuments--;
            Batch.UnindexedDocuments--;

            return document;
        }

        /// <summary>
        /// Drops the current document from the working list only; the batch counts and the progress
        /// stack are untouched. Returns the document that becomes current, or null when there was
        /// none.
        /// </summary>
        public Document SkipDocument()
        {
            Document document = CurrentDocument;
            if (document != null)
            {
                CoreDocuments.Remove(document);
                document = CurrentDocument;
            }

            return document;
        }

        private void startIndex()
        {
            if (_processState != ProcessState.Idle)
            {
                throw new InvalidOperationException("Invalid process state. Index process is not idle.");
            }

            if (Batch == null)
            {
                throw new InvalidOperationException("Batch not set on index process.");
            }

            // The start is logged before the documents are loaded.
            LogStartIndex(_session, this.Batch);

            // For a custom scan process the working list is not built here.
            if (!Batch.ScanQueue.CustomScanProcess)
            {
                CoreDocuments = new DocumentList();

                foreach (Document doc in Batch.Documents)
                {
                    // Each batch document gets a modify override held until the document-level
                    // clearances are reset.
                    var clearanceItem = _session.Security.OverrideDocumentPrivilegeChecks(doc.ID, DocumentPrivilege.DOC_PRIV_MODIFY);
                    GrantedDocumentLevelClearanceList.Add(clearanceItem);
                    CoreDocuments.Add(doc);
                }
            }

            _lockedBatch = Batch;

            _processState = ProcessState.Indexing;
        }

        /// <summary>
        /// Writes the start entry that matches the batch status, then always records the run in the
        /// batch process log, even for statuses that write no start entry.
        /// </summary>
        private void LogStartIndex(Session session, BatchScan batch)
        {
            switch (batch.Status)
            {
                case BatchStatus.Index:
                case BatchStatus.FinishedScanningManualIndexRequired:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_INDEX_STARTED, null, 0, 0);
                    break;
                case BatchStatus.IndexQueueWaitingSecondaryIndex:
                case BatchStatus.SecondaryIndexInProgress:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_SECONDARY_INDEX_STARTED, null, 0, 0);
                    break;
                case BatchStatus.IndexDocSetWaitingSecondaryIndex:
                case BatchStatus.SecondaryIndexDocSetInProgress:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.RE_INDEX_STARTED, null, 0, 0);
                    break;
                case BatchStatus.QAIndexDocSetWaitingSecondaryIndex:
                case BatchStatus.QASecondaryIndexDocSetInProgress:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANAGER_RESOLUTION_STARTED, null, 0, 0);
                    break;
                case BatchStatus.Custom:
                    LogCustomStartIndexEntry(batch, StatusStep.Settings.ActionSettings);
                    break;
            }

            BatchScanDataAccess da = new BatchScanDataAccess(session);
            da.LogIndexProcessInBatchProcessLog(batch);
        }

        /// <summary>
        /// PerformSecondaryIndexing takes precedence over ReIndex; with neither, a plain manual
        /// index start is logged.
        /// </summary>
        private void LogCustomStartIndexEntry(BatchScan batch, List<long> actionSettings)
        {
            if (actionSettings.Contains((long)BatchDocumentAction.PerformSecondaryIndexing))
            {
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_SECONDARY_INDEX_STARTED, null, 0, 0);
            }
            else if (actionSettings.Contains((long)BatchDocumentAction.ReIndex))
            {
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.RE_INDEX_STARTED, null, 0, 0);
            }
            else
            {
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_INDEX_STARTED, null, 0, 0);
            }
        }

        /// <summary>
        /// Ends the session: copies the stack items to the log list, commits the stack, writes the
        /// completion entry and resets the cursor, append target, working list and state. Throws
        /// when not indexing, when there is no batch or when no batch was locked.
        /// </summary>
        public void StopIndex()
        {
            if (_processState != ProcessState.Indexing)
            {
                throw new InvalidOperationException("Invalid process state. Index process is not active.");
            }

            if (Batch == null)
            {
                throw new InvalidOperationException("Batch not set on index process.");
            }

            if (_lockedBatch == null)
            {
                throw new InvalidOperationException("Invalid object state. No locked batch exists.");
            }

            // The items are copied before the commit so they are still counted in the completion
            // entry.
            List<IndexingProgressItem> linqList = _progressStack.ToList();
            if (linqList != null)
            {
                _progressStackLogList.AddRange(linqList);
            }

            _progressStack.CommitChanges();

            LogStopIndex(Session, Batch, _progressStackLogList);

            _processState = ProcessState.Idle;

            _lockedBatch = null;
            CoreDocuments = null;
            _currentIndex = -1;
            _lastIndexedDocument = null;
        }

        /// <summary>
        /// Before the regular close, may route the batch to another status. Each successful route
        /// sets transition to false so CloseAndTransition does not transition again. Example: a
        /// batch marked for QA rescan that moves to QARescan closes with transition false. Custom
        /// scan processes and calls with transition false skip the routing.
        /// </summary>
        public BatchStatus CloseAndTransitionIndex(bool transition, bool keepDocsAvailable)
        {
            if (!Batch.ScanQueue.CustomScanProcess && transition)
            {
                if (Batch.MarkedForQaRescan)
                {
                    transition = !Routing.ScanProcessManager.TryTransitionBatchToStatus(Session, Batch, BatchStatus.QARescan);
                }
                else if (Batch.MarkedForManagerResolution && !Batch.Documents.Any<Document>(doc => doc.Status == DocumentStatus.Unindexed))
                {
                    transition = !Routing.ScanProcessManager.TryTransitionBatchToStatus(Session, Batch, BatchStatus.ManagerResolution);
                }
                else if (Batch.Status == BatchStatus.IndexDocSetWaitingSecondaryIndex || Batch.Status == BatchStatus.SecondaryIndexDocSetInProgress)
                {
                    // With JalbevanReindexLogic on, the batch transitions only when documents need
                    // not stay available, and is then flagged as re-index completed.
                    if (Batch.ScanQueue != null && Batch.ScanQueue.JalbevanReindexLogic)
                    {
                        transition = !keepDocsAvailable;
                        if (transition)
                            Batch.ReIndexCompleted = true;
                    }
                }
                else if (Batch.Status == BatchStatus.QAIndexDocSetWaitingSecondaryIndex
                    || Batch.Status == BatchStatus.QASecondaryIndexDocSetInProgress)
                {
                    // Routed to reverification only when QA re-indexing is done and the queue asks
                    // for reindexed documents to be reverified.
                    if (Batch.IsQAReIndexingDone() && Batch.ScanQueue != null && Batch.ScanQueue.ReverifyReindexedDocuments)
                    {
                        transition = !Routing.ScanProcessManager.TryTransitionBatchToStatus(Session, Batch, BatchStatus.ReverificationForReIndex);
                    }
                }
            }

            return CloseAndTransition(transition);
        }

        /// <summary>
        /// Totals documents and pages from the logged items and writes the completion entry
        /// matching the batch status. Deleted documents add one document and their page count,
        /// deleted pages add one page, AppendDocument items reload the indexed document and add it
        /// and its pages. IndexDocument items add nothing themselves.
        /// </summary>
        private void LogStopIndex(Session session, BatchScan batch, IEnumerable<IndexingProgressItem> itemsToLog)
        {
            long totalDocuments = 0;
            long totalPages = 0;
            // Used only to tell whether an append target was itself indexed during the session.
            var indexedItems = itemsToLog
                .Where(x => x.UndoType == IndexingProgressItem.ProgressTypes.IndexDocument)
                .ToReadOnlyCollection();

            if (itemsToLog != null)
            {
                foreach (IndexingProgressItem itemToLog in itemsToLog)
                {
                    switch (itemToLog.UndoType)
                    {
                        case IndexingProgressItem.ProgressTypes.DeleteDocument:
                        {
                            if (itemToLog.DeletedDocument != null)
                            {
                                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                                    {
                                        DocumentPrivilege.DOC_PRIV_EXPORT,
                                        DocumentPrivilege.DOC_PRIV_PRINT
                                    }))
                                {
                                    totalPages += GetPageCountForDocument(itemToLog.DeletedDocument, session);
                                }
                                totalDocuments++;
                            }
                        }
                            break;
                        //DELETE PAGE
                        case IndexingProgressItem.ProgressTypes.DeletePage:
                        {
                            if (itemToLog.DeletedPage != null)
                            {
                                totalPages++;
                            }
                        } 
                            break;
                        case IndexingProgressItem.ProgressTypes.AppendDocument:
                        {
                            //Is indexed Document null?
                            if (itemToLog.IndexedDocument != null)
                            {
                                Document doc = Document.FromID(session, itemToLog.IndexedDocument.ID);
                                if (doc != null)
                                {
                                    totalDocuments++;
                                    using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                                    {
                                        DocumentPrivilege.DOC_PRIV_EXPORT,
                                        DocumentPrivilege.DOC_PRIV_PRINT
                                    }))
                                    {
                                        totalPages += GetPageCountForDocument(doc, session);
                                    }
                                }
                            }
                        }
                            break;
                        case IndexingProgressItem.ProgressTypes.AppendPages:
                        {
                            //Indexed Document Exists ?
                            if (itemToLog.IndexedDocument != null)
                            {
                                // Appended pages count only when the target was not indexed in the
                                // session. Example: after indexing D and appending a 3-page
                                // document to it, nothing is added for the append.
                                if ((itemToLog.AppendedDocument != null) && 
                                    !indexedItems.Any(x => x.IndexedDocument.ID == itemToLog.IndexedDocument.ID))
                                {
                                    //If not, just add the changed page count.
                                    totalPages += GetPageCountForDocument(itemToLog.AppendedDocument, session);
                                }
                            }
                        }
                            break;
                    }
                }
            }

            switch (batch.Status)
            {
                case BatchStatus.Index:
                case BatchStatus.FinishedScanningManualIndexRequired:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_INDEX_COMPLETED, null, totalDocuments,
                        totalPages);
                    break;
                case BatchStatus.IndexQueueWaitingSecondaryIndex:
                case BatchStatus.SecondaryIndexInProgress:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_SECONDARY_INDEX_COMPLETED, null,
                        totalDocuments,
                        totalPages);
                    break;
                case BatchStatus.IndexDocSetWaitingSecondaryIndex:
                case BatchStatus.SecondaryIndexDocSetInProgress:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.RE_INDEX_COMPLETED, null, totalDocuments,
                        totalPages);
                    break;
                case BatchStatus.QAIndexDocSetWaitingSecondaryIndex:
                case BatchStatus.QASecondaryIndexDocSetInProgress:
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANAGER_RESOLUTION_COMPLETED, null,
                        totalDocuments,
                        totalPages);
                    break;
                case BatchStatus.Custom:
                    LogCustomStopIndexEntry(batch, StatusStep.Settings.ActionSettings, totalDocuments,
                        totalPages);
                    break;
            }
        }

        /// <summary>
        /// Same precedence as LogCustomStartIndexEntry, carrying the totals.
        /// </summary>
        private void LogCustomStopIndexEntry(BatchScan batch, List<long> actionSettings, long totalDocuments, long totalPages)
        {
            if (actionSettings.Contains((long)BatchDocumentAction.PerformSecondaryIndexing))
            {
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_SECONDARY_INDEX_COMPLETED, null, totalDocuments, totalPages);
            }
            else if (actionSettings.Contains((long)BatchDocumentAction.ReIndex))
            {
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.RE_INDEX_COMPLETED, null, totalDocuments, totalPages);
            }
            else
            {
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.MANUAL_INDEX_COMPLETED, null, totalDocuments, totalPages);
            }
        }

        /// <summary>
        /// PDF renditions are asked for their page count; other renditions count their page list.
        /// </summary>
        private long GetPageCountForDocument(Document doc, Session session)
        {
            Rendition defaultRendition = doc.DefaultRenditionOfLatestRevision;
            if (defaultRendition.FileTypeID == (long)Meldanix.FileTypes.PDF)
            {
                return defaultRendition.GetPageCount(session);
            }

            return defaultRendition.Pages.LongCount();
        }

        /// <summary>
        /// Refused while the batch waits for or is in secondary indexing; otherwise pops and
        /// reverses the latest action and returns its item.
        /// </summary>
        public IndexingProgressItem Undo()
        {
            BatchStatus batchStatus = BatchStatus.None;
            if (Batch != null)
            {
                batchStatus = Batch.Status;
            }
            if (BatchStatus.IndexQueueWaitingSecondaryIndex == batchStatus
                || BatchStatus.SecondaryIndexInProgress == batchStatus)
            {
                throw new InvalidOperationException("Unable to undo operations when batch is either awaiting secondary index or secondary index in progress.");
            }

            return _progressStack.Undo();
        }

        /// <summary>
        /// Stores doc with the given status as a reindexing update that is not committed. When
        /// storeDocProps is null, defaults are built from the scan queue's auto-folder, workflow
        /// and keyword logging settings. With a batch, the document's own keyword records are
        /// stored with it.
        /// </summary>
        public static void UpdateDocument(Document doc, Meldanix.DocumentStatus docStatus, BatchScan batch, DocumentStorageProperties storeDocProps)
        {
            // The indexing user is recorded only outside QA statuses, so QA work keeps the earlier
            // user ID.
            if (!batch.IsBatchInQAStatus())
            {
                doc.UserID = doc.Session.User.ID;
            }
            doc.Status = docStatus;

            using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
            {
                DocumentPrivilege.DOC_PRIV_EXPORT,
                DocumentPrivilege.DOC_PRIV_PRINT
            }))
            {
                DocumentPageList foundPages = doc.DefaultRenditionOfLatestRevision.Pages;
            }

            if (storeDocProps == null)
            {
                storeDocProps = new DocumentStorageProperties();
                storeDocProps.DocumentProperties.DocumentStatus = docStatus;
                
                if (batch != null)
                {
                    ScanQueue queue = batch.ScanQueue;
                    if (!queue.AutoFolder)
                    {
                        storeDocProps.StorageOptions |= StorageOptions.SkipAutoFoldering;
                    }

                    if (!queue.InitiateWorkflow)
                    {
                        storeDocProps.StorageOptions |= StorageOptions.SkipWorkflow;
                    }

                    if (!queue.LogKeywordModifications)
                    {
                        storeDocProps.StorageOptions |= StorageOptions.SkipKeywordLogging;
                    }

                    storeDocProps.StorageOptions |= StorageOptions.SkipMeditech;
                }
            }
            
            // These four settings overwrite whatever the caller's properties held.
            storeDocProps.DocumentProperties.DocumentStatus = docStatus;
            storeDocProps.DocumentProperties.StorageType = StorageType.Update;
            storeDocProps.DocumentProperties.ReindexDocument = true;
            storeDocProps.DocumentProperties.CommitDocument = false;

            if (batch != null)
            {
                storeDocProps.BatchProperties.ScanQueue = batch.ScanQueue;
                storeDocProps.KeywordProperties.KeywordRecords = doc.KeywordRecords;
                storeDocProps.KeywordProperties.StoreKeysetData = (batch.ScanQueue != null && batch.ScanQueue.StoreKeywordSetData);
            }

            StorageHandler.StoreDocument(doc.Session, doc, storeDocProps);
        }

        /// <summary>
        /// Restarts the cursor at the first document, adds itemnum to the working list if it is
        /// missing, then walks forward; true means the cursor now rests on that document. An Active
        /// target is passed over by the walk, so it yields false.
        /// </summary>
        public bool SetCurrentIndex(long itemnum)
        {
            Document doc = GetFirstDocument();

            if (!CoreDocuments.Contains(Document.FromID(this.Session, itemnum)))
            {
                AddCoreDocument(itemnum);
            }

            // doc was taken before the document could be added, so an empty list still returns
            // false.
            if (doc == null)
            {
                return false;
            }

            do
            {
                if (doc.ID == itemnum)
                {
                    return true;
                }

                doc = GetNextDocument();
            } while (doc != null);

            return false;
        }

        /// <summary>
        /// Lets a caller choose which document the next AppendPages adds to.
        /// </summary>
        public void SetAppendTargetDoc(Document appendTargetDoc)
        {
            _lastIndexedDocument = appendTargetDoc;
        }

        public void RefreshCurrentDocument()
        {
            CurrentDocument.Refresh();
        }

        /// <summary>
        /// Rebuilds the working list from the batch, limited to the batch document set's IDs when a
        /// set exists, with fresh modify overrides. The cursor is not reset.
        /// </summary>
        public void ReloadDocumentsInCurrentIndexProcess()
        {
            ResetDocumentLevelClearanceList();
            CoreDocuments.Clear();
            _lastIndexedDocument = null;

            if (BatchDocumentSet != null)
            {
                var batchDocIDs = BatchDocumentSet.GetDocuments(Session).Select(doc => doc.DocumentID).ToReadOnlyCollection();
                foreach (Document doc in Batch.Documents)
                {
                    if (batchDocIDs.Contains(doc.ID))
                    {
                        var clearanceItem = _session.Security.OverrideDocumentPrivilegeChecks(doc.ID, DocumentPrivilege.DOC_PRIV_MODIFY);
                        GrantedDocumentLevelClearanceList.Add(clearanceItem);
                        CoreDocuments.Add(doc);
                    }  
                }
            }
            else
            {
                foreach (Document doc in Batch.Documents)
                {
                    var clearanceItem = _session.Security.OverrideDocumentPrivilegeChecks(doc.ID, DocumentPrivilege.DOC_PRIV_MODIFY);
                    GrantedDocumentLevelClearanceList.Add(clearanceItem);
                    CoreDocuments.Add(doc);
                }
            }
        }

        /// <summary>
        /// Same as the first half of StopIndex: copies the stack items for the final counts, then
        /// commits.
        /// </summary>
        public void CommitChangesMadeInCurrentIndexProcess()
        {
            List<IndexingProgressItem> linqList = _progressStack.ToList();
            if (linqList != null)
            {
                _progressStackLogList.AddRange(linqList);
            }
            _progressStack.CommitChanges();
        }

        public override DocumentList GetProcessDocuments()
        {
            // Each call adds another metadata-modify override to the process-level list.
            IDisposable clearanceListItem = _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.DOC_PRIV_QA_METADATA_MODIFY);
            GrantedProcessLevelClearanceList.Add(clearanceListItem);
            return CoreDocuments;
        }

        /// <summary>
        /// A custom process is valid only when its document set has a status step and the step's
        /// action matches; otherwise the batch must be in an indexing status.
        /// </summary>
        public override bool IsValidStatus(BatchDocumentAction action)
        {
            if (IsCustomProcess)
            {
                if (BatchDocumentSet == null || BatchDocumentSet.StatusStep == null || StatusStep.Action != action)
                    return false;
                else
                    return true;
            }
            else
                return IsBatchInIndexingStatus();
        }

        /// <summary>
        /// True for the index, secondary index and re-index statuses; the QA document set statuses
        /// return false.
        /// </summary>
        private bool IsBatchInIndexingStatus()
        {
            var status = Batch?.Status;
            if (status != null)
            {
                var value = status.GetValueOrDefault();
                switch (value)
                {
                    case BatchStatus.Index:
                    case BatchStatus.FinishedScanningManualIndexRequired:
                    case BatchStatus.IndexQueueWaitingSecondaryIndex:
                    case BatchStatus.SecondaryIndexInProgress:
                    case BatchStatus.IndexDocSetWaitingSecondaryIndex:
                    case BatchStatus.SecondaryIndexDocSetInProgress:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A custom process compares status step IDs and ignores status; any other process compares
        /// the batch status only.
        /// </summary>
        public bool IsBatchStatusEqual(BatchStatus status, long statusStepID)
        {
            if (IsCustomProcess)
            {
                if (BatchDocumentSet == null || BatchDocumentSet.StatusStepID != statusStepID)
                    return false;
                else
                    return true;
            }
            else
                return Batch.Status == status;
        }

        /// <summary>
        /// The getter can move the cursor: an index past the end is clamped to the last entry and
        /// an Active document sends it forward, then backward. Example: three documents and cursor
        /// 5 after removals gives index 2.
        /// </summary>
        public Document CurrentDocument
        {
            get
            {
                Document doc = null;
                if ((_currentIndex != -1) && (CoreDocuments.Count != 0))
                {
                    if (_currentIndex > (CoreDocuments.Count - 1))
                    {
                        _currentIndex = (CoreDocuments.Count - 1);
                    }

                    doc = CoreDocuments[OnBaseUtility.ConvertToInt32(_currentIndex)];
                    if (doc.Status == DocumentStatus.Active)
                    {
                        doc = GetNextDocument();
                    }

                    if (doc == null)
                    {
                        doc = GetPrevDocument();
                    }
                }

                return doc;
            }
        }

        public long CurrentIndex
        {
            get { return _currentIndex; }
            // No range check; CurrentDocument clamps the value when it is next read.
            set { _currentIndex = value; }
        }

        /// <summary>
        /// Same list object as CoreDocuments, so inserting into it changes the working list.
        /// </summary>
        public DocumentList Documents
        {
            get { return CoreDocuments; }
        }

        /// <summary>
        /// Builds a fresh snapshot of counts, current document and which actions are allowed now.
        /// Outside the secondary index statuses, CanAppendPages needs image first pages on both the
        /// append target and the current document, and CanUndo needs a non-empty stack.
        /// </summary>
        public IndexProcessProperties State
        {
            get
            {
                Guard.VerifyArgumentNotNull(Batch, "_batch");

                IndexProcessProperties ips = new IndexProcessProperties();
                ips.UnindexedDocuments = Batch.UnindexedDocuments;
                ips.BatchID = Batch.ID;
                ips.BatchStatus = Batch.Status;

                Document currentDocument = CurrentDocument;
                if (currentDocument != null)
                {
                    ips.CurrentDocumentID = currentDocument.ID;
                }

                ips.TotalDocuments = Batch.TotalDocuments;
                ips.ProcessState = _processState;

                if ((_lastIndexedDocument != null) && (ips.BatchStatus != BatchStatus.IndexQueueWaitingSecondaryIndex
                                                        && ips.BatchStatus != BatchStatus.SecondaryIndexInProgress))
                {
                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                    {
                        DocumentPrivilege.DOC_PRIV_EXPORT,
                        DocumentPrivilege.DOC_PRIV_PRINT
                    }))
                    {
                        if ((_lastIndexedDocument.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.DTImage)
                            && (currentDocument != null)
                            && (currentDocument.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.DTImage))
                        {
                            ips.CanAppendPages = true;
                        }
                    }
                }

                if ((_progressStack.Count > 0) && (ips.BatchStatus != BatchStatus.IndexQueueWaitingSecondaryIndex
                                                        && ips.BatchStatus != BatchStatus.SecondaryIndexInProgress))
                {
                    ips.CanUndo = true;
                }

                if (_currentIndex != -1)
                {
                    // GetNextDocument and GetPrevDocument move the cursor, so it is saved and
                    // restored after each probe.
                    long saveIndex = _currentIndex;
                    Document nextDoc = GetNextDocument();
                    if (nextDoc != null)
                    {
                        ips.NextDocument = true;
                    }

                    _currentIndex = saveIndex;
                    nextDoc = GetPrevDocument();
                    if (nextDoc != null)
                    {
                        ips.PreviousDocument = true;
                    }

                    _currentIndex = saveIndex;
                }

                if ((Batch.UnindexedDocuments > 1) && (ips.BatchStatus != BatchStatus.IndexQueueWaitingSecondaryIndex
                                                        && ips.BatchStatus != BatchStatus.SecondaryIndexInProgress))
                {
                    ips.SkipDocument = true;
                }

                return ips;
            }
        }

        /// <summary>
        /// A batch document set answers from its status step's action settings, otherwise the scan
        /// queue's setting is used; a missing step setting or queue gives false.
        /// </summary>
        public bool IsBringAppendTargetToBatchSet
        {
            get
            {
                if (BatchDocumentSet != null)
                {
                    if (BatchDocumentSet.StatusStep?.Settings == null)
                        return false;
                    else
                        return BatchDocumentSet.StatusStep.Settings.ActionSettings.Contains((long)Meldanix.Common.Core.BatchDocumentAction.BringAppendTargetToBatch);
                }
                else
                {
                    if (Batch.ScanQueue == null)
                        return false;
                    else
                        return Batch.ScanQueue.BringAppendTargetToBatch;
                }
            }
        }

        public object SessionObject
        {
            get { return _session;  }
            // The value is cast with as, so any object that is not a Session sets the session to
            // null.
            set { _session = value as Session; }
        }

        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// Stops indexing first when still active, so the completion entry is written, then
        /// disposes the base.
        /// </summary>
        public override void Dispose()
        {
            dispose(true);
            base.Dispose();
            GC.SuppressFinalize(this);
        }

        private void dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // managed resources
                    if (_processState != ProcessState.Idle)
                    {
                        // Commits the stack and writes the completion entry just as an explicit
                        // StopIndex would.
                        StopIndex();
                    }

                    _progressStack.Dispose();
                }
            }
        }
    }
}
