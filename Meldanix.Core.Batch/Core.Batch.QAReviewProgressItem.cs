/*
 * Records one QA review action on a batch document so that it can later be reversed with Undo or
 * made permanent with CommitChanges. The constructor captures the review's current document ID,
 * and the caller then fills the properties the action type needs, such as the previous status, the
 * deleted page and its index, the deleted or target document, the append position and the original
 * batch. Undo and CommitChanges both find the affected document by that ID in the review process's
 * document list and then switch on ProgressType. Undo restores status, pages, list membership or
 * batch assignment, then reverses every collected log item. CommitChanges applies the lasting
 * effect: marks, purges or storing an appended document.
 */
using Meldanix.Core.Audit;
using Meldanix.Core.PlatterManagement;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Batch
{
	public class QAReviewProgressItem : ProgressItem
	{
		/// <summary>
		/// None is the default value of the field and matches no case in either switch, so for it
		/// Undo only replays the log undos and CommitChanges does nothing.
		/// </summary>
		public enum QAReviewProgressTypes : long
		{
			None = 0,
			OK = 1,
			RescanPage = 2,
			RescanDocument = 3,
			SendToManagerResolution = 4,
			SendToReIndex = 5,
			RescanReIndex = 6,
			DeleteDocumentPage = 7,
			DeleteDocument = 8,
			AppendDocument = 9,
		}
		private QAReviewProgressItem.QAReviewProgressTypes _progressType;
		private Session _session;
		private long _affectedDocumentId;
		private long _affectedPageID;
		private bool _batchStatusPriorToQaAction;
		private bool _batchRescanPriorToQaAction;
		/// <summary>
		/// Starts as Unidentified. Undo writes it back onto the document for the status-changing
		/// types, and CommitChanges uses it to choose which needs-attention mark SendToReIndex and
		/// RescanReIndex apply.
		/// </summary>
		private DocumentStatus _previousStatus = DocumentStatus.Unidentified;
		private Document _deletedDocument;
		private Document _newDocument;
		private DocumentPage _deletedDocumentPage;
		/// <summary>
		/// Zero-based position at which Undo reinserts DeletedDocumentPage; Undo casts it to int.
		/// </summary>
		private long _deletedPageIndex;
		private DocumentType _indexingDocType;
		private KeywordRecordList _indexingKeyRecList;
		private DateTime _indexingDocDate;
		private Document _lastIndexedDocument;
		private bool _appendBeginning;
		/// <summary>
		/// Batch the append target belonged to before the append; Undo moves the target back to it
		/// when the scan queue brings append targets into the batch.
		/// </summary>
		private long _originalBatchIDOfTargetDocument;
		private QAReviewProcess _qaReviewProcess;
        private List<UndoableIndexingActionDocumentLogItem> _originalLogItems;

		public QAReviewProgressItem(Session session, QAReviewProcess qaReviewProcess)
		{
			this._session = session;
			this._qaReviewProcess = qaReviewProcess;
			// The item is bound to whichever document the review process shows at construction
			// time, though AffectedDocumentId can be reassigned later.
			this._affectedDocumentId = qaReviewProcess.CurrentDocument.ID;
            // Starts empty so Undo can iterate it even when no log items were recorded; the setter
            // can replace the list, and assigning null would make the loop in Undo throw.
            _originalLogItems = new List<UndoableIndexingActionDocumentLogItem>();
		}

		public QAReviewProgressTypes ProgressType
		{
			get
			{
				return this._progressType;
			}
			set
			{
				this._progressType = value;
			}
		}

		public QAReviewProcess QAReviewProcess
		{
			get
			{
				return this._qaReviewProcess;
			}
		}

		public long AffectedDocumentId
		{
			get
			{
				return this._affectedDocumentId;
			}
			set
			{
				this._affectedDocumentId = value;
			}
		}

		public long AffectedPageID
		{
			get
			{
				return this._affectedPageID;
			}
			set
			{
				this._affectedPageID = value;
			}
		}

		public bool BatchStatusPriorToQaAction
		{
			get
			{
				return this._batchStatusPriorToQaAction;
			}
			set
			{
				this._batchStatusPriorToQaAction = value;
			}
		}

		public bool BatchRescanPriorToQaAction
		{
			get
			{
				return this._batchRescanPriorToQaAction;
			}
			set
			{
				this._batchRescanPriorToQaAction = value;
			}
		}

		/// <summary>
		/// True for whole-document outcomes, for which QAReviewProgressStack commits only one item
		/// per document. RescanPage, DeleteDocumentPage and None return false, so every item of
		/// those types is committed. Example: two items on document 7, one with SendToReIndex and
		/// one with OK, are both true here, so only the one popped first for document 7 is
		/// committed.
		/// </summary>
		public bool LatestItemOnly
		{
			get
			{
				return
					this._progressType == QAReviewProgressTypes.SendToManagerResolution ||
					this._progressType == QAReviewProgressTypes.SendToReIndex ||
					this._progressType == QAReviewProgressTypes.RescanDocument ||
					this._progressType == QAReviewProgressTypes.RescanReIndex ||
					this._progressType == QAReviewProgressTypes.DeleteDocument ||
					this._progressType == QAReviewProgressTypes.AppendDocument ||
					this._progressType == QAReviewProgressTypes.OK;
			}
		}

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

		public DocumentStatus PreviousStatus
		{
			get
			{
				return _previousStatus;
			}
			set
			{
				_previousStatus = value;
			}
		}

		public Document DeletedDocument
		{
			get
			{
				return this._deletedDocument;
			}
			set
			{
				this._deletedDocument = value;
			}
		}

		public Document NewDocument
		{
			get
			{
				return this._newDocument;
			}
			set
			{
				this._newDocument = value;
			}
		}

		public DocumentPage DeletedDocumentPage
		{
			get
			{
				return this._deletedDocumentPage;
			}
			set
			{
				this._deletedDocumentPage = value;
			}
		}

		public long DeletedPageIndex
		{
			get
			{
				return this._deletedPageIndex;
			}
			set
			{
				this._deletedPageIndex = value;
			}
		}

		public DocumentType IndexingDocType
		{
			get
			{
				return this._indexingDocType;
			}
			set
			{
				this._indexingDocType = value;
			}
		}

		public KeywordRecordList IndexingKeyRecList
		{
			get
			{
				return this._indexingKeyRecList;
			}
			set
			{
				this._indexingKeyRecList = value;
			}
		}

		public Document LastIndexedDocument
		{
			get
			{
				return this._lastIndexedDocument;
			}
			set
			{
				this._lastIndexedDocument = value;
			}
		}

		public long OriginalBatchIDOfTargetDocument
		{
			get
			{
				return this._originalBatchIDOfTargetDocument;
			}
			set
			{
				this._originalBatchIDOfTargetDocument = value;
			}
		}

		public DateTime IndexingDocDate
		{
			get
			{
				return this._indexingDocDate;
			}
			set
			{
				this._indexingDocDate = value;
			}
		}

        public List<UndoableIndexingActionDocumentLogItem> OriginalLogItems
        {
            get
            {
                return _originalLogItems;
            }
            set
            {
                _originalLogItems = value;
            }
        }

		public override void Undo()
		{
			// Null when the document is no longer in the review list. Most cases treat that as an
			// invalid state and throw, while DeleteDocument and AppendDocument work from
			// DeletedDocument instead.
			Document affectedDocument = QAReviewProcess.Documents.FirstOrDefault(d => d.ID == this.AffectedDocumentId);

			switch (this._progressType)
			{
				case QAReviewProgressTypes.OK:
					if (affectedDocument == null)
						throw new InvalidOperationException("Invalid object state.  Document not found");

					// Puts back the status the document had before it was approved and persists
					// it.
					affectedDocument.Status = this.PreviousStatus;
					affectedDocument.Save();
					break;

				case QAReviewProgressTypes.SendToManagerResolution:
					if (affectedDocument == null)
                        throw new InvalidOperationException("Invalid object state. Document not found.");

					affectedDocument.Status = this.PreviousStatus;
					break;

				// Both reindex variants are reversed in the same way, by restoring the earlier
				// status.
				case QAReviewProgressTypes.SendToReIndex:
				case QAReviewProgressTypes.RescanReIndex:
					if (affectedDocument == null)
						throw new InvalidOperationException("Invalid object state. Document not found");

					affectedDocument.Status = this.PreviousStatus;
					break;

				case QAReviewProgressTypes.DeleteDocumentPage:
					if (affectedDocument == null)
						throw new InvalidOperationException("Invalid object state. Document not found");

                    // Page modify and delete privilege checks are suspended only for this using
                    // scope, so the page can be reinserted whatever the user's document type
                    // rights.
                    using (var doNotCheckPrivs = _session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ModifyPages, DocumentPrivilege.DeletePages }))
                    {
                        Rendition affectedRendition = affectedDocument.DefaultRenditionOfLatestRevision;
                        // The editor is requested with OverwriteRendition. The as cast yields null
                        // for an editor that is not page-based, and that case is reported with the
                        // rendition and document IDs instead of failing on a null reference.
                        using (PageBasedDocumentEditor docEditor = affectedRendition.GetDocumentEditor(DocumentEditor.Action.OverwriteRendition, true) as PageBasedDocumentEditor)
                        {
                            if (docEditor == null)
                                throw new InvalidOperationException(string.Format("Cannot add a page to document rendition. Rendition {0} of document ({1}) is not page-based", affectedRendition.ID, affectedRendition.DocumentID));

                            // Reinserts the saved page at its old index; Execute applies the edit
                            // before the editor is disposed.
                            docEditor.AddPage((int)this._deletedPageIndex, this.DeletedDocumentPage);
                            docEditor.Execute();
                        }
                    }
					break;

				case QAReviewProgressTypes.DeleteDocument:
					if (DeletedDocument == null)
						throw new InvalidOperationException("Invalid object state. Document not found.");

					// Puts the removed document back into the review list and counts it again in
					// the batch total. The purge only happens in CommitChanges, so this is enough
					// to reverse the delete at this stage.
					QAReviewProcess.Documents.Add(DeletedDocument);

					QAReviewProcess.Batch.TotalDocuments++;
					break;
				case QAReviewProgressTypes.AppendDocument:
					{
						if (DeletedDocument == null)
							throw new InvalidOperationException("Invalid object state. Document not found.");

                        if (LastIndexedDocument == null)
                            throw new InvalidOperationException("Invalid object state. LastIndexedDocument not found.");

						// As with a delete, the appended source document returns to the review
						// list and the batch count.
						QAReviewProcess.Documents.Add(DeletedDocument);

						QAReviewProcess.Batch.TotalDocuments++;

						DocumentPageList pagesOfAppendedDocument = new DocumentPageList();
                        DocumentPageList pagesOfTargetDocument = new DocumentPageList();
                        using (var doNotCheckPrivs = this._session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ModifyPages, DocumentPrivilege.DeletePages }))
                        {
                            pagesOfAppendedDocument = DeletedDocument.DefaultRenditionOfLatestRevision.Pages;
                            // Both page lists are read under overridden page privileges.
                            pagesOfTargetDocument = LastIndexedDocument.DefaultRenditionOfLatestRevision.Pages;
                        }

						// Both counts are taken before any deletion, so the target count still
						// includes the appended pages.
						long appendedDocCount = pagesOfAppendedDocument.Count;
						long targetDocCount = pagesOfTargetDocument.Count;

                        using (pagesOfTargetDocument.WritableContext())
                        {
                            using (_session.Security.OverrideDocumentTypeOverwriteConfiguration())
                            {
                                // Removes the appended pages from where they were placed. Example:
                                // a target holding 10 pages after a 3-page append gets the range 0
                                // to 2 when the pages were appended at the beginning, or 7 to 9
                                // (10 - 3 to 10 - 1) when they were appended at the end.
                                if (this.AppendBeginning)
                                {
                                    PageRangeSet pagesToDeleteFromTargetDoc = new PageRangeSet();
                                    pagesToDeleteFromTargetDoc.AddRange(0, appendedDocCount - 1);
                                    using (var doNotCheckPrivs = _session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ModifyPages, DocumentPrivilege.DeletePages }))
                                    {
                                        StorageHandler.DeletePagesFromRendition(_session, LastIndexedDocument.DefaultRenditionOfLatestRevision, pagesToDeleteFromTargetDoc);
                                    }
                                }
                                else
                                {
                                    PageRangeSet pagesToDeleteFromTargetDoc = new PageRangeSet();
                                    pagesToDeleteFromTargetDoc.AddRange(targetDocCount - appendedDocCount, targetDocCount - 1);
                                    using (var doNotCheckPrivs = _session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ModifyPages, DocumentPrivilege.DeletePages }))
                                    {
                                        StorageHandler.DeletePagesFromRendition(_session, LastIndexedDocument.DefaultRenditionOfLatestRevision, pagesToDeleteFromTargetDoc);
                                    }
                                }
                            }
                        }

                        // The target is moved back and saved only when the queue brings append
                        // targets into the batch and its batch now differs from the recorded one,
                        // so no save happens otherwise.
                        if (this.QAReviewProcess.Batch.ScanQueue.BringAppendTargetToBatch && LastIndexedDocument.BatchID != OriginalBatchIDOfTargetDocument)
                        {
                            LastIndexedDocument.BatchID = OriginalBatchIDOfTargetDocument;
                            LastIndexedDocument.Save();
                        }

                    }
					break;
			}

            //undo index activity logged during the QA action
            foreach (var item in this.OriginalLogItems)
            {
                // Runs after the switch for every action type, so indexing log entries recorded
                // during the action are reversed even for types that have no case above.
                item.LogUndo();
            }
		}

		public override void CommitChanges()
		{
			// Found as in Undo. A null result makes OK and RescanReIndex do nothing, while the
			// other document-based cases throw.
			Document affectedDocument = QAReviewProcess.Documents.FirstOrDefault(d => d.ID == this.AffectedDocumentId);

			switch (this._progressType)
			{
				case QAReviewProgressItem.QAReviewProgressTypes.OK:
					if (affectedDocument != null)
					{
						// When the batch has already finished QA with errors or marked pages and
						// the queue re-verifies reindexed documents, an approval resets the
						// document for another QA pass instead of marking it complete.
						if ((QAReviewProcess.Batch.Status == BatchStatus.QaCompleteWithErrors || QAReviewProcess.Batch.Status == BatchStatus.QaCompleteWithMarkedPages)
							&& QAReviewProcess.Batch.ScanQueue.ReverifyReindexedDocuments)
							QAReviewProcess.ResetBatchDocumentForQAReview(QAReviewProcess.Batch.ID, affectedDocument.ID);
						else
						    this.QAReviewProcess.MarkQAProcessCompleteOnDocument(affectedDocument, (long)MarkedPageType.Ok);
					}
					break;

				case QAReviewProgressItem.QAReviewProgressTypes.RescanPage:
					if (affectedDocument != null)
					{
						// AffectedPageID is narrowed to int for SetPageRescanInfo, and the batch
						// flag then records that the batch holds pages to rescan.
						affectedDocument.SetPageRescanInfo(Common.OnBaseUtility.ConvertToInt32(this.AffectedPageID), QAReviewProcess.ScanQueueID, true, true);
						this.QAReviewProcess.MarkQAProcessCompleteOnDocument(affectedDocument, (long)MarkedPageType.Rescan);

						QAReviewProcess.Batch.MarkedForQaRescan = true;
					}
					else
						throw new InvalidCastException("Failed to commit mark page for rescan");
					break;

				case QAReviewProgressTypes.RescanDocument:
					if (affectedDocument != null)
					{
						// Marks the whole document for rescan in this scan queue, completes QA on
						// it with the Rescan mark and flags the batch.
						affectedDocument.MarkDocumentForRescan(QAReviewProcess.ScanQueueID, true, true);
						QAReviewProcess.MarkQAProcessCompleteOnDocument(affectedDocument, (long)MarkedPageType.Rescan);

						QAReviewProcess.Batch.MarkedForQaRescan = true;
					}
					else
						throw new InvalidOperationException("Failed to commit mark document for rescan");
					break;

				case QAReviewProgressTypes.SendToManagerResolution:
					if (affectedDocument != null)
					{
						// Flags the document for manager attention in this scan queue, completes
						// QA with the ManagerResolution mark and flags the batch.
						affectedDocument.MarkDocumentNeedsManagerAttention(QAReviewProcess.ScanQueueID, true);
						QAReviewProcess.MarkQAProcessCompleteOnDocument(affectedDocument, (long)MarkedPageType.ManagerResolution);

						QAReviewProcess.Batch.MarkedForManagerResolution = true;
					}
					else
						throw new InvalidOperationException("Failed to commit mark document for manager resolution.");
					break;

				case QAReviewProgressTypes.SendToReIndex:
					if (affectedDocument == null)
						throw new InvalidOperationException("Failed to commit send to reindex.");

					// The earlier status decides which needs-attention mark applies. For any other
					// status neither mark is set, but QA is still completed with the Reindex mark
					// and the batch is still flagged.
					if (this.PreviousStatus == DocumentStatus.Indexed || this.PreviousStatus == DocumentStatus.IndexedAndSent)
					{
						affectedDocument.MarkDocumentNeedsAttention();
					}
					else if (this.PreviousStatus == DocumentStatus.Unidentified || this.PreviousStatus == DocumentStatus.UnidentifiedAndSent)
					{
						affectedDocument.MarkDocumentNeedsAttentionUnidentified();
					}

					QAReviewProcess.MarkQAProcessCompleteOnDocument(affectedDocument, (long)MarkedPageType.Reindex);
					QAReviewProcess.Batch.MarkedForQaReindex = true;
					break;

				case QAReviewProgressTypes.RescanReIndex:
					if (affectedDocument != null)
					{
						// Combines rescan and reindex: both batch flags are set, and the
						// completion mark is RescanReindex.
						affectedDocument.MarkDocumentForRescan(QAReviewProcess.ScanQueueID, true, true);
						QAReviewProcess.Batch.MarkedForQaRescan = true;

						if (this.PreviousStatus == DocumentStatus.Indexed || this.PreviousStatus == DocumentStatus.IndexedAndSent)
						{
							affectedDocument.MarkDocumentNeedsAttention();
						}
						else if (this.PreviousStatus == DocumentStatus.Unidentified || this.PreviousStatus == DocumentStatus.UnidentifiedAndSent)
						{
							affectedDocument.MarkDocumentNeedsAttentionUnidentified();
						}

						this.QAReviewProcess.MarkQAProcessCompleteOnDocument(affectedDocument, (long)MarkedPageType.RescanReindex);
						QAReviewProcess.Batch.MarkedForQaReindex = true;
					}
					break;

				case QAReviewProgressTypes.DeleteDocumentPage:
					// Both the saved page and the document must be present before the deletion is
					// made final.
					if (this.DeletedDocumentPage == null)
						throw new InvalidOperationException("Invalid object state. DeleteDocumentPage not found.");

					if (affectedDocument == null)
						throw new InvalidOperationException("Invalid object state. Document not found");

                    // The page itself is passed to the delete service for removal from all
                    // platters. Undo reinserts the page into the rendition, so this call is where
                    // the removal becomes lasting.
                    var deleteService = Factory.GetDelete(_session);
                    deleteService.DeletePageFromAllPlatters(DeletedDocumentPage, false);
					break;

				case QAReviewProgressTypes.DeleteDocument:
					{
						if (DeletedDocument == null)
							throw new InvalidOperationException("Failed to commit document deletion changes.");

						// The document is purged with these combined flags while three client
						// privilege checks are overridden around the purge call only.
						PurgeFlags flags = PurgeFlags.Content | PurgeFlags.Resource | PurgeFlags.BlockedPurge | PurgeFlags.DefaultOnly;
                        using (this._session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.ViewApplet))
                        {
                        using (this._session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.AdministrationTool))
                        using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.ManualScanning))
                        {
                            Document.Purge(_session, DeletedDocument, flags);
                        }
                        }
                        // After the purge, the batch is checked for an awaiting-commit processor,
                        // which is run if needed.
                        BatchScan.CheckAndExecuteAwaitingCommitProcessor(_session, _qaReviewProcess.Batch);
						break;
					}
				case QAReviewProgressTypes.AppendDocument:
					// The appended source document is stored into the target document through the
					// review process.
					this.QAReviewProcess.StoreAppendedDocument(this.DeletedDocument, this.LastIndexedDocument);
					break;
			}
		}
	}
}
