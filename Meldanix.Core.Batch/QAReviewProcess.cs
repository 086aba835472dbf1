using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.CoreServices;
using Meldanix.Core.Scanning;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;

namespace Meldanix.Core.Batch
{
	/// <summary>
	/// This class is used for running a QA review process (QA and Manager Review) on a batch.
	/// </summary>
	public class QAReviewProcess : ManualProcessBase
	{
		#region Private Variables

		long _autoScrollState;
		long _autoScrollDelay;
		long _currentDocId;
		List<qareviewstat> _documentsQAReviewStats = new List<qareviewstat>();
		private readonly List<UndoableIndexingActionDocumentLogItem> _logList = new List<UndoableIndexingActionDocumentLogItem>();
		private (long, long) _savedExtraInfo = (0, 0);
		public Document _lastIndexedDoc;
		/// <summary>
		/// Tracks the QA review actions that have been performed.
		/// </summary>
		private QAReviewProgressStack _progressStack;
		private Dictionary<long, DocumentStatus> _previousDocsStatus = new Dictionary<long, DocumentStatus>();
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the list of documents to review.
		/// </summary>
		public DocumentList Documents
		{
			get
			{
				return CoreDocuments;
			}
		}

		public long CurrentDocId
		{
			get
			{
				return _currentDocId;
			}
			set
			{
				_currentDocId = value;
			}
		}

		public Document CurrentDocument
		{
			get
			{
				return Documents.FirstOrDefault(d => d.ID == _currentDocId);
			}
		}

		/// <summary>
		/// Gets the ID of the scanqueue that should be associated with any caches created
		/// while performing QA review actions.
		/// </summary>
		public long ScanQueueID
		{
			get
			{
				return _scanQueueID;
			}
			set
			{
				_scanQueueID = value;
			}
		}

		/// <summary>
		/// Gets a list of IDs for the documents that have been OKed by the logged on indexer.
		/// </summary>
		public List<long> DocumentsQAReviewStats
		{
			get
			{
				// Only stats with status Ok are returned. A null or empty list gives a new empty
				// list, never null.
				if (_documentsQAReviewStats?.Count > 0)
				{
					IEnumerable<qareviewstat> okedStats = _documentsQAReviewStats.Where(okStat => okStat.reviewstatus == (long)QaReviewStatus.Ok);
					if (okedStats != null && okedStats.Count() > 0)
					{
						return okedStats.Select(stat => stat.itemnum).ToList();
					}
				}
				return new List<long>();
			}
		}

		/// <summary>
		/// Gets a value indicating whether "Bring append target to batch set" is true in
		/// the appropriate data source.
		/// </summary>
		private bool IsBringAppendTargetToBatchSet
		{
			get
			{
				if (BatchDocumentSet != null)
				{
					if (BatchDocumentSet.StatusStep?.Settings == null)
					{
						return false;
					}

					// When a batch document set exists, only its step settings decide; the scan
					// queue setting is ignored.
					return BatchDocumentSet.StatusStep.Settings.ActionSettings.Contains(
						(long)Meldanix.Common.Core.BatchDocumentAction.BringAppendTargetToBatch);
				}

				if (Batch.ScanQueue == null)
				{
					return false;
				}

				return Batch.ScanQueue.BringAppendTargetToBatch;
			}
		}

		/// <summary>
		/// Gets a value indicating if the batch can be skipped.
		/// </summary>
		public bool CanSkip
		{
			// This is true only when more than one unindexed document remains.
			get { return Batch.UnindexedDocuments > 1; }
		}

		/// <summary>
		/// Gets a value indicating if any QA review progress has been made.
		/// </summary>
		public bool CanUndo
		{
			get { return _progressStack.Count > 0; }
		}

		#endregion

		#region Custom Process Requirement

		public BatchStatus BatchStatusOfRequest { get; set; }

		private enum QAProcessLogItems : long
		{
			Unidentified = 0,
			DocumentMarkedForRescan = 1,
			PageMarkedForRescan = 2,
			DocumentMarkedForQAReIndex = 3,
			DocumentMarkedForManagerReview = 4,
			DocumentReceivedManagerOK = 5,
			DocumentReceivedQaReviewOK = 6,
			DocumentDeleted = 7,
			DocumentReceivedIndexFromQaReIndex = 8,
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Initialize a new instance of the QAReviewProcess class. This allows code to run QA and
		/// Manager Review routines on the specified BatchScan object.
		/// </summary>
		/// <param name="session">The session object that this QA review process will use for current data
		/// source and current user.</param>
		/// <param name="batch">The active BatchScan object that this QA review process will be performed on.</param>
		/// <param name="statusStepID">
		/// The ID of the batch status step that currently scans are being performed for.
		/// </param>
		/// <param name="batchStatusOfQaRequest">The batch status that this review process is valid for.</param>
		public QAReviewProcess
		(
			Session session,
			BatchScan batch,
			long statusStepID,
			BatchStatus batchStatusOfQaRequest
		) : base(session, batch, statusStepID)
		{
			BatchStatusOfRequest = batchStatusOfQaRequest;
			// Passing -1 loads the stats without limiting them to one review status.
			_documentsQAReviewStats = GetDocumentsQAReviewStats(batch.ID, session, -1);
			// Passing true starts with an empty progress stack, so there is nothing to undo at
			// first.
			GetDocumentsForQAReview(true);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Get the list of documents that can be reviewed.
		/// </summary>
		/// <returns>The list of document that can be reviewed.</returns>
		public override DocumentList GetProcessDocuments()
		{
			return CoreDocuments;
		}

		/// <summary>
		/// Override method that checks what the current BatchStatus is, to
		/// allow for the document list to be retrieved.
		/// </summary>
		/// <param name="action">The action used in evaluating model workflow.</param>
		/// <returns>A boolean value of true or false.</returns>
		public override bool IsValidStatus(BatchDocumentAction action)
		{
			// A custom process is matched by its status step action, and any other process by the
			// batch status it was requested for.
			if (IsCustomProcess)
			{
				if (BatchDocumentSet?.StatusStep?.Action
					!= action)
				{
					return false;
				}
			}
			else if (BatchStatusOfRequest
				!= Batch?.Status)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Retrieves the first document in the list of documents to review.
		/// </summary>
		/// <returns>The first document in the list of documents to review.</returns>
		public Document GetFirstDocument()
		{
			// Both throw ArgumentOutOfRangeException when the list is empty.
			return CoreDocuments[0];
		}

		/// <summary>
		/// Retrieves the last document in the list of documents to review.
		/// </summary>
		/// <returns>The last document in the list of documents to review.</returns>
		public Document GetLastDocument()
		{
			return CoreDocuments[CoreDocuments.Count - 1];
		}

		/// <summary>
		/// Retrieves the next document in the list of documents to review.
		/// </summary>
		/// <returns>The next document in the list of documents to review.</returns>
		public Document GetNextDocument()
		{
			// If the current document is not in the list, IndexOf returns -1 and GetNextDocument
			// returns the first document.
			int index = CoreDocuments.IndexOf(CurrentDocument);
			if (index == CoreDocuments.Count - 1)
			{
				return null;
			}
			return CoreDocuments[index + 1];
		}

		/// <summary>
		/// Retrieves the previous document in the list of documents to review.
		/// </summary>
		/// <returns>The previous document in the list of documents to review.</returns>
		public Document GetPreviousDocument()
		{
			int index = CoreDocuments.IndexOf(CurrentDocument);
			// If the current document is not in the list, index is -1 and the indexer throws.
			if (index == 0)
			{
				return null;
			}
			return CoreDocuments[index - 1];
		}

		/// <summary>
		/// Indexes the current document with the supplied document type, document date,
		/// and keyword records.
		/// </summary>
		/// <param name="documentType">The DocumentType object to use when indexing the document.</param>
		/// <param name="documentDate">The document date to use when indexing the document.</param>
		/// <param name="keywordRecordList">The set of keyword values to set on the document.</param>
		public void IndexDocument
		(
			DocumentType documentType,
			DateTime documentDate,
			KeywordRecordList keywordRecordList
		)
		{
			VerifyDocumentIsPartOfCurrentReviewProcess();

			// Get the QA review progress, set changes made as OK
			QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
			{
				ProgressType = QAReviewProgressItem.QAReviewProgressTypes.OK,
				PreviousStatus = CurrentDocument.Status,
			};

			UndoableIndexingActionDocumentLogItem originalLogItem = null;
			// The previous type is captured before indexing, because IndexDocument may change it.
			DocumentType previousDocumentType = CurrentDocument.DocumentType;
			BatchDocumentAction documentSetStatusStepAction = 0;
			if (BatchDocumentSet?.StatusStep != null)
			{
				documentSetStatusStepAction = BatchDocumentSet.StatusStep.Action;
			}

			var properties = new DocumentStorageProperties
			{
				StorageOptions = StorageOptions.SkipWorkflow | StorageOptions.SkipMeditech
			};
			// When the queue logs keyword changes, storage skips its own keyword logging.
			if (Batch.ScanQueue.LogKeywordModifications)
			{
				properties.StorageOptions |= StorageOptions.SkipKeywordLogging;
			}

			IndexProcess.IndexDocument(
				CurrentDocument,
				documentType,
				documentDate,
				DocumentStatus.Available,
				keywordRecordList,
				Batch,
				properties
			);

			// The audit entry depends on the batch status. Manager review logs a manager OK, QA
			// logs a QA OK, and reindex logs an index from reindex with the previous document
			// type.
			if (Batch.Status == BatchStatus.PendingReIndex)
			{
				originalLogItem = AddQALogItem(CurrentDocument, _session,
					QAProcessLogItems.DocumentReceivedManagerOK,
					ScanQueueID);
			}
			else if (Batch.Status == BatchStatus.PendingQA
				|| Batch.Status == BatchStatus.PendingReIndexQA
				|| documentSetStatusStepAction == BatchDocumentAction.ManualIndex)
			{
				originalLogItem = AddQALogItem(CurrentDocument, _session,
					QAProcessLogItems.DocumentReceivedQaReviewOK,
					ScanQueueID);
			}
			else if (Batch.Status == BatchStatus.QAReIndex
				|| Batch.Status == BatchStatus.ManagerReIndex)
			{
				originalLogItem = AddQALogItem(CurrentDocument, _session,
					QAProcessLogItems.DocumentReceivedIndexFromQaReIndex,
					ScanQueueID,
					0,
					previousDocumentType);
			}

			// In any other status nothing is logged, so there is no entry to undo.
			if (originalLogItem != null)
			{
				progress.OriginalLogItems.Add(originalLogItem);
			}
			_progressStack.Push(progress);

			_lastIndexedDoc = CurrentDocument;
		}

		/// <summary>
		/// Append pages from the current document to a previous document from the same batch.
		/// </summary>
		/// <param name="lastIndexedDocument">The document to append the pages to.</param>
		/// <param name="keywordRecordList">The new keyword setup.</param>
		/// <param name="appendToBeginning">Append at beginning.</param>
		/// <param name="appendOnKeywordMatch">Append on Keyword Match</param>
		public void AppendPages
		(
			Document lastIndexedDocument,
			KeywordRecordList keywordRecordList,
			bool appendToBeginning,
			bool appendOnKeywordMatch
		)
		{
			VerifyDocumentIsPartOfCurrentReviewProcess();

			// guard clause
			if (lastIndexedDocument == null)
			{
				throw new InvalidOperationException("Unable to append the document because the target document wasn't found.");
			}

			QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
			{
				ProgressType = QAReviewProgressItem.QAReviewProgressTypes.AppendDocument,
				LastIndexedDocument = lastIndexedDocument,
				DeletedDocument = CurrentDocument
			};

			List<UndoableIndexingActionDocumentLogItem> logItemList = new List<UndoableIndexingActionDocumentLogItem>();
			IndexProcess.AppendPages(
				lastIndexedDocument,
				CurrentDocument,
				Batch,
				keywordRecordList,
				appendToBeginning,
				appendOnKeywordMatch,
				IsBringAppendTargetToBatchSet,
				_session,
				logItemList);

			// Save the Undo information for the last document and Add a new QAReviewProgressItem
			// for the append pages action
			progress.OriginalLogItems.AddRange(logItemList);
			// The push comes before the mark and the removal, so the progress item still refers to
			// the document being deleted.
			_progressStack.Push(progress);

			// Mark the document as complete
			MarkQAProcessCompleteOnDocument(lastIndexedDocument, 1);

			// Remove the document from the list of documents to review
			Documents.Remove(CurrentDocument);
			// The in-memory total is kept in line with the list; the database count is refreshed
			// by UpdateBatchDocumentCount.
			Batch.TotalDocuments--;
		}

		/// <summary>
		/// Deletes a document page from the current document.
		/// </summary>
		/// <param name="pageNumber">The page index of the page to delete.</param>
		/// <returns>The document that the page was deleted from or null if the last page was deleted.</returns>
		public Document DeletePage(long pageNumber)
		{
			VerifyDocumentIsPartOfCurrentReviewProcess();

			DocumentPage page = null;
			Document returnDocument;
			using (_session.Security
				.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.OverrideDeletePages))
			{
				// A null page back from DeletePage means the document had no pages left. The whole
				// document is then deleted, with its own undo entry.
				Document updatedDoc = IndexProcess.DeletePage(
					pageNumber,
					CurrentDocument,
					Batch,
					_session,
					out page);

				// if this document has no more pages, then it should also be deleted.
				if (page == null)
				{
					DeleteDocument();
					return null;
				}

				QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
				{
					ProgressType = QAReviewProgressItem.QAReviewProgressTypes.DeleteDocumentPage,
					DeletedDocumentPage = page,
					DeletedPageIndex = pageNumber
				};

				DocModDragPageFrom logItem = AuditEntry.NewEntry<DocModDragPageFrom>(_session);
				logItem.Document = updatedDoc;
				// The deleted page is logged one-based, the same way PageMarkedForRescan logs its
				// page.
				logItem.DeletedPage = page.Page + 1;
				logItem.Save();
				progress.OriginalLogItems.Add(logItem);
				_progressStack.Push(progress);

				// Return removed document.
				returnDocument = CurrentDocument;
			}

			return returnDocument;
		}

		/// <summary>
		/// Deletes the current document that is being reviewed.
		/// </summary>
		public void DeleteDocument()
		{
			if (CurrentDocument == null)
			{
				throw new InvalidOperationException("Unable to perform the QA review "
					+ "action because the document isn't a part of the current QA "
					+ "review process");
			}

			if (Batch.ScanQueue.SecureUnindexedDocumentDelete)
			{
				if (!(User.AccessPermissions(_session, ClientPrivilege.DocSetDlgEditor)
						|| User.AccessPermissions(_session, ClientPrivilege.Administrator)
						|| (CurrentDocument.DocumentType != null
							&& User.GetDocumentTypePrivileges(
								_session,
								DocumentPrivilege.OverrideDelete,
								CurrentDocument.DocumentType.ID))))
				{
					throw new InvalidOperationException(
						"User does not have rights to delete secure unindexed documents.");
				}
			}

			QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
			{
				ProgressType = QAReviewProgressItem.QAReviewProgressTypes.DeleteDocument,
				DeletedDocument = CurrentDocument
			};
			progress.OriginalLogItems.Add(AddQALogItem(CurrentDocument, _session,
				QAProcessLogItems.DocumentDeleted, ScanQueueID));

			_progressStack.Push(progress);

			Documents.Remove(CurrentDocument);
			Batch.TotalDocuments--;
		}

		/// <summary>
		/// Creates a new document from the current document.
		/// </summary>
		/// <param name="pageRange">
		/// The range of pages to move from the current document into the new document.
		/// </param>
		/// <returns>The new document to review.</returns>
		public Document CreateNewDocument(PageRangeSet pageRange)
		{
			return CreateNewDocument(pageRange, CurrentDocument.DocumentType, CurrentDocument.DocumentDate, CurrentDocument.KeywordRecords);
		}

		/// <summary>
		/// Creates a new document from the current document.
		/// </summary>
		/// <param name="pageRange">
		/// The range of pages to move from the current document into the new document.
		/// </param>
		/// <param name="newDocType">
		/// The document type to set on the new document.
		/// </param>
		/// <param name="newDocDate">
		/// The document date to set on the new document.
		/// </param>
		/// <param name="keywordRecordList">
		/// The keywords to set onto the new document.
		/// </param>
		/// <returns>The new document to review.</returns>
		public Document CreateNewDocument(
			PageRangeSet pageRange,
			DocumentType newDocType,
			DateTime newDocDate,
			KeywordRecordList keywordRecordList)
		{
			// guard clause.
			if (CurrentDocument == null)
			{
				throw new InvalidOperationException("Unable to perform the QA review "
					+ "action because the document isn't a part of the current QA "
					+ "review process");
			}
			// The source keywords are captured before the split and copied onto the new document.
			KeywordRecordList tempRecords = CurrentDocument.KeywordRecords;

			Document newDocument = IndexProcess.CreateNewDocument(
				CurrentDocument,
				pageRange,
				true,
				Batch, 0);

			newDocument.ApplyKeywordRecords(tempRecords);
			newDocument.StoreKeywords();

			if (newDocument != null)
			{
				Documents.Add(newDocument);
				Batch.TotalDocuments++;

				// The new document is added to the batch document set only if it is not already a
				// member, which avoids a duplicate entry.
				if (BatchDocumentSet?.StatusStep != null
					&& BatchDocumentSet
						.GetDocuments(_session)
						.All(b => b.DocumentID != newDocument.ID))
				{
					BatchDocumentSet
						.AddDocument(_session, new BatchDocument(
							newDocument.ID,
							BatchDocumentSet.StatusStep.ScanProcessXScanQueueID));
				}
			}

			return newDocument;
		}

		#region Revisioning

		/// <summary>
		/// Indexes a revision onto the supplied document using the source
		/// of the current document.
		/// </summary>
		public void IndexRevision
		(
			Document targetDoc,
			KeywordRecordList records,
			string comment,
			bool isAppendedRevision
		)
		{
			Document sourceDoc = CurrentDocument;

			// This could happen if revisioning directly to an append lookup document when there
			// are no existing documents going to be appended to.
			if (targetDoc == null)
			{
				throw new InvalidOperationException("target document cannot be null");
			}

			Rendition sourceRendition;
			using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
			{
				DocumentPrivilege.OverrideRead,
				DocumentPrivilege.OverrideViewRevisions
			}))
			{
				// The rendition is read under read and revision overrides, so the reviewer does
				// not need those rights on the source document type.
				sourceRendition = sourceDoc.DefaultRenditionOfLatestRevision;
			}

			if (sourceRendition == null)
			{
				throw new InvalidOperationException("no rendition found for the source document");
			}
			StorageProvider storageProvider = new StorageProvider(_session);
			DocumentStorageProperties documentStorageProperties = new DocumentStorageProperties();

			documentStorageProperties.DocumentProperties.Document = targetDoc;

			documentStorageProperties.DocumentProperties.CopyParentPages = isAppendedRevision;
			documentStorageProperties.DocumentProperties.CopyNotes = true;
			documentStorageProperties.KeywordProperties.KeywordRecords = records;
			documentStorageProperties.SystemProperties.FileType = targetDoc.DocumentType.FileType;

			if (!string.IsNullOrEmpty(comment))
			{
				documentStorageProperties.DocumentProperties.Comment = comment;
			}

			// The source is purged only after its pages are stored as a revision of the target.
			storageProvider.StoreRevisionFromPages(sourceRendition, documentStorageProperties);
			_lastIndexedDoc = targetDoc;

			// purge the source document and remove it from the list of documents to review
			Document.Purge(_session, sourceDoc, PurgeFlags.All);
			Documents.Remove(CurrentDocument);
		}
		#endregion

		#region Rescanning

		/// <summary>
		/// Marks a page in the current document for rescanning.
		/// </summary>
		/// <param name="pageID">The page ID of the page to mark.</param>
		public void MarkPageForRescan(long pageID)
		{
			if (CurrentDocument == null)
			{
				throw new InvalidOperationException("Unable to perform the QA review "
					+ "action because the document isn't a part of the current QA "
					+ "review process");
			}

			// A negative page ID is silently ignored, with nothing logged or pushed.
			if (pageID >= 0)
			{
				// Create a new progress item 
				QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
				{
					ProgressType = QAReviewProgressItem.QAReviewProgressTypes.RescanPage,
					AffectedPageID = pageID,
					BatchRescanPriorToQaAction = Batch.MarkedForQaRescan,
				};
				UndoableIndexingActionDocumentLogItem originalLogItem = AddQALogItem(CurrentDocument, _session,
					QAProcessLogItems.PageMarkedForRescan, ScanQueueID, pageID);

				// add the undo information to our progress item
				progress.OriginalLogItems.Add(originalLogItem);

				// save the QAReviewProgressItem to the batch so that it can be undone if necessary
				_progressStack.Push(progress);
			}
		}

		/// <summary>
		/// Marks the current document for rescan.
		/// </summary>
		public void MarkDocumentForRescan()
		{
			VerifyDocumentIsPartOfCurrentReviewProcess();

			// set the queue as being marked for rescan
			QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
			{
				ProgressType = QAReviewProgressItem.QAReviewProgressTypes.RescanDocument
			};
			UndoableIndexingActionDocumentLogItem originalLogItem = AddQALogItem(CurrentDocument, _session,
				QAProcessLogItems.DocumentMarkedForRescan, ScanQueueID);

			progress.OriginalLogItems.Add(originalLogItem);
			_progressStack.Push(progress);
		}

		#endregion Rescanning

		#region Batch Requests

		/// <summary>
		/// Marks the current document for reindexing. This will also
		/// mark the entire batch for reindexing.
		/// </summary>
		public void MarkDocumentForReIndex()
		{
			VerifyDocumentIsPartOfCurrentReviewProcess();

			// set the queue as being marked for reindex
			QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
			{
				ProgressType = QAReviewProgressItem.QAReviewProgressTypes.SendToReIndex,
				PreviousStatus = CurrentDocument.Status
			};
			UndoableIndexingActionDocumentLogItem originalLogItem = AddQALogItem(CurrentDocument, _session,
				QAProcessLogItems.DocumentMarkedForQAReIndex, ScanQueueID);

			progress.OriginalLogItems.Add(originalLogItem);
			_progressStack.Push(progress);

			// Committed documents keep their committed form of the status. Statuses other than
			// those listed are left unchanged.
			if (CurrentDocument.Status == DocumentStatus.Available || CurrentDocument.Status == DocumentStatus.MarkedForManagerResolution)
			{
				CurrentDocument.Status = DocumentStatus.MarkedForQAReIndex;
			}
			else if (CurrentDocument.Status == DocumentStatus.Committed || CurrentDocument.Status == DocumentStatus.CommittedMarkedForManagerResolution)
			{
				CurrentDocument.Status = DocumentStatus.CommittedMarkedForQAReIndex;
			}
		}

		/// <summary>
		/// Marks the current document for rescan and reindexing. This will also
		/// mark the entire batch for reindexing.
		/// </summary>
		public void MarkDocumentForRescanReIndex()
		{
			VerifyDocumentIsPartOfCurrentReviewProcess();

			// set the queue as being marked for reindex and rescanning
			QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
			{
				ProgressType = QAReviewProgressItem.QAReviewProgressTypes.RescanReIndex,
				BatchStatusPriorToQaAction = Batch.MarkedForQaReindex,
				BatchRescanPriorToQaAction = Batch.MarkedForQaRescan,
				PreviousStatus = CurrentDocument.Status
			};

			progress.OriginalLogItems.Add(AddQALogItem(CurrentDocument, _session,
				QAProcessLogItems.DocumentMarkedForRescan, ScanQueueID));
			progress.OriginalLogItems.Add(AddQALogItem(CurrentDocument, _session,
				QAProcessLogItems.DocumentMarkedForQAReIndex, ScanQueueID));

			_progressStack.Push(progress);

			if (CurrentDocument.Status == DocumentStatus.Available || CurrentDocument.Status == DocumentStatus.MarkedForManagerResolution)
			{
				CurrentDocument.Status = DocumentStatus.MarkedForQAReIndex;
			}
			else if (CurrentDocument.Status == DocumentStatus.Committed || CurrentDocument.Status == DocumentStatus.CommittedMarkedForManagerResolution)
			{
				CurrentDocument.Status = DocumentStatus.CommittedMarkedForQAReIndex;
			}
		}

		/// <summary>
		/// Marks the current document for manager resolution.
		/// </summary>
		public void MarkDocumentForManagerResolution()
		{
			VerifyDocumentIsPartOfCurrentReviewProcess();

			// set the current batch as being flagged for manager review
			QAReviewProgressItem progress = new QAReviewProgressItem(_session, this)
			{
				ProgressType = QAReviewProgressItem.QAReviewProgressTypes.SendToManagerResolution,
				BatchStatusPriorToQaAction = Batch.MarkedForManagerResolution,
				PreviousStatus = CurrentDocument.Status
			};
			UndoableIndexingActionDocumentLogItem originalLogItem = AddQALogItem(CurrentDocument, _session,
				QAProcessLogItems.DocumentMarkedForManagerReview, ScanQueueID);

			progress.OriginalLogItems.Add(originalLogItem);
			_progressStack.Push(progress);

			// The previous status is saved in the progress item first, so undo can restore it.
			CurrentDocument.Status = DocumentStatus.MarkedForManagerResolution;
		}

		#endregion Batch Requests

		/// <summary>
		/// Checks to see if any of the pages assigned to documents within the specified BatchScan object
		/// have been marked for rescanning. If they have been assigned as such then the BatchScan object
		/// will be flagged as such as well.
		/// </summary>
		/// <param name="batch">The batch to evaluate.</param>
		public static void MarkBatchForRescanIfRequired(BatchScan batch)
		{
			if (batch.IsAnyPageInBatchMarkedForRescan())
			{
				batch.MarkedForQaRescan = true;
				batch.Save();
			}
		}

		/// <summary>
		/// Retrieves a list of QAReviewStat DataObject objects for the specified
		/// document and review mode.
		/// </summary>
		/// <param name="batchID">The ID of the batch that docs will be extracted from.</param>
		/// <param name="session">The Session that will be used to retrieve the data.</param>
		/// <param name="status">The status of the QAReviewStats to limit the query to.</param>
		/// <returns>
		/// A transaction safe DataObject list of QAReviewStat objects for
		/// the specified documents.
		/// </returns>
		public static List<qareviewstat> GetDocumentsQAReviewStats(long batchID, Session session, long status)
		{
			Meldanix.Core.Data.BatchScanDataAccess batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(session);
			DataObjectList<qareviewstat> docList = batchScanDataAccess.GetDocumentsQAReviewStats(batchID, (long)(QaReviewModes.QAReview), status);
			if (docList == null)
			{
				return null;
			}
			return docList.ToList();
		}

		/// <summary>
		/// Given the current BatchScan and Document objects, it checks to see
		/// if a document needs to be reviewed.
		/// </summary>
		/// <param name="doc">The Document object to check.</param>
		/// <param name="batch">The BatchScan object to check against.</param>
		/// <param name="documentsOKedInQAReview">The list of documents that have been OKed at least once in this QA Review.</param>
		/// <returns>Whether or not the document has been QA Reviewed.</returns>
		public static bool CheckIfDocumentWasQAReviewed(Document doc, BatchScan batch,
			List<long> documentsOKedInQAReview)
		{
			// A document counts as reviewed if it was OKed or carries any reindex or manager mark.
			// Rescan page flags are checked only when the batch itself is marked for rescan.
			if (documentsOKedInQAReview.Contains(doc.ID)
				|| doc.Status == DocumentStatus.MarkedForQAReIndex
				|| doc.Status == DocumentStatus.MarkedForManagerResolution
				|| doc.Status == DocumentStatus.CommittedMarkedForQAReIndex
				|| doc.Status == DocumentStatus.CommittedMarkedForManagerResolution)
			{
				return true;
			}

			if (batch.MarkedForQaRescan)
			{
				using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
				{
					DocumentPrivilege.OverrideRead,
					DocumentPrivilege.OverrideViewRevisions
				}))
				{
					// Any page flagged for rescan or for added pages marks the document as
					// reviewed.
					foreach (DocumentPage page in doc.DefaultRenditionOfLatestRevision.Pages)
					{
						if (page.NeedsRescan || page.AddPagesBefore || page.AddPagesAfter)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks whether the current user can perform the QA review on the specified batch.
		/// </summary>
		/// <param name="batch">The batch to check against.</param>
		/// <param name="session">The Session to retrieve data with.</param>
		/// <returns>
		/// True if the user can perform the QA review, false if the user should not be able to.
		/// </returns>
		public static bool IsCurrentUserAllowedToQAReviewTheSpecifiedBatch(BatchScan batch, Session session)
		{
			if ((batch.ScanQueue != null) && (batch.ScanQueue.DoNotAllowIndexerToPerformQAReview))
			{
				Meldanix.Core.Data.BatchScanDataAccess batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(session);
				if (batchScanDataAccess.CheckIfCurrentUserIndexedSpecifiedBatch(batch.ID))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Updates batch-specific and document specific information to reset all the QA
		/// review actions that have been taken. This does not update the keywords or other
		/// document specific info that has been set during the QA review process.
		/// </summary>
		public void ResetAllQAReviewActions()
		{
			Batch.MarkedForQaReindex = false;
			Batch.MarkedForQaRescan = false;
			Batch.MarkedForManagerResolution = false;
			ScanningLogAuditEntry.LogBatchAction(Batch,
				ScanningLogAuditEntry.Actions.QAResetAll);

			// it's possible that not all documents were displayed to the user during the QA
			// review process, so we need to go through and update all documents in the batch.
			// Any that weren't updated had the correct status anyway, so it doesn't hurt to
			// save the changes again.
			using (DocumentResults docList = Batch.Documents)
			{
				foreach (Document resultDoc in docList)
				{
					// Documents are reset even if they were never shown, because this review may
					// not have displayed every document in the batch.
					resultDoc.MarkDocumentForRescan(ScanQueueID, false, true);
					resultDoc.ResetDocumentNeedsAttentionStatus(DocumentStatus.Available);

					using (_session.Security.OverrideDocumentTypePrivilegeChecks(
						new List<DocumentPrivilege>
						{
							DocumentPrivilege.OverrideRead,
							DocumentPrivilege.OverrideViewRevisions
						}))
					{
						for (int pageIndex = 0; pageIndex < resultDoc.DefaultRenditionOfLatestRevision.Pages.Count; pageIndex++)
						{
							resultDoc.DefaultRenditionOfLatestRevision.Pages[pageIndex].AddPagesAfter = false;
							resultDoc.DefaultRenditionOfLatestRevision.Pages[pageIndex].AddPagesBefore = false;
							resultDoc.SetPageRescanInfo(pageIndex, ScanQueueID, false, false);
						}
					}
				}
			}

			// For a custom process this resets the document set rather than the batch's OK list.
			ResetQaReviewStatusAndAdHocTargetIdForDocsInDocSet();

			// Commit the changes.
			Batch.Save();

			UndoAllLogItems();
		}

		/// <summary>
		/// Resets Current QA-Reviewed docs to not be QA-Reviewed.
		/// </summary>
		public void ResetCurrentQAReviewDocs()
		{
			Batch.MarkedForQaReindex = false;
			Batch.MarkedForQaRescan = false;
			Batch.MarkedForManagerResolution = false;

			// it's possible that not all documents were displayed to the user during the QA
			// review process, so we need to go through and update all documents in the batch.
			// Any that weren't updated had the correct status anyway, so it doesn't hurt to
			// save the changes again.
			using (DocumentResults batchDocResults = Batch.Documents)
			{
				List<qareviewstat> resetList = new List<qareviewstat>();
				while (batchDocResults.MoveNext())
				{
					// A document with no stored stat gets a new NotReviewed entry, so every
					// document in the batch ends up in resetList.
					qareviewstat doc = _documentsQAReviewStats.FirstOrDefault(stat => stat.itemnum == batchDocResults.Current.ID);
					if (doc == null)
					{
						doc = new qareviewstat()
						{
							reviewmode = (long)QaReviewModes.QAReview,
							reviewstatus = (long)QaReviewStatus.NotReviewed,
							batchnum = Batch.ID,
							itemnum = batchDocResults.Current.ID,
						};
					}
					resetList.Add(doc);

					// Check to see if this document is a marked for rescan
					if (batchDocResults.Current.Status == DocumentStatus.MarkedForRescanNotMeditech
						|| batchDocResults.Current.Status == DocumentStatus.MarkedForRescan)
					{
						batchDocResults.Current.MarkDocumentForRescan(ScanQueueID, false, true);
					}

					bool shouldSaveDoc = false;
					// A batch document that was not in CoreDocuments when the last snapshot was
					// taken keeps its current status.
					if (_previousDocsStatus.TryGetValue(batchDocResults.Current.ID, out DocumentStatus previousStatus)
						&& batchDocResults.Current.Status != previousStatus)
					{
						batchDocResults.Current.Status = previousStatus;
						shouldSaveDoc = true;
					}

					// Check to see if any of the pages are marked for rescan
					using (_session.Security.OverrideDocumentTypePrivilegeChecks(
						new List<DocumentPrivilege>
						{
							DocumentPrivilege.OverrideRead,
							DocumentPrivilege.OverrideViewRevisions
						}))
					{
						for (int pageIndex = 0; pageIndex < batchDocResults.Current.DefaultRenditionOfLatestRevision.Pages.Count; pageIndex++)
						{
							if (batchDocResults.Current.DefaultRenditionOfLatestRevision.Pages[pageIndex].AddPagesAfter
								|| batchDocResults.Current.DefaultRenditionOfLatestRevision.Pages[pageIndex].AddPagesBefore)
							{
								batchDocResults.Current.DefaultRenditionOfLatestRevision.Pages[pageIndex].AddPagesAfter = false;
								batchDocResults.Current.DefaultRenditionOfLatestRevision.Pages[pageIndex].AddPagesBefore = false;
								shouldSaveDoc = true;
							}

							if (batchDocResults.Current.DefaultRenditionOfLatestRevision.Pages[pageIndex].NeedsRescan)
							{
								batchDocResults.Current.SetPageRescanInfo(pageIndex, ScanQueueID, false, false);
							}
						}
					}

					if (shouldSaveDoc)
					{
						batchDocResults.Current.Save();
					}
				}

				// The list is saved only after every document has been processed, because
				// Batch.Documents is still open inside this using block.
				RevertBatchForQAReview(resetList);
			}

			// Batch.Save must come after the loop, because the three batch flags cleared above are
			// persisted here.
			Batch.Save();
			UndoAllLogItems();
		}

		/// <summary>
		/// Clears the rescan flag of the page at the specified index of the document.
		/// </summary>
		private static void setPageRescanInfo(Document document, int index)
		{
			// Unlike the instance paths, which pass ScanQueueID, this passes a scan queue ID of 0.
			document.SetPageRescanInfo(index, 0L, false, false);
		}

		/// <summary>
		/// Resets the passed ID of the document to not be OKed in QA review.
		/// </summary>
		/// <param name="batchID">The ID of the batch.</param>
		/// <param name="docID">The ID of the document that was OKed durring a QA review.</param>
		/// <returns>True or False as whether or not it was reset.</returns>
		public bool ResetBatchDocumentForQAReview(long batchID, long docID)
		{
			Meldanix.Core.Data.BatchScanDataAccess batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);
			return batchScanDataAccess.ResetDocumentOKedInQAReview(batchID, docID);
		}

		/// <summary>
		/// Resets all documents in the batch to not be OKed in QA review.
		/// </summary>
		/// <param name="docReviewStatList">
		/// The list of documents to revert QA review statuses for.
		/// </param>
		public void RevertBatchForQAReview(List<qareviewstat> docReviewStatList)
		{
			Meldanix.Core.Data.BatchScanDataAccess batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);
			batchScanDataAccess.SaveDocumentsForQAReviewStats(docReviewStatList);
		}

		/// <summary>
		/// Resets specific documents to not be OKed in QA review.
		/// </summary>
		/// <param name="session">
		/// The session used to access the corresponding datasource and insert the data.
		/// </param>
		/// <param name="batchId">
		/// The batch ID of the batch that specified documents are a part of.
		/// </param>
		/// <param name="documentsToBeReset">
		/// The IDs of the documents in the batch to be reset.
		/// </param>
		public static void ResetSpecifiedDocumentsForQAReview(
			Session session,
			long batchId,
			List<long> documentsToBeReset)
		{
			Meldanix.Core.Data.BatchScanDataAccess batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(session);
			batchScanDataAccess.ResetSpecifiedDocumentsForQAReview(batchId, documentsToBeReset);
		}

		/// <summary>
		/// Resets the QA review statuses of all docs in the batch to be “Not QA Reviewed”
		/// </summary>		
		public bool ResetBatchForQAReview()
		{
			// Only OK log entries are undone, so rescan, reindex and manager marks stay logged.
			UndoAllLogItems(item => item is DocModDocumentReceivedQaReviewOK
				|| item is DocModDocumentReceivedManagerOK);
			ScanningLogAuditEntry.LogBatchAction(Batch,
				ScanningLogAuditEntry.Actions.QAResetStatus);

			return ResetQaReviewStatusAndAdHocTargetIdForDocsInDocSet();
		}

		public BatchStatus StopQAReview(
			bool allActionsHaveBeenReset, bool resetOKedDocuments)
		{
			// This must run before SaveQAReviewProgress, which clears _logList. If run after, the
			// stop entry would report zero actions.
			LogStopQAReview(Batch, _logList);
			var status = SaveQAReviewProgress(allActionsHaveBeenReset, resetOKedDocuments, false);
			// The saved counts are cleared only after LogStopQAReview has included them, so each
			// session reports them once.
			_savedExtraInfo = (0, 0);
			return status;
		}

		public BatchStatus SaveQAReviewProgress(
			bool allActionsHaveBeenReset, bool resetOKedDocuments, bool documentSeparation = false)
		{
			if (documentSeparation)
			{
				// During document separation the counts are gathered before _logList is cleared
				// below. They are added into _savedExtraInfo so that StopQAReview still reports
				// them later.
				var (deleteCount, totalPageCount) = GetExtraInfo(Batch, _logList);
				_savedExtraInfo.Item1 += deleteCount;
				_savedExtraInfo.Item2 += totalPageCount;
			}

			// Pending progress is committed before any reset, so a reset always works on the saved
			// state.
			_progressStack.CommitChanges();
			if (allActionsHaveBeenReset)
			{
				ResetAllQAReviewActions();
			}
			else if (resetOKedDocuments)
			{
				ResetBatchForQAReview();
			}
			// Clearing the log after the resets means later undo calls can no longer reach the
			// actions from this save.
			_logList.Clear();

			BatchStatus status = Batch.Status;
			if (resetOKedDocuments)
			{
				// The review set is rebuilt with a new empty progress stack, so earlier actions
				// can no longer be undone.
				GetDocumentsForQAReview(true);
			}
			return status;
		}

		private (long deleteCount, long totalPageCount) GetExtraInfo(BatchScan batch,
			IEnumerable<UndoableIndexingActionDocumentLogItem> completedActions)
		{
			var affectedDocumentIds = new HashSet<long>();
			var totalPageCount = 0L;

			foreach (var item in completedActions)
			{
				// HashSet.Add returns false for an ID that is already present. A document's pages
				// are therefore added only the first time any of its non-page actions is seen.
				var added = affectedDocumentIds.Add(item.ActualDocument.ID);
				switch (item)
				{
					// A page rescan adds exactly one page, even when its document is also touched
					// by other actions.
					case DocModMarkedPageRescan _:
						totalPageCount++;
						break;
					default:
						if (added)
						{
							using (batch.Session.Security.OverrideDocumentTypePrivilegeChecks(
								new List<DocumentPrivilege>
								{
									DocumentPrivilege.OverrideRead,
									DocumentPrivilege.OverrideViewRevisions
								}))
							{
								totalPageCount += GetPageCountForDocument(item.ActualDocument, batch.Session);
							}
						}
						break;
				}
			}

			// deleteCount here is the number of distinct documents touched by logged actions.
			// Deleted documents are added separately below.
			var deleteCount = affectedDocumentIds.LongCount();

			// Deletes and appends come from the progress stack rather than the log. A deletion has
			// no _logList entry, and an append adds the target document's page count.
			var progressList = _progressStack.ToList() ?? Enumerable.Empty<QAReviewProgressItem>();
				foreach (var progress in progressList)
				{
					if (progress.ProgressType == QAReviewProgressItem.QAReviewProgressTypes.DeleteDocumentPage
					    && progress.DeletedDocumentPage != null)
					{
						totalPageCount++;
					}

					if (progress.ProgressType == QAReviewProgressItem.QAReviewProgressTypes.DeleteDocument
					    && progress.DeletedDocument != null)
					{
						using (batch.Session.Security.OverrideDocumentTypePrivilegeChecks(
							new List<DocumentPrivilege>
							{
								DocumentPrivilege.OverrideRead,
								DocumentPrivilege.OverrideViewRevisions
							}))
						{
							// Example: a deleted 5-page document adds 5 to totalPageCount and 1 to
							// deleteCount.
							totalPageCount += GetPageCountForDocument(progress.DeletedDocument, batch.Session);
							deleteCount++;
						}
					}

					if (progress.ProgressType == QAReviewProgressItem.QAReviewProgressTypes.AppendDocument)
					{
						// The pages of the affected document of an append action count toward the total page count.
						var doc = Document.FromID(batch.Session, progress.AffectedDocumentId);
						if (doc != null)
						{
							using (batch.Session.Security.OverrideDocumentTypePrivilegeChecks(
								new List<DocumentPrivilege>
								{
									DocumentPrivilege.OverrideRead,
									DocumentPrivilege.OverrideViewRevisions
								}))
							{
								totalPageCount += GetPageCountForDocument(doc, batch.Session);
							}
						}
					}
				}

			return (deleteCount, totalPageCount);
		}

		private long GetPageCountForDocument(Document doc, Session session)
		{
			var rendition = doc.DefaultRenditionOfLatestRevision;
			return rendition.FileTypeID == (long)FileTypes.PDF
				? rendition.GetPageCount(session)
				: rendition.Pages.LongCount();
		}

		private void LogStopQAReview(BatchScan batch,
			IEnumerable<UndoableIndexingActionDocumentLogItem> completedActions)
		{
			var (extraInfo1, extraInfo2) = GetExtraInfo(batch, completedActions);
			extraInfo1 += _savedExtraInfo.Item1;
			extraInfo2 += _savedExtraInfo.Item2;
			if (batch.Status == BatchStatus.PendingReIndex)
			{
				ScanningLogAuditEntry.LogBatchAction(batch,
					ScanningLogAuditEntry.Actions.ReviewActionsNotSubmitted_Manager,
					extraInfo1: extraInfo1,
					extraInfo2: extraInfo2);
			}
			else if (batch.Status == BatchStatus.QAReIndex)
			{
				ScanningLogAuditEntry.LogBatchAction(batch,
					ScanningLogAuditEntry.Actions.ReviewActionsNotSubmitted_ReIndex,
					extraInfo1: extraInfo1,
					extraInfo2: extraInfo2);
			}
			else
			{
				ScanningLogAuditEntry.LogBatchAction(batch,
					ScanningLogAuditEntry.Actions.ReviewActionsNotSubmitted_QA,
					extraInfo1: extraInfo1,
					extraInfo2: extraInfo2);
			}
		}

		/// <summary>
		/// Save auto scroll settings for reverifying pages QA Review.
		/// </summary>
		/// <param name="autoScrollState">Indicates if it's auto scroll in backwards direction.</param>
		/// <param name="autoScrollDelay">Indicates if Auto scroll should use a delay.</param>
		public void SaveAutoScrollDetailsIfChanged(long autoScrollState, long autoScrollDelay)
		{
			// Settings are saved only when they differ from the values last loaded, so the Get
			// methods must be called first for this comparison to work.
			if (_autoScrollState != autoScrollState)
			{
				DocumentImagingLayout.SaveSelectedLayoutByContext(
					_session.DataSourceName,
					_session.User.ID,
					global::Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.AutoscrollState,
					autoScrollState);
			}
			if (_autoScrollDelay != autoScrollDelay)
			{
				DocumentImagingLayout.SaveSelectedLayoutByContext(
					_session.DataSourceName,
					_session.User.ID,
					global::Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.AutoscrollDelay,
					autoScrollDelay);
			}
		}

		/// <summary>
		/// Gets the user's auto scroll state from the database.
		/// </summary>
		/// <returns>True if auto scroll in backwards direction.</returns>
		public long GetQAProcessAutoScrollState()
		{
			_autoScrollState = GetAutoScrollState(_session);
			return _autoScrollState;
		}

		/// <summary>
		/// Gets the user's auto scroll delay from the database.
		/// </summary>
		/// <returns>
		/// String can be "Manual", "5 seconds", "10 seconds", "15 seconds", or "20 seconds"
		/// and indicates whether the review process should automatically pull up the next 
		/// document in the queue and how long to pause.
		/// </returns>
		public long GetQAProcessAutoScrollDelay()
		{
			_autoScrollDelay = GetAutoScrollDelay(_session);
			return _autoScrollDelay;
		}

		/// <summary>
		/// Undoes the last QA action.
		/// </summary>
		/// <returns>The new current document to review.</returns>
		public Document UndoLastQAAction()
		{
			if (_progressStack != null)
			{
				QAReviewProgressItem item = _progressStack.Undo();
				if (item != null)
				{
					removeUndoItemsFromLogList(item);
					// The document is found again by ID, so if the undone action's document is no
					// longer in the list this returns null.
					return Documents.FirstOrDefault(d => d.ID == item.AffectedDocumentId);
				}
			}

			return null;
		}

		private void removeUndoItemsFromLogList(QAReviewProgressItem undoItem)
		{
			if (undoItem.OriginalLogItems != null && _logList?.Any() == true)
			{
				// This walks the undone item's log entries from last to first and drops the
				// matching tail of _logList. It relies on the entries having been appended to
				// _logList in the same order, with nothing logged after them.
				for (int i = undoItem.OriginalLogItems.Count - 1; i >= 0; i--)
				{
					Type undoItemType = undoItem.OriginalLogItems[i].GetType();
					// The last entry is read again on every pass, because each match removes it
					// and exposes the one before it.
					Type loggedItemType = _logList.Last().GetType();

					// Types are matched in both directions so that a base log type and a derived
					// one count as the same entry.
					if (undoItemType.IsAssignableFrom(loggedItemType) ||
						loggedItemType.IsAssignableFrom(undoItemType))
					{
						_logList.RemoveAt(_logList.Count - 1);
					}
				}
			}
		}

		/// <summary>
		/// Gets the user's auto scroll delay from the database.
		/// </summary>
		/// <param name="session">The session that is required when retrieving db layout information.</param>
		/// <returns>Indicates whether the review process should automatically pull up the next 
		/// document in the queue and how long to pause.</returns>
		public static long GetAutoScrollDelay(Session session)
		{
			DocumentImagingLayout delayInfo = DocumentImagingLayout.GetSelectedLayoutByContext(
					session.DataSourceName,
					session.User.ID,
					global::Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.AutoscrollDelay);
			if (delayInfo == null)
			{
				// With no stored setting the delay defaults to 5.
				return 5L;
			}
			else
			{
				return delayInfo.SelectedLayout;
			}
		}

		/// <summary>
		/// Gets the user's auto scroll state from the database.
		/// </summary>
		/// <param name="session">The session that is required when retrieving db layout information.</param>
		/// <returns>Indicates if it's auto scroll in backwards direction.</returns>
		public static long GetAutoScrollState(Session session)
		{
			// With no stored setting the state defaults to 0.
			long backScrollState = 0;

			DocumentImagingLayout stateInfo = DocumentImagingLayout.GetSelectedLayoutByContext(
					session.DataSourceName,
					session.User.ID,
					global::Meldanix.Common.Core.Scanning.DocumentImagingLayout.LayoutContext.AutoscrollState);
			if (stateInfo == null)
			{
				return backScrollState;
			}
			else
			{
				return stateInfo.SelectedLayout;
			}
		}

		/// <summary>
		/// Indicates whether this is a QA or Manager review.
		/// </summary>
		/// <returns>True if it is a QA or Manager review process.</returns>
		public bool IsQAReview()
		{
			return (Batch != null
				&& (Batch.Status == BatchStatus.PendingQA || Batch.Status == BatchStatus.PendingReIndexQA));
		}

		/// <summary>
		/// Checks to see if the batch ID passed in matches the current batch.
		/// </summary>
		/// <param name="batchID">The current batch ID to check.</param>
		/// <returns>True or False</returns>
		public bool CheckBatchID(long batchID)
		{
			return batchID == Batch.ID;
		}

		/// <summary>
		/// Closes the review process for the current user and transitions the batch to the
		/// appropriate state.
		/// </summary>
		/// <param name="transitionBatch">
		/// If true, then the batch is transitioned to the appropriate step. If false, then
		/// the batch is closed regardless of how many documents still need to be reviewed.
		/// </param>
		/// <param name="allActionsHaveBeenReset">
		/// True when all of the review actions that will have been taken for this batch have
		/// been reset.
		/// </param>
		/// <param name="reviewComplete">
		/// True if the user intentionally closed the review process instead of clicking the
		/// 'X' close button on the form.
		/// </param>
		/// <returns>
		/// The new status of the current batch. This should be used to determine if the code
		/// needs to attempt to exit the custom scan process module if it is running in
		/// CustomScanProcess mode.
		/// </returns>
		public BatchStatus CloseAndTransitionQAReview
		(
			bool transitionBatch,
			bool allActionsHaveBeenReset,
			bool reviewComplete
		)
		{
			if (Batch.ScanQueue.CustomScanProcess)
			{
				return CloseAndTransition(transitionBatch);
			}

			// A completed review runs the routing chain below. The first branch that matches sets
			// the batch's next status and returns.
			if (reviewComplete && transitionBatch)
			{
				// If it's not a Manager Review, then the batch needs to be transitioned to be returned to the
				// manager for resolution.
				if (Batch.Status != BatchStatus.PendingReIndex)
				{
					Batch.ReceivedQaReview = true;
				}

				if (Batch.Status == BatchStatus.PendingReIndex)
				{
					// After a manager review the batch keeps its reindex mark only while some
					// document is still marked for QA reindex.
					if (!Batch.Documents.Any<Document>(doc => doc.Status == DocumentStatus.CommittedMarkedForQAReIndex
						|| doc.Status == DocumentStatus.MarkedForQAReIndex))
					{
						Batch.MarkedForQaReindex = false;
					}

					Batch.MarkedForManagerResolution = false;
				}

				// Rescan wins over every later route unless manager resolution is still pending.
				if (!Batch.MarkedForManagerResolution && Batch.MarkedForQaRescan)
				{
					UpdateBatchDocumentCount();
					ScanProcessManager.TryTransitionBatchToStatus(
						_session, Batch, BatchStatus.BackToOperator);
					return Batch.Status;
				}

				// This runs only when a manager review still has documents that are not OKed and
				// not marked. ReceivedQaReview is cleared so the batch goes through QA again.
				if (Batch.Status == BatchStatus.PendingReIndex && documentsNeedReviewed(Batch))
				{
					Batch.ReceivedQaReview = false;
					ScanProcessManager.ForceBatchToStatus(
						_session, Batch, BatchStatus.PendingReVerification);
					return CloseAndTransition(true);
				}

				if (Batch.Status == BatchStatus.QAReIndex || Batch.Status == BatchStatus.ManagerReIndex)
				{
					if (Batch.MarkedForManagerResolution)
					{
						ScanProcessManager.TryTransitionBatchToStatus(
							_session, Batch, BatchStatus.PendingReIndex);
						return Batch.Status;
					}
				}

				// This check can only be reached when manager resolution is not set, because the
				// block above returns when it is.
				if (Batch.Status == BatchStatus.QAReIndex || Batch.Status == BatchStatus.ManagerReIndex)
				{
					if (Batch.ScanQueue.ReverifyReindexedDocuments)
					{
						ScanProcessManager.TryTransitionBatchToStatus(
							_session,
							Batch,
							BatchStatus.PendingQA);
						return Batch.Status;
					}
				}

				// The flags are read before Close, so that MarkQACircuitFinished runs only when
				// nothing is left marked.
				bool markForQAReIndex = (!Batch.MarkedForManagerResolution && !Batch.MarkedForQaRescan
					  && !Batch.MarkedForQaReindex);
				Batch.Close(true, false);

				if (markForQAReIndex)
				{
					Batch.MarkQACircuitFinished();
				}

				return Batch.Status;
			}

			// check to see if any processing on the batch needs to occur.
			if (Batch.Status == BatchStatus.PendingQA
				|| Batch.Status == BatchStatus.PendingReIndexQA)
			{
				// This reset runs only when the queue shows the exported flag in QA and not
				// everything has already been reset.
				if (FlagUtility.IsFlagSet(Batch.ScanQueue.RawScanFlags5,
					ScanFlags5.ShowExportedFlagInQa)
					&& !allActionsHaveBeenReset)
				{
					// Undo changes to exported flag
					ResetCurrentQAReviewDocs();
				}
			}

			UpdateBatchDocumentCount();

			// transition the batch to the correct state
			if (allActionsHaveBeenReset)
			{
				// After a full reset, a batch in PendingReIndexQA returns to PendingQA, and every
				// other status is left as it is.
				if (Batch.Status == BatchStatus.PendingReIndexQA)
				{
					ScanProcessManager.TryTransitionBatchToStatus(
						_session, Batch,
						BatchStatus.PendingQA);
				}
				return Batch.Status;
			}

			return CloseAndTransition(transitionBatch);
		}

		/// <summary>
		/// Update DocumetnProperty values for an add pages document.
		/// </summary>
		/// <returns>True or false as whether the update occurred successfully.</returns>
		public bool TrySetDocumentAddPageFlags(Session session, long docID, string[] documentPageUpdates, long pageCount, bool log)
		{
			bool success = false;
			if (Batch != null)
			{
				var currentDocument = Documents.FirstOrDefault(d => d.ID == docID);
				try
				{
					// All exceptions are swallowed here and reported only as false.
					SetDocumentAddPageFlags(session, Batch, currentDocument, documentPageUpdates, pageCount, log);
					success = true;
				}
				catch
				{
					success = false;
				}
			}

			return success;
		}

		/// <summary>
		///	Update DocumetnProperty values for an add pages appending document.
		/// </summary>
		public static void SetDocumentAddPageFlags(Session session, BatchScan batch, Document doc, string[] documentPageUpdates, long pageCount, bool log)
		{
			if (batch != null)
			{
				batch.SetDocumentAddPagesFlags(doc, documentPageUpdates, pageCount, log);
			}
		}

		/// <summary>
		/// Check to see if there are documents that do not have a QAReviewStat
		/// </summary>
		/// <param name="batch">The batch to evaluate.</param>
		private bool documentsNeedReviewed(BatchScan batch)
		{
			bool returnValue = false;

			Meldanix.Core.Data.BatchScanDataAccess batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);
			List<long> documentsOKedInQAReview = null;
			DataObjectList<qareviewstat> docList = batchScanDataAccess.GetDocumentsQAReviewStats(batch.ID, (long)(QaReviewModes.QAReview),
				(long)QaReviewStatus.Ok);
			if (docList != null && docList.Count > 0)
			{
				documentsOKedInQAReview = docList.Select(stat => stat.itemnum).ToList();
			}

			// A null or empty OK list makes this return false, even when no document has been
			// reviewed.
			if (documentsOKedInQAReview?.Count > 0)
			{
				using (DocumentResults docsInBatch = batch.Documents)
				{
					while (docsInBatch.MoveNext())
					{
						//compare the reviewedDocs with each one to find remaining docs to review
						if (!documentsOKedInQAReview.Contains(docsInBatch.Current.ID)
							&& docsInBatch.Current.Status != DocumentStatus.MarkedForQAReIndex
							&& docsInBatch.Current.Status != DocumentStatus.CommittedMarkedForQAReIndex
							&& docsInBatch.Current.Status != DocumentStatus.MarkedForManagerResolution
							&& docsInBatch.Current.Status != DocumentStatus.CommittedMarkedForManagerResolution)
						{
							returnValue = true;
						}
					}
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Updates the total documents for the current batch.
		/// This handles modified batch data sources correctly.
		/// </summary>
		private void UpdateBatchDocumentCount()
		{
			long docsUpdated;
			long pagesUpdated;
			// The counts themselves are discarded; the call is made for its effect on the batch.
			Batch.GetDocumentCounts(out docsUpdated, out pagesUpdated);
		}

		#endregion

		/// <summary>
		/// Saves all changes made during this QA review process to the database.
		/// </summary>
		public void CommitChangesMadeInCurrentQAReviewProcess()
		{
			_progressStack.CommitChanges();
		}

		/// <summary>
		/// This is used when a document is separated. After the doc sep occurs, 
		/// the documents list needs to be updated to add any new documents.
		/// </summary>
		public void UpdateDocumentsForQAReviewAfterDocSep()
		{
			// The document overrides are released and recreated before the reload, because
			// GetDocumentsForQAReview adds new ones to the list.
			GrantedDocumentLevelClearanceList.Dispose();
			_grantedDocumentLevelClearanceSet = _session.Security.CreateOverrideList();
			GetDocumentsForQAReview(true);
			if (Batch?.ScanQueue.CustomScanProcess ?? false)
			{
				GrantedProcessLevelClearanceList.Dispose();
				_grantedProcessLevelClearanceSet = _session.Security.CreateOverrideList();
				RetrieveDocumentInformation();
			}

			if (Batch != null)
			{
				// The stats are reloaded so that new documents from the separation are included.
				_documentsQAReviewStats = GetDocumentsQAReviewStats(Batch.ID, _session, -1);
			}
		}

		public void GetDocumentsForQAReview(bool newStack)
		{
			// Document statuses are snapshotted before the list is reloaded.
			// ResetCurrentQAReviewDocs restores them from this snapshot.
			_previousDocsStatus.Clear();
			foreach (Document doc in CoreDocuments)
			{
				// Dictionary.Add throws on a duplicate ID, so CoreDocuments must not list a
				// document twice.
				_previousDocsStatus.Add(doc.ID, doc.Status);
			}

			// the IDs of the documents currently under review
			List<long> currentDocIds = new List<long>();

			// if we are not in a custom status step, reload the documents
			if (!Batch.ScanQueue.CustomScanProcess)
			{
				CoreDocuments = new DocumentList();
				using (DocumentResults batchDocs = Batch.Documents)
				{
					foreach (Document doc in batchDocs)
					{
						// only add it to the documents that will be reviewed; index documents
						// don't ever need to show up
						if (doc.DocumentTypeGroupID != Routing.ScanProcessManager.SYSTEMDOCUMENTTYPEGROUP
							&& doc.Status != DocumentStatus.Error)
						{
							// In QAReIndex or ManagerReIndex, only committed documents or
							// documents marked for QA reindex are reviewed. In any other status
							// this first filter lets every document through.
							if ((Batch.Status != BatchStatus.QAReIndex
								&& Batch.Status != BatchStatus.ManagerReIndex)
								|| doc.Status == DocumentStatus.Committed
								|| doc.Status == DocumentStatus.CommittedMarkedForQAReIndex
								|| doc.Status == DocumentStatus.MarkedForQAReIndex)
							{
								// A manager review (PendingReIndex) shows only documents marked
								// for manager resolution.
								if (Batch.Status != BatchStatus.PendingReIndex
								    || doc.Status == DocumentStatus.MarkedForManagerResolution
								    || doc.Status == DocumentStatus.CommittedMarkedForManagerResolution)
								{
									// Each reviewed document is given an override for the modify
									// privilege, held in GrantedDocumentLevelClearanceList.
									GrantedDocumentLevelClearanceList.Add(_session.Security.OverrideDocumentPrivilegeChecks(
											doc.ID,
											DocumentPrivilege.OverrideModify));
									if (!CoreDocuments.Contains(doc))
									{
										CoreDocuments.Add(doc);
									}
								}
							}
						}
					}
				}
			}

			// With newStack false, the progress items are kept only for documents still under
			// review, and in their original order.
			if (newStack)
			{
				_progressStack = new QAReviewProgressStack(false);
			}
			else
			{
				currentDocIds.AddRange(CoreDocuments.Select(doc => doc.ID));

				// Remove progress items for the documents that are no longer in the QA review
				QAReviewProgressStack tempStack = new QAReviewProgressStack(false);
				// The copy lists the items in the reverse of the order the stack needs, so
				// tempStack is pushed and then popped once more below to restore that order.
				foreach (QAReviewProgressItem item in _progressStack.ToList())
				{
					if (currentDocIds.Contains(item.AffectedDocumentId))
					{
						tempStack.Push(item);
					}
				}

				// the QAReviewProcessStack puts the items at the bottom of the stack when it creates a copy
				// of the stack, so we need to create a temporary stack, pop all the items off the stack and
				// then push them onto a new stack to recreate the stack in its original order.
				QAReviewProgressStack newProgressStack = new QAReviewProgressStack(false);
				while (tempStack.Count > 0)
				{
					newProgressStack.Push(tempStack.Pop());
				}

				_progressStack = newProgressStack;
			}
		}

		private bool ShouldExcludeAlreadyReviewedDocs()
		{
			if (Batch.ScanQueue != null 
				&& (Batch.Status == BatchStatus.PendingQA
				|| Batch.Status == BatchStatus.PendingReIndexQA))
			{
				return !FlagUtility.IsFlagSet(Batch.ScanQueue.RawScanFlags5,
					ScanFlags5.ShowExportedFlagInQa);
			}

			return false;
		}

		/// <summary>
		/// Stores an indexed document without affecting the batch.
		/// </summary>
		/// <param name="indexedDocument">The document to be stored.</param>
		internal void StoreIndexedDocument(Document indexedDocument)
		{
			DocumentStorageProperties properties = new DocumentStorageProperties();
			// Keyword logging is always skipped here. Workflow and auto-foldering are skipped
			// unless the queue enables them.
			properties.StorageOptions = StorageOptions.SkipKeywordLogging | StorageOptions.SkipMeditech;
			properties.DocumentProperties.DocumentStatus = DocumentStatus.Available;

			ScanQueue scanQueue = Batch.ScanQueue;

			if (!scanQueue.AutoFolder)
			{
				properties.StorageOptions |= StorageOptions.SkipAutoFoldering;
			}

			if (!scanQueue.InitiateWorkflow)
			{
				properties.StorageOptions |= StorageOptions.SkipWorkflow;
			}

			properties.DocumentProperties.StorageType = StorageType.Update;
			properties.DocumentProperties.ReindexDocument = true;
			properties.DocumentProperties.CommitDocument = false;
			properties.BatchProperties.ScanQueue = scanQueue;

			StorageHandler.StoreDocument(_session, indexedDocument, properties);
		}

		/// <summary>
		/// Stores an appended document.
		/// </summary>
		/// <param name="appendedDocument">the document to be stored</param>
		/// <param name="lastIndexedDocument">the last document</param>
		internal void StoreAppendedDocument(Document appendedDocument,
			Document lastIndexedDocument)
		{
			//guard clause
			if (appendedDocument == null)
			{
				throw new InvalidOperationException("Failed to commit append pages action.");
			}
			// purge the old versions of the appended to document - no reason to purge the 
			// indexed document at this point in time since we want to save it off as an undo
			// action
			using (_session.Security
				.OverrideClientPrivilegeChecks(ClientPrivilege.DeviceManagement))
			using (_session.Security
				.OverrideClientPrivilegeChecks(ClientPrivilege.Index))
			using (_session.Security
				.OverrideClientPrivilegeChecks(ClientPrivilege.AdhocQueryAndReport))
			{
				Document.Purge(_session, appendedDocument, PurgeFlags.All);
			}

			StorageOptions storageOptions = StorageOptions.SkipWorkflow | StorageOptions.SkipMeditech;
			if (Batch != null && !Batch.ScanQueue.AutoFolder)
			{
				storageOptions |= StorageOptions.SkipAutoFoldering;
			}

			DocumentStorageProperties properties = new DocumentStorageProperties();
			properties.StorageOptions = storageOptions;
			properties.DocumentProperties.StorageType = StorageType.Update;
			// The commit state is kept as it is, so a committed target stays committed.
			properties.DocumentProperties.CommitDocument = lastIndexedDocument.IsCommitted;
			properties.BatchProperties.ScanQueue = Batch.ScanQueue;

			StorageHandler.StoreDocument(_session, lastIndexedDocument, properties);
		}

		/// <summary>
		/// Marks the specified document as having completed the QA process.
		/// </summary>
		/// <param name="document">The document or revision to mark as done.</param>
		/// <param name="reviewStatus">The QA review status of the document - pass in QaReviewStatus.OK or QaReviewStatus.NotReviewed.</param>
		internal void MarkQAProcessCompleteOnDocument(Document document, long reviewStatus)
		{
			Meldanix.Core.Data.BatchScanDataAccess batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);
			batchScanDataAccess.MarkQAProcessCompleteOnDocument(document.ID, Batch.ID, reviewStatus);
		}

		/// <summary>
		/// Verifies that the current document is part of the QA review process.
		/// </summary>
		private void VerifyDocumentIsPartOfCurrentReviewProcess()
		{
			// verify that the current document was part of the batch.
			if (CurrentDocument == null)
			{
				throw new InvalidOperationException("Unable to perform the QA review "
					+ "action because the document isn't a part of the current QA "
					+ "review process");
			}
		}

		private bool ResetQaReviewStatusAndAdHocTargetIdForDocsInDocSet()
		{
			// Custom processes reset the document set and always report true. Otherwise the result
			// comes from the data layer.
			if (IsCustomProcess)
			{
				var batchDocumentDataAccess = new Meldanix.Core.Data.BatchDocumentDataAccess(_session);
				batchDocumentDataAccess.ResetQaReviewStatusForDocsInDocSet(
					BatchDocumentSet.DocumentSetID);
				batchDocumentDataAccess.ResetAdHocTargetIdForDocsInDocSet(
					BatchDocumentSet.DocumentSetID);
				return true;
			}

			var batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);
			return batchScanDataAccess.ResetDocumentsOKedInQAReview(Batch.ID);
		}

		/// <summary>
		/// Adds the specified LogItem to the internal logList.
		/// </summary>
		/// <param name="doc">The document the LogItem is about</param>
		/// <param name="session">The logged in session</param>
		/// <param name="logType">The type of LogItem that should be created</param>
		/// <param name="pageID">(optional) The ID (zero based) of the page of the document the LogItem is about</param>
		/// <returns>The newly created LogItem</returns>
		private UndoableIndexingActionDocumentLogItem AddQALogItem(Document doc, Session session, QAProcessLogItems logType,
					long scanQueueID, long pageID = 0, DocumentType previousDocumentType = null)
		{
			switch (logType)
			{
				case QAProcessLogItems.DocumentMarkedForRescan:
					{
						DocModMarkedDocumentRescan newLogItem = AuditEntry.NewEntry<DocModMarkedDocumentRescan>(session);
						newLogItem.Document = doc;
						newLogItem.ScanQueueID = scanQueueID;
						newLogItem.Save();
						_logList.Add(newLogItem);
						return newLogItem;
					}
				case QAProcessLogItems.PageMarkedForRescan:
					{
						DocModMarkedPageRescan newLogItem = AuditEntry.NewEntry<DocModMarkedPageRescan>(session);
						newLogItem.Document = doc;
						// The log stores a one-based page number, so zero-based page 3 is recorded
						// as 4.
						newLogItem.PageID = pageID + 1;
						newLogItem.ScanQueueID = scanQueueID;
						newLogItem.Save();
						_logList.Add(newLogItem);
						return newLogItem;
					}
				case QAProcessLogItems.DocumentMarkedForQAReIndex:
					{
						DocModMarkedForQaReIndex newLogItem = AuditEntry.NewEntry<DocModMarkedForQaReIndex>(session);
						newLogItem.Document = doc;
						newLogItem.ScanQueueID = scanQueueID;
						newLogItem.Save();
						_logList.Add(newLogItem);
						return newLogItem;
					}
				case QAProcessLogItems.DocumentMarkedForManagerReview:
					{
						DocModMarkedForManagerReview newLogItem = AuditEntry.NewEntry<DocModMarkedForManagerReview>(session);
						newLogItem.Document = doc;
						newLogItem.ScanQueueID = scanQueueID;
						newLogItem.Save();
						_logList.Add(newLogItem);
						return newLogItem;
					}
				case QAProcessLogItems.DocumentReceivedManagerOK:
					{
						DocModDocumentReceivedManagerOK newLogItem = AuditEntry.NewEntry<DocModDocumentReceivedManagerOK>(session);
						newLogItem.Document = doc;
						newLogItem.ScanQueueID = scanQueueID;
						newLogItem.DocumentTypeID = doc.DocumentTypeID;
						newLogItem.Save();
						_logList.Add(newLogItem);
						return newLogItem;
					}
				case QAProcessLogItems.DocumentReceivedQaReviewOK:
					{
						DocModDocumentReceivedQaReviewOK newLogItem = AuditEntry.NewEntry<DocModDocumentReceivedQaReviewOK>(session);
						newLogItem.Document = doc;
						newLogItem.ScanQueueID = scanQueueID;
						newLogItem.DocumentTypeID = doc.DocumentTypeID;
						newLogItem.Save();
						_logList.Add(newLogItem);
						return newLogItem;
					}
				case QAProcessLogItems.DocumentReceivedIndexFromQaReIndex:
					{
						DocModIndexedFromQaReIndexQueue newLogItem = AuditEntry.NewEntry<DocModIndexedFromQaReIndexQueue>(_session);
						newLogItem.Document = doc;
						newLogItem.PreviousDocumentType = previousDocumentType;
						newLogItem.Save();
						_logList.Add(newLogItem);
						return newLogItem;
					}
				case QAProcessLogItems.DocumentDeleted:
					{
						// Unlike the other cases, this entry is never added to _logList. A
						// deletion is therefore not undone by UndoAllLogItems and is not counted
						// by GetExtraInfo through the log list.
						DocumentDeletedUnindexed action = AuditEntry.NewEntry<DocumentDeletedUnindexed>(_session);
						action.Document = CurrentDocument;
						action.Save();
						return action;
					}
			}
			return null;
		}

		private void UndoAllLogItems(Func<UndoableIndexingActionDocumentLogItem, bool> predicate = null)
		{
			// A null predicate means every logged item is undone and removed, as the stop and
			// reset paths expect.
			predicate ??= item => true;

			// Items are undone newest first, so later log entries are reversed before the earlier
			// ones they build on.
			foreach (var item in _logList.Where(predicate).Reverse())
			{
				item.LogUndo();
			}

			// Only the items that were undone are removed; any that did not match stay in the list
			// and can still be undone later.
			_logList.RemoveAll(item => predicate(item));
		}
	}
}
