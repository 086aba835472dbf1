/*
 * Records one reversible indexing step so that it can later be made permanent with CommitChanges
 * or reverted with Undo. UndoType picks the kind of step. The caller must set the properties that
 * kind needs before calling either method: the affected documents or page, the IndexProcess that
 * owns the batch, a Bookmark position and, for appends, the page placement. Commit purges
 * documents, stores the indexed document, removes a page from the platters, or flags the batch for
 * rescan. Undo puts documents and pages back at the Bookmark position, resets status and batch
 * counters, and then reverts every log entry in OriginalLogItems.
 */
using System;
using System.Collections.Generic;

using Meldanix;
using Meldanix.Core.Audit;
using Meldanix.Core.PlatterManagement;
using Meldanix.Common;
using Meldanix.Types;
using Factory = Meldanix.Core.PlatterManagement.Factory;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Both overrides branch on the same field, so one instance describes exactly one step, and
    /// both methods read the same properties.
    /// </summary>
    public class IndexingProgressItem : ProgressItem
    {
        /// <summary>
        /// Exposed as UndoType. Left at Undefined, CommitChanges does nothing and Undo only replays
        /// OriginalLogItems.
        /// </summary>
        private ProgressTypes _progressType;
        /// <summary>
        /// A value of -1 means no position is recorded. For document steps it is an index into
        /// IndexProcess.Documents; for DeletePage it is a page index in the rendition.
        /// </summary>
        private long          _bookmark = -1;
        /// <summary>
        /// AppendPages uses AppendedDocument and IndexedDocument, DeleteDocument uses
        /// DeletedDocument, DeletePage uses DeletedDocument, IndexDocument uses IndexedDocument,
        /// and Undo of MarkDocumentForRescan uses DocumentMarkedForRescan.
        /// </summary>
        private Document      _appendedDocument,
                              _indexedDocument,
                              _deletedDocument,
                              _documentMarkedForRescan;
        private DocumentPage  _deletedPage;
        /// <summary>
        /// Supplies the Batch, its ScanQueue, the Documents list and CurrentIndex that commit and
        /// undo read and modify.
        /// </summary>
        private IndexProcess  _indexProcess;
        private Session       _session;
        private bool          _forceSkipAutoFoldering;
        private Rendition     _sourceRendition;

        public enum ProgressTypes : long
        {
            Undefined = 0,
            AppendPages = 1,
            DeleteDocument = 2,
            DeletePage = 3,
            IndexDocument = 4,
            MarkDocumentForRescan = 5,
            AppendDocument = 6,
        };

        /// <summary>
        /// Starting with an empty list lets Undo loop over OriginalLogItems without a null check,
        /// unless a caller later assigns null.
        /// </summary>
        public IndexingProgressItem(Session session)
        {
            _session = session;

            OriginalLogItems = new List<UndoableIndexingActionDocumentLogItem>();
        }

        public override void CommitChanges()
        {
            switch (_progressType)
            {
                // The append is made final by purging the source document whose pages were
                // appended and then storing IndexedDocument, which now holds those pages, as an
                // update.
                case ProgressTypes.AppendPages:
                    // Only AppendedDocument is checked for null here. IndexedDocument is read
                    // further down without a check.
                    Document commitedAppendedDocument = AppendedDocument;

                    if (commitedAppendedDocument == null)
                    {
                        throw new InvalidOperationException("Failed to commit document deletion changes.");
                    }
                    
                    // Delete the original document so as not to leave an orphaned record
                    Meldanix.PurgeFlags purgeFlags = Meldanix.PurgeFlags.All;
                    // The stacked using blocks keep both privilege overrides active only for the
                    // purge and dispose them as soon as it returns.
                    using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DmsAdmin))
                    using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.IgnoreDocumentLock))
                    {
                        Document.Purge(_session, commitedAppendedDocument, purgeFlags);
                    }

                    // After the purge the appended document no longer exists, so no reinsert
                    // position is kept.
                    _bookmark = -1;

                    StorageOptions storageOptions = StorageOptions.SkipWorkflow | StorageOptions.SkipMeditech;
 
                    if (IndexProcess.Batch != null)
                    {
                        // SkipAutoFoldering is added unless ForceSkipAutoFoldering is true and the
                        // queue's AutoFolder is also true. Force false gives skip; Force true with
                        // AutoFolder false gives skip; both true leaves foldering on. With no
                        // Batch, the flag is never added.
                        if (!ForceSkipAutoFoldering || !IndexProcess.Batch.ScanQueue.AutoFolder)
                        {
                            storageOptions |= StorageOptions.SkipAutoFoldering;
                        }
                    }

                    var storageProperties = new DocumentStorageProperties(); 
                    storageProperties.StorageOptions = storageOptions;
                    storageProperties.DocumentProperties.StorageType = StorageType.Update;
                          // Passes on the document's current committed state, so this store does
                          // not change whether it is committed.
                          storageProperties.DocumentProperties.CommitDocument = IndexedDocument.IsCommitted;
                          if (this.IndexProcess.Batch != null)
                          {
                              storageProperties.BatchProperties.ScanQueue = this.IndexProcess.Batch.ScanQueue;
                          }
                    // Runs after the purge, so the stored document is the only one left holding
                    // the appended pages.
                    StorageHandler.StoreDocument(_session, IndexedDocument, storageProperties);

                    break;

                // Deleting a document is only made final here; until then Undo can put
                // DeletedDocument back into the list.
                case ProgressTypes.DeleteDocument:
                    
                    Document commitedDeletedDocument = DeletedDocument;

                    if (commitedDeletedDocument == null)
                    {
                        throw new InvalidOperationException("Failed to commit document deletion changes.");
                    }
                    
                    Meldanix.PurgeFlags deleteDocumentPurgeFlags = Meldanix.PurgeFlags.All;
                    using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DmsAdmin))
                    using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.IgnoreDocumentLock))
                    {
                        Document.Purge(_session, commitedDeletedDocument, deleteDocumentPurgeFlags);
                    }

                    // Called only after the purge has completed, passing the owning batch.
                    BatchScan.CheckAndExecuteAwaitingCommitProcessor(_session, this.IndexProcess.Batch);
                    break;

                // All three references must be set even though only DeletedPage is passed on,
                // which keeps the same preconditions as the DeletePage branch of Undo.
                case ProgressTypes.DeletePage:
                    if (DeletedDocument == null)
                    {
                        throw new InvalidOperationException("Invalid object state. DeletedDocument not found.");
                    }

                    if (DeletedPage == null)
                    {
                        throw new InvalidOperationException("Invalid object state. DeletedPage not found.");
                    }

                    if (IndexProcess == null)
                    {
                        throw new InvalidOperationException("Invalid object state. IndexProcess not found.");
                    }

                    Factory.GetDelete(_session).DeletePageFromAllPlatters(DeletedPage, false);
                    break;

                // Marks the indexed document ReadyForCommit and stores it as a reindexing update
                // with CommitDocument left false.
                case ProgressTypes.IndexDocument:
                    if (IndexedDocument == null)
                    {
                        throw new InvalidOperationException("Invalid object state. IndexedDocument not found.");
                    }

                    if (IndexProcess == null)
                    {
                        throw new InvalidOperationException("Invalid object state. IndexProcess not found.");
                    }

                    var docCommitStorageProperties = new DocumentStorageProperties();
                    docCommitStorageProperties.StorageOptions = StorageOptions.SkipKeywordLogging | StorageOptions.SkipMeditech;

                    docCommitStorageProperties.DocumentProperties.DocumentStatus = Meldanix.DocumentStatus.ReadyForCommit;

                    ScanQueue scanQueue = IndexProcess.Batch.ScanQueue;
                    
                    // AutoFolder false on the queue adds SkipAutoFoldering. Unlike the append
                    // branch, ForceSkipAutoFoldering is not read here.
                    if (scanQueue.AutoFolder == false)
                    {
                        docCommitStorageProperties.StorageOptions |= StorageOptions.SkipAutoFoldering;
                    }

                    // Workflow is skipped for custom scan processes even when InitiateWorkflow is
                    // true; otherwise it is skipped only when InitiateWorkflow is false.
                    if (scanQueue.CustomScanProcess || (scanQueue.InitiateWorkflow == false))
                    {
                        docCommitStorageProperties.StorageOptions |= StorageOptions.SkipWorkflow;
                    }

                    docCommitStorageProperties.DocumentProperties.StorageType = StorageType.Update;
                    docCommitStorageProperties.DocumentProperties.ReindexDocument = true;
                    docCommitStorageProperties.DocumentProperties.CommitDocument = false;
                    docCommitStorageProperties.BatchProperties.ScanQueue = this.IndexProcess.Batch.ScanQueue;
                    // Stores through the document's own Session rather than the session this item
                    // was built with.
                    StorageHandler.StoreDocument(IndexedDocument.Session, IndexedDocument, docCommitStorageProperties);
                    break;

                    // Committing a rescan mark only flags the batch; DocumentMarkedForRescan is
                    // not read on this path.
                    case ProgressTypes.MarkDocumentForRescan:
                    this.IndexProcess.Batch.MarkedForQaRescan = true;
                    break;
            }
        }

        /// <summary>
        /// Reverses the recorded step; each branch except MarkDocumentForRescan first checks that
        /// its required references are set and throws InvalidOperationException if they are not.
        /// </summary>
        public override void Undo()
        {
            switch (_progressType)
            {
                case ProgressTypes.AppendPages:
                    if (AppendedDocument == null)
                    {
                        throw new InvalidOperationException("Failed to undo operation.  Undo not supported in current context.");
                    }

                    // Restore document from Documents to which it was previously removed.
                    if (Bookmark > IndexProcess.Documents.Count - 1)
                    {
                        // If the Bookmark lies past the end of the list, the document is appended
                        // and Bookmark moves to its real index. Example: 3 documents and Bookmark
                        // 5 gives 5 > 2, so the document is added at index 3 and Bookmark becomes
                        // 3.
                        IndexProcess.Documents.Add(AppendedDocument);
                        Bookmark = this.IndexProcess.Documents.Count - 1;
                    }
                    else
                    {
                        IndexProcess.Documents.Insert(OnBaseUtility.ConvertToInt32(Bookmark), AppendedDocument);
                    }

                    // These placeholders are replaced inside the override block below, because
                    // reading the page lists needs the page add and remove privileges.
                    DocumentPageList addedPages = new DocumentPageList();
                    DocumentPageList totalPages = new DocumentPageList();

                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> {DocumentPrivilege.RemovePagesFromDocument, DocumentPrivilege.AddPagesToDocument}))
                    {
                        addedPages = AppendedDocument.DefaultRenditionOfLatestRevision.Pages;
                        totalPages = IndexedDocument.DefaultRenditionOfLatestRevision.Pages;
                    }

                    // Both counts are taken before any deletion, so the ranges below come from the
                    // sizes as they were right after the append.
                    long numAddedPages = addedPages.Count;
                    long totalNumPages = totalPages.Count;
                    using (totalPages.WritableContext())
                    {
                        using (_session.Security.OverrideDocumentTypeOverwriteConfiguration())
                        {
                            // Delete all pages in the indexed document that were appended
                            if (AppendBeginning)
                            {
                                PageRangeSet range = new PageRangeSet();
                                // Appended pages occupy the first positions. Example: 3 added
                                // pages gives the range 0 to 2.
                                range.AddRange(0, numAddedPages - 1);
                                // This branch lifts client-level privileges, while the
                                // end-of-document branch lifts document-type privileges.
                                using (_session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> { ClientPrivilege.DeletePagesFromDocument, ClientPrivilege.AddPagesToDocument }))
                                {
                                    StorageHandler.DeletePagesFromRendition(_session, IndexedDocument.DefaultRenditionOfLatestRevision, range, IndexProcess.Batch.ScanQueue);
                                }
                            }
                            else // Delete the appended pages at the end of the indexed document.
                            {
                                PageRangeSet range = new PageRangeSet();
                                // Appended pages are the last ones. Example: 10 total pages and 3
                                // added gives the range 7 to 9.
                                range.AddRange(totalNumPages - numAddedPages, totalNumPages-1);
                                using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RemovePagesFromDocument, DocumentPrivilege.AddPagesToDocument }))
                                {
                                    StorageHandler.DeletePagesFromRendition(_session, IndexedDocument.DefaultRenditionOfLatestRevision, range, IndexProcess.Batch.ScanQueue);
                                }
                            }
                        }
                    }

                    // The target document's batch is restored only when the process brings append
                    // targets into the batch, and it is saved only if the ID actually changed.
                    if (IndexProcess.IsBringAppendTargetToBatchSet)
                    {
                        if (IndexedDocument.BatchID != OriginalBatchIDOfTargetDocument)
                        {
                             IndexedDocument.BatchID = OriginalBatchIDOfTargetDocument;
                             IndexedDocument.Save();
                        }
                    }

                    // Uses Bookmark after any adjustment above, so the cursor lands on the
                    // reinserted document.
                    this.IndexProcess.CurrentIndex = this.Bookmark;

                    // Each counter goes up by one, since the appended document is back in the
                    // batch as an unindexed document.
                    this.IndexProcess.Batch.UnindexedDocuments++;
                    this.IndexProcess.Batch.TotalDocuments++;
                    
                    // Clearing the bookmark after use means a second Undo on this item would not
                    // reuse the old position.
                    Bookmark = -1;

                    break;

                // Uses the same reinsert logic as AppendPages, but Bookmark is not cleared
                // afterwards.
                case ProgressTypes.DeleteDocument:
                    if (DeletedDocument == null)
                    {
                        throw new InvalidOperationException("Failed to perform undo operation.  No deleted document.");
                    }

                    // Restore document from Documents to which it was previously removed.
                    if (Bookmark > IndexProcess.Documents.Count - 1)
                    {
                        IndexProcess.Documents.Add(DeletedDocument);
                        Bookmark = this.IndexProcess.Documents.Count - 1;
                    }
                    else
                    {
                        IndexProcess.Documents.Insert(OnBaseUtility.ConvertToInt32(Bookmark), DeletedDocument);
                    }

                    // The cursor follows the restored document, using Bookmark as possibly
                    // adjusted above.
                    this.IndexProcess.CurrentIndex = this.Bookmark;

                    this.IndexProcess.Batch.UnindexedDocuments++;
                    this.IndexProcess.Batch.TotalDocuments++;
                    break;

                // Restores the deleted page by overwriting the rendition with a page-based editor;
                // a rendition that is not page-based makes the cast yield null, and the branch
                // then throws.
                case ProgressTypes.DeletePage:
                    if (DeletedDocument == null)
                    {
                        throw new InvalidOperationException("Invalid object state.  DeletedDocument not found.");
                    }

                    if (DeletedPage == null)
                    {
                        throw new InvalidOperationException("Invalid object state.  DeletedPage not found.");
                    }

                    if (IndexProcess == null)
                    {
                        throw new InvalidOperationException("Invalid object state.  IndexProcess not found.");
                    }

                    using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RemovePagesFromDocument, DocumentPrivilege.AddPagesToDocument }))
                    {
                        Rendition rendition = DeletedDocument.DefaultRenditionOfLatestRevision;
                        DocumentPageList renditionPages = rendition.Pages;
                        using (ImageDocumentEditor editor = rendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as ImageDocumentEditor)
                        {
                            if (editor == null)
                            {
                                throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based", rendition.ID, rendition.DocumentID));
                            }
                            // Every storage side step is skipped, so restoring the page only
                            // rewrites the rendition.
                            editor.StorageOptions = StorageOptions.SkipAll;
                            editor.BatchProperties.ScanQueue = IndexProcess.Batch.ScanQueue;

                            // Bookmark is used as a page index here. Example: 4 pages and Bookmark
                            // 6 gives 6 > 3, so the page is restored at index 4, the end.
                            if (Bookmark > renditionPages.Count - 1)
                            {
                                editor.RestorePage((int)rendition.Pages.Count, DeletedPage);
                            }
                            else
                            {
                                editor.RestorePage((int)Bookmark, DeletedPage);
                            }

                            // Nothing changes in the rendition until Execute runs; disposing the
                            // editor without calling it discards the restore.
                            editor.Execute();
                        }
                    }

                    break;

                // Undoing an index sets the document back to Default status and counts it as
                // unindexed again. TotalDocuments is unchanged because the document never left the
                // batch.
                case ProgressTypes.IndexDocument:
                    if (IndexedDocument == null)
                    {
                        throw new InvalidOperationException("Invalid object state. IndexedDocument not found.");
                    }

                    if (IndexProcess == null)
                    {
                        throw new InvalidOperationException("Invalid object state. IndexProcess not found.");
                    }

                    IndexedDocument.Status = Meldanix.DocumentStatus.Default;
                    IndexedDocument.Save();
                        this.IndexProcess.Batch.UnindexedDocuments++;
                    break;

                    case ProgressTypes.MarkDocumentForRescan:
                    // Clears the mark on the document for the batch's queue, in contrast to
                    // commit, which only set a batch flag.
                    DocumentMarkedForRescan.MarkDocumentForRescan(IndexProcess.Batch.ScanQueue.ID, false, false);
                    break;
            }

            // call Undo on any logs that were created as a result of the action.
            foreach (UndoableIndexingActionDocumentLogItem item in OriginalLogItems)
            {
                // Runs after every branch, including Undefined, but is skipped if a branch threw.
                item.LogUndo();
            }
        }

        public Document AppendedDocument
        {
            get
            {
                return _appendedDocument;
            }

            set
            {
                _appendedDocument = value;
            }
        }

        public Document DocumentMarkedForRescan
        {
            get
            {
                return _documentMarkedForRescan;
            }

            set
            {
                _documentMarkedForRescan = value;
            }
        }

        public Rendition SourceRendition
        {
            get
            {
                return _sourceRendition;
            }

            set
            {
                _sourceRendition = value;
            }
        }

        /// <summary>
        /// Set by the caller when the step is recorded; Undo may overwrite it with the real insert
        /// index and reset it to -1.
        /// </summary>
        public long Bookmark
        {
            get
            {
                return _bookmark;
            }

            set
            {
                _bookmark = value;
            }
        }

        public Document DeletedDocument
        {
            get
            {
                return _deletedDocument;
            }

            set
            {
                _deletedDocument = value;
            }
        }

        public DocumentPage DeletedPage
        {
            get
            {
                return _deletedPage;
            }

            set
            {
                _deletedPage = value;
            }
        }

        public Document IndexedDocument
        {
            get
            {
                return _indexedDocument;
            }

            set
            {
                _indexedDocument = value;
            }
        }

        public IndexProcess IndexProcess
        {
            get
            {
                return _indexProcess;
            }

            set
            {
                _indexProcess = value;
            }
        }

        /// <summary>
        /// Despite the name, this also picks the branch that CommitChanges takes.
        /// </summary>
        public ProgressTypes UndoType
        {
            get
            {
                return _progressType;
            }

            set
            {
                _progressType = value;
            }
        }

        /// <summary>
        /// Read only by the AppendPages branch of CommitChanges.
        /// </summary>
        public bool ForceSkipAutoFoldering
        {
            get
            {
                return _forceSkipAutoFoldering;
            }

            set
            {
                _forceSkipAutoFoldering = value;
            }
        }
        /// <summary>
        /// Read only by the AppendPages branch of Undo; it must match where the pages were actually
        /// placed, or the wrong page range is deleted.
        /// </summary>
        private bool _appendBeginning;
        /// <summary>
        /// Determines whether or not to append to the beginning or the end of the document.
        /// </summary>
        public bool AppendBeginning
        {
            get
            {
                return _appendBeginning;
            }

            set
            {
                _appendBeginning = value;
            }
        }

        /// <summary>
        /// We need to store the original batch id of the target document so that
        /// on undo we could revert to the original state.
        /// </summary>
        public long OriginalBatchIDOfTargetDocument
        {
            get
            {
                return _originalBatchIDOfTargetDocument;
            }
            set
            {
                _originalBatchIDOfTargetDocument = value;
            }
        }

        /// <summary>
        /// Undoable logs that were logged as a result of performing an indexing action that need to be reverted back as
        /// a result of an undo operation.
        /// </summary>
        public List<UndoableIndexingActionDocumentLogItem> OriginalLogItems { get; set; }

        /// <summary>
        /// Defaults to 0 until set; Undo of an append writes it back only when it differs from the
        /// document's current batch ID.
        /// </summary>
        private long _originalBatchIDOfTargetDocument;
    }
}
