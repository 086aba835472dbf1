/*
 * Adds scan-batch handling to document separation saves. When the batch ID resolves to a
 * BatchScan, the callbacks set status, batch ID and storage options before each document is
 * stored. After storage they link new documents to a batch document set or scan process. Once all
 * documents are stored, they update the batch sequence and write an audit entry. When the batch
 * cannot be loaded, the storage and delete callbacks forward to a plain
 * DocumentSeparationDataAdapter built in the constructor. Most decisions start from
 * GetSourceDocumentFromModifications, and the docset cache lasts across OnDocumentStored calls for
 * the adapter's lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Model.DocumentSeparation;
using FenteLor;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
	public class BatchSeparationDataAdapter : SeparationDataAdapter, IIndexingProvider
	{
		private readonly BatchOptionalParams _optionalParams;
		/// <summary>
		/// Stays true unless the batch's scan queue reports CustomProcessQueue as false; while it
		/// is true, OnDocumentStored never links new documents to docsets or scan processes.
		/// </summary>
		private bool _isLegacyQueue = true;
		/// <summary>
		/// True when the options name a document set (nonzero DocumentSetId); new documents then
		/// join that one set instead of their source document's set.
		/// </summary>
		private bool _isDocumentSeparationQueue;
		/// <summary>
		/// Scan process of the configured document set, read when that set is first cached; it
		/// stays 0 if the set is not found, and that blocks linking.
		/// </summary>
		private long _scanProcessID;
		/// <summary>
		/// Assigned only when the batch cannot be loaded, and used only behind Batch == null
		/// checks.
		/// </summary>
		private readonly DocumentSeparationDataAdapter _dataAdapter;
		/// <summary>
		/// Document sets keyed by DocumentSetID, filled lazily in OnDocumentStored so a set already
		/// present is not loaded again.
		/// </summary>
		private Dictionary<long, BatchDocumentSet> _batchDocumentSets = new Dictionary<long, BatchDocumentSet>();
		private BatchScan Batch { get; set; }
		public bool ClearKeywords { get; set; }

		public BatchSeparationDataAdapter(Core.Session session, BatchOptionalParams optionalParams, bool isSaveAll) :
			base(session)
		{
			_optionalParams = optionalParams;
			_isDocumentSeparationQueue = _optionalParams.DocumentSetId != 0;
			IsSaveAll = isSaveAll;
			ClearKeywords = false;

			// A null batch puts the adapter into delegating mode for its whole lifetime.
			Batch = BatchScan.FromID(Session, _optionalParams.BatchId);
			if (Batch == null)
			{
				_dataAdapter = new DocumentSeparationDataAdapter(Session, new DocumentOptionalParams(), IsSaveAll);
				return;
			}

			// A missing scan queue counts as a legacy queue.
			_isLegacyQueue = Batch.ScanQueue?.CustomProcessQueue ?? true;

			// ClearKeywords comes from the step the batch's first document currently sits in; any
			// null link in that chain leaves it false.
			var firstDoc = Batch.Documents.FirstOrDefault<Document>();
			if (firstDoc != null)
			{
				var activeBatchDoc = BatchDocument.FromID(session, firstDoc.ID);
				if (activeBatchDoc != null)
				{
					var docStep = BatchDocumentStep.FromID(session, activeBatchDoc.StatusStepID, false);
					ClearKeywords = docStep?.Settings?.ActionSettings?.Contains((long)InstanceActions.ClearKeywords) ?? false;
				}
			}
		}

		public override void OnBeforeDocumentStored(DocumentModel documentModel, Core.PageBasedDocumentEditor documentEditor)
		{
			if (Batch == null)
			{
				_dataAdapter.OnBeforeDocumentStored(documentModel, documentEditor);
				return;
			}
			// Documents with no identifiable source default to Staged.
			var documentStatus = DocumentStatus.Staged;
			var newDoc = GetSourceDocumentFromModifications(Session, documentModel);
			if (newDoc != null)
			{
				//Copy source document Status
				documentStatus = newDoc.Status;
				// An editor with no keyword records but an existing document starts from a clone
				// of that document's keywords, so the required-keyword check below can see them.
				if (documentEditor.KeywordProperties.KeywordRecords == null && documentEditor.DocumentProperties.Document != null)
				{
					documentEditor.KeywordProperties.KeywordRecords = new KeywordRecordList();
					var clonedKeywordRecords = documentEditor.DocumentProperties.Document.KeywordRecords.Clone() as KeywordRecordList;
					documentEditor.KeywordProperties.KeywordRecords.AddRange(clonedKeywordRecords);
				}
				// A live status is kept only when all required keywords have values; otherwise it
				// drops to its staged counterpart, e.g. Copied becomes CachedStaged.
				if (documentStatus == DocumentStatus.Active || documentStatus == DocumentStatus.Copied || documentStatus == DocumentStatus.SplitDocumentRetained)
				{
					if (!CanNewDocumentBeActive(documentEditor))
					{
						documentStatus = DocumentStatus.Active == documentStatus ? DocumentStatus.Staged :
										 DocumentStatus.Copied == documentStatus ? DocumentStatus.CachedStaged :
										 DocumentStatus.SplitDocumentRetained == documentStatus ? DocumentStatus.SplitDocumentStaged : documentStatus;
					}
				}
			}
			if (documentEditor.DocumentProperties.Document != null)
			{
				documentEditor.DocumentProperties.Document.Status = documentStatus;
			}
			else
			{
				//For new Docs
				documentEditor.DocumentProperties.DocumentStatus = documentStatus;
			}
		
			// the batch id needs to show up in the index
			documentEditor.BatchProperties.BatchID = _optionalParams.BatchId;
			// Set StorageOptions to Index Only for documents that
			// should not initiate a workflow.
			if (!ShouldInitiateWorkflow(documentModel))
			{
				documentEditor.StorageOptions = StorageOptions.IndexOnly;
			}
		}

		/// <summary>
		/// Collects the keyword types that the document type requires for archival, then the
		/// required types that have a keyword with a non-empty raw value, each added once. Matching
		/// counts mean every required type is filled, e.g. two required types with only one filled
		/// gives 1 vs 2, so false. With no keyword records, the result is true only if nothing is
		/// required.
		/// </summary>
		private bool CanNewDocumentBeActive(Core.PageBasedDocumentEditor documentEditor)
		{
			if (Batch == null)
			{
				return false;
			}
			var requiredKeywordTypes = new KeywordTypeList();
			documentEditor.DocumentProperties.DocumentType.KeywordTypes.SafeForEach<KeywordType>(keywordType => 
			{ 
				if (keywordType.RequiredForArchival(documentEditor.DocumentProperties.DocumentType)) 
					requiredKeywordTypes.Add(keywordType); 
			});
			var satisfiedKeywordTypes = new KeywordTypeList();
			if (documentEditor.KeywordProperties.KeywordRecords != null)
			{
				documentEditor.KeywordProperties.KeywordRecords.Keywords.SafeForEach<Keyword>(keyword =>
				{
					if (!satisfiedKeywordTypes.Contains(keyword.KeywordType) && keyword.KeywordType.RequiredForArchival(documentEditor.DocumentProperties.DocumentType))
					{
						if (!String.IsNullOrEmpty(keyword.RawValue?.ToString()))
						{
							satisfiedKeywordTypes.Add(keyword.KeywordType);
						}
					}
				});
			}
			if (requiredKeywordTypes.Count != satisfiedKeywordTypes.Count)
			{
				return false;
			}
			return true;
		}

		public override void OnDocumentStored(DocumentModel documentModel, Document document)
		{
			if (Batch == null)
			{
				_dataAdapter.OnDocumentStored(documentModel, document);
				return;
			}
			// if the model doesn't contain a DocumentID (usually Add New,) use the ID of the new document
			if (documentModel.DocumentId == 0)
			{
				documentModel.DocumentId = document.ID;

				// Non-legacy queues link a newly created document in one of three ways: to the
				// configured docset, to its source's docset, or by import into the queue's active
				// scan process.
				if (!_isLegacyQueue)
				{
					var sourceDoc = GetSourceDocumentFromModifications(Session, documentModel);

					if (_isDocumentSeparationQueue)
					{
						// The configured set is loaded only while the cache is empty; if it is not
						// found, the cache stays empty and the lookup repeats for the next new
						// document.
						if (_batchDocumentSets.Count == 0)
						{
							// Get the given batchDocumentSet for Document Separation queues
							var batchDocumentSet = BatchDocumentSet.FromID(Session, _optionalParams.DocumentSetId);
							if (batchDocumentSet != null)
							{
								//Insert the docset if it does not exist
								_batchDocumentSets.Add(batchDocumentSet.DocumentSetID, batchDocumentSet);
								_scanProcessID = batchDocumentSet.GetScanProcessID(Session);
							}
						}

						// Linking needs a cached set and a positive scan process ID.
						if (_scanProcessID > 0 && _batchDocumentSets.ContainsKey(_optionalParams.DocumentSetId))
						{
							AddNewDocumentsToExistingDocset(documentModel, _batchDocumentSets[_optionalParams.DocumentSetId], _scanProcessID);
						}
					}
					else if (sourceDoc != null)
					{
						var sourceDocId = sourceDoc.ID; //db call so should cache
						// The new document inherits the docset and scan process of its source's
						// batch document.
						var batchDoc = BatchDocument.FromID(Session, sourceDoc.ID);

						if (batchDoc != null)
						{
							//Insert the docset if it does not exist
							if (!_batchDocumentSets.ContainsKey(batchDoc.DocumentSetID))
							{
								var ds = BatchDocumentSet.FromID(Session, batchDoc.DocumentSetID);
								// The set may be null here; AddNewDocumentsToExistingDocset then
								// does nothing.
								_batchDocumentSets.Add(batchDoc.DocumentSetID, ds);
							}

							AddNewDocumentsToExistingDocset(documentModel, _batchDocumentSets[batchDoc.DocumentSetID], batchDoc.ScanProcessID);
						}
					}
					else if (Batch.Status != BatchStatus.Unknown)
					{
						// With no source document, the new document is imported into the queue's
						// active scan process, unless the batch status is Unknown.
						IEnumerable<long> docIDList = new List<long> { documentModel.DocumentId };
						DocumentRouter.TryImportAndTransitionToActiveScanProcess(Session, docIDList, Batch.ScanQueue.ID, ImportSettings.NONE, true);
					}
				}
			}

			// Check to see if theis a forms document, if it is, then make this document owner-read-only
			// else the filer will see an error due attempt to delete or edit the forms doc.
			if (document.DocumentType == DocumentType.GetSystemDocumentType(Session.DataSourceName, SystemDocumentTypes.Forms))
			{
				// Lifts the delete privilege check for this one document and registers the result
				// with the session's security map.
				var dpo = Session.Security.OverrideDocumentPrivilegeChecks(document.ID, DocumentPrivilege.Delete);
				Session.Security.AddKeyToSecurityMapList(dpo);
			}
			// Per-document sequence recording happens only outside save-all mode.
			if (!IsSaveAll)
			{
				AddNewDocToSequenceTable(documentModel);
			}
		}

		/// <summary>
		/// Creates a batch document with the set's current substatus. It is skipped when the set is
		/// null or the document already has a batch document, so repeated calls do not duplicate
		/// it.
		/// </summary>
		private void AddNewDocumentsToExistingDocset(DocumentModel documentModel, BatchDocumentSet batchDocumentSet, long scanProcessId)
		{
			if (batchDocumentSet != null && BatchDocument.FromID(Session, documentModel.DocumentId) == null)
			{
				// Creating new BatchDocument.  This is the only case when we want to use this method 
				// outside of an overload of AddNewBatchDocument(..) as there is no other BatchDocument 
				// from which to get a scanProcessId.  Ordinarily, we want to use the overload that 
				// actually takes a BatchDocument object as we want to update that original document.
				var batchDocument = new BatchDocument(documentModel.DocumentId, scanProcessId);
				batchDocumentSet.AddNewBatchDocument(Session, batchDocument, batchDocumentSet.DocumentSetSubStatus);
			}
		}

		/// <summary>
		/// Batch mode has no work at this point; only the delegating mode acts.
		/// </summary>
		public override void OnDocumentModificationsProcessed(Document document)
		{
			if(Batch == null)
			{
				_dataAdapter.OnDocumentModificationsProcessed(document);
				return;
			}
		}

		public override void OnAllDocumentsStored(IEnumerable<DocumentModel> documents)
		{
			if(Batch == null)
			{
				_dataAdapter.OnAllDocumentsStored(documents);
				return;
			}

			// The sequence update runs before the audit entry is written.
			Batch.UpdateBatchDocumentsSequence(documents);
			LogEndBatchDocumentSeparation(Batch, documents);
		}

		/// <summary>
		/// Counts documents with any modification and, per document, the distinct pages touched by
		/// modifications other than NewDocument. Example: deletes on pages 2, 2 and 5 plus one
		/// NewDocument modification give 1 edited document and 2 edited pages.
		/// </summary>
		private static void LogEndBatchDocumentSeparation(BatchScan batch, IEnumerable<DocumentModel> documents)
		{
			long totalEditedDocuments = 0;
			long totalEditedPages = 0;
			foreach (var document in documents)
			{
				if (document.Modifications.Any())
				{
					totalEditedDocuments += 1;
				}
				var pageNumbers = new HashSet<int>();
				foreach (var docMod in document.Modifications)
				{
					if (docMod.ModificationType != DocumentModificationType.NewDocument)
					{
						pageNumbers.Add(docMod.PageNumber);
					}
				}
				totalEditedPages += pageNumbers.LongCount();
			}
			ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.SaveDocsep, extraInfo1: (long)totalEditedDocuments, extraInfo2: (long)totalEditedPages);
		}

		public override void DeleteDocument(long documentId)
		{
			if (Batch == null)
			{
				_dataAdapter.DeleteDocument(documentId);
				return;
			}
			// Purge and discard privilege checks are both lifted for the delete and for the purge
			// of a batch left empty.
			using(Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PurgeFromBatchScan))
			using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DiscardFromBatchScan))
			{
				Batch.DeleteBatchDocument(documentId);
				Batch.PurgeIfEmpty();
			}
		}

		public override void OnSaveFailed() {}

		public long GetDiskGroupId()
		{
			if (Batch == null)
				throw new InvalidCastException(String.Format("Batch:{0} is not a Scan Batch", _optionalParams.BatchId));
			return Batch.ScanQueue.DiskGroupID;
		}

		public DocumentType GetDocumentType(DocumentModel documentModel)
		{
			// Uses the system Forms type unless a source document supplies its own type.
			var docType = Meldanix.Core.DocumentType.GetSystemDocumentType(Session.DataSourceName, SystemDocumentTypes.Forms);
			var sourceDoc = GetSourceDocumentFromModifications(Session, documentModel);
			if (sourceDoc != null)
			{
				docType = sourceDoc.DocumentType;
			}
			return docType;
		}

		public FileType GetFileType(DocumentModel documentModel)
        {
            // TIFF is the fallback; a source with DocumentTypeID 0 takes its latest revision's
            // default rendition file type, and any other source takes its default file type.
            var fileType = FileType.FromID(Session.DataSourceName, Meldanix.FileTypes.TIFF);
            var sourceDoc = GetSourceDocumentFromModifications(Session, documentModel);

            if (sourceDoc != null)
            {
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.CreateRenditionAndNewVersion, DocumentPrivilege.CreateRenditionNoNewVersion }))
                {
                    fileType = sourceDoc.DocumentTypeID == 0 ? sourceDoc.DefaultRenditionOfLatestRevision.FileType : sourceDoc.DefaultFileType;
                }
            }
            return fileType;
        }

		public KeywordRecordList GetKeywords(DocumentModel documentModel, Core.DocumentType documentType)
		{
			var source = documentModel.Modifications.FirstOrDefault(modification => modification.ModificationType == DocumentModificationType.NewDocument);
			// Returns an empty list for a new document with no NewDocument source, when there is
			// no batch, or for a new document on a queue that clears keywords on separation.
			if ((documentModel.DocumentId == 0 && source == null) || (Batch == null || (Batch.ScanQueue.ClearKeywordOnDocumentSeparation && documentModel.DocumentId == 0)))
			{
				return new KeywordRecordList();
			}
			// Existing documents supply their own keywords; new ones take keywords from the
			// document named by their NewDocument modification.
			var id = documentModel.DocumentId > 0 ? documentModel.DocumentId : source.DocumentId;
			var document = Document.FromID(Session, id);
			if (document == null)
			{
				return new KeywordRecordList();
			}
			return document.KeywordRecords;
		}

		/// <summary>
		/// Records the new document against its source in the batch sequence table; nothing happens
		/// without a batch, in save-all mode, or when no source is found.
		/// </summary>
		private void AddNewDocToSequenceTable(DocumentModel documentModel)
		{
			if (IsSaveAll != true && Batch != null)
			{
				var document = GetSourceDocumentFromModifications(Session, documentModel);
				if (document != null)
				{
					Batch.AddNewBatchDocToSequenceTable(documentModel.DocumentId, document.ID);
				}
			}
		}

		/// <summary>
		/// Workflow starts when the source is Active and the queue initiates workflow, or when the
		/// batch is committing and the queue initiates workflow during commit; without a batch and
		/// queue the result is false.
		/// </summary>
		private bool ShouldInitiateWorkflow(DocumentModel documentModel)
		{
			var shouldInitiateWorkflow = false;
			var doc = GetSourceDocumentFromModifications(Session, documentModel);
			if(Batch != null && Batch.ScanQueue != null)
			{
				if (doc != null 
					&& doc.Status == DocumentStatus.Active 
					&& Batch.ScanQueue.InitiateWorkflow)
				{
					shouldInitiateWorkflow = true;
				}
				else if (Batch.Status == BatchStatus.Committing 
						 && Batch.ScanQueue.InitiateWorkflowDuringCommit)
				{
					shouldInitiateWorkflow = true;
				}
			}
			return shouldInitiateWorkflow;
		}

		/// <summary>
		/// Groups models by the source's batch ID, then by source document ID, collecting new
		/// document IDs, and passes the map to BatchScan in one call. Example: two models split
		/// from document 10 in batch 3 give {3: {10: [a, b]}}. Sources without a positive batch ID
		/// are skipped.
		/// </summary>
		public static void UpdateSequenceOfDocsInBatches(Core.Session session, IEnumerable<DocumentModel> documents)
		{
			var newDocsToSequenceTable = new Dictionary<long, Dictionary<long, List<long>>>();

			// Computing batches and adding the new documents to the sequence table
			foreach (var document in documents)
			{
				var doc = GetSourceDocumentFromModifications(session, document);
				if (doc != null && doc.BatchID > 0)
				{
					if (!newDocsToSequenceTable.ContainsKey(doc.BatchID))
					{
						newDocsToSequenceTable.Add(doc.BatchID, new Dictionary<long, List<long>>());
					}
					if (!newDocsToSequenceTable[doc.BatchID].ContainsKey(doc.ID))
					{
						newDocsToSequenceTable[doc.BatchID].Add(doc.ID, new List<long>());
					}
					newDocsToSequenceTable[doc.BatchID][doc.ID].Add(document.DocumentId);
				}
			}

			BatchScan.AddDocSepNewDocsToSequenceTable(session, newDocsToSequenceTable);
		}

		/// <summary>
		/// Starts from the model's own document and switches to the document named by the first
		/// NewDocument modification if it is missing, or if its latest default rendition's page
		/// count equals NewDocument count minus PageDeleted count. Example: 3 pages, 5 new, 2
		/// deleted gives a switch. Without such a modification, the first result, possibly null, is
		/// returned.
		/// </summary>
		private static Document GetSourceDocumentFromModifications(Core.Session session, DocumentModel documentModel)
		{
			var doc = Document.FromID(session, documentModel.DocumentId);
			var pageDeleteCount = documentModel.Modifications.Where(mod => mod.ModificationType == DocumentModificationType.PageDeleted).Count();
			var newDocCount = documentModel.Modifications.Where(mod => mod.ModificationType == DocumentModificationType.NewDocument).Count();
			using(session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.CreateRenditionAndNewVersion, DocumentPrivilege.CreateRenditionNoNewVersion }))
			{
				if (doc == null || doc.DefaultRenditionOfLatestRevision.Pages.Count == newDocCount - pageDeleteCount)
				{
					var source = documentModel.Modifications.FirstOrDefault(mod => mod.ModificationType == DocumentModificationType.NewDocument);
					if (source != null)
					{
						doc = Document.FromID(session, source.DocumentId);
					}
				}
				return doc;
			}
		}
	}
}
