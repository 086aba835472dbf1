/*
 * Serves batch and document requests for a scanning client, reading inputs with GetRequestProperty
 * and writing outputs to SoaResponse. The main path lists scan batches in the queues shown on the
 * user's workstation, with lock, commit readiness, scan process and reorder details for each.
 * Other methods report whether a batch is locked or can take more scans, return the documents of
 * an open or committed batch, trim trailing pages or whole documents from batches, give a
 * document's page count and list a queue's document types. Most lookups are limited to queues from
 * GetScanQueues and run inside security override scopes, which end when their using block closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Canvas.Services.BatchScanningIndexing;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Canvas.Services
{
	internal partial class BatchProcessService : ServiceClassBase
	{
		/// <summary>
		/// Builds one "aq" element per visible batch whose status is in the requested list. Queues,
		/// locks, commit-ready IDs, pending commits and scan process IDs are each fetched once
		/// before the loop, so the loop does only in-memory lookups apart from document access for
		/// restricted QA rescan queues.
		/// </summary>
		[ServiceMethod("GetBatchesbyStatusIDList")]
		[ServiceParameter("statusIDs", true, ServiceParameterDirection.In)]
		[ServiceParameter("getDocCounts", false, ServiceParameterDirection.In)]
		[ServiceParameter("returnLockData", false, ServiceParameterDirection.In)]
		[ServiceParameter("scanbatches", false, ServiceParameterDirection.Out)]
		private void GetScanBatchesbyStatusIDList()
		{
			// Document counts are on by default; a caller must send false to leave totaldocuments
			// out.
			var getDocCounts = this.GetRequestProperty("getDocCounts", true);

			var scanBatchElements = new Meldanix.Types.ElementList("scanbatches");

			var batchScans = new BatchScanList();

			var statusIDs = this.GetRequestProperty("statusIDs", string.Empty);
			var returnLockData = this.GetRequestProperty("returnLockData", false);

			// Each comma-separated piece must parse as a 64-bit integer, because Convert.ToInt64
			// throws on anything else. An absent statusIDs gives one empty piece.
			var statuses = statusIDs.Split(',').Select(id => Convert.ToInt64(id)).ToList();

			//Account for the fact that when we have a "failed" commit batch, it really means
			//that the batch was 'committed' (because the batch status is set to committed/*)
			//*when we fail to commit a batch. Rather than defer through that silly loop of
			//status ids (eventless has a list of possible AND statuses, this is an OR list),
			//just tack on committed failed.
			if (statuses.Contains((long)BatchStatus.CommitFailed) ||
				statuses.Contains((long)BatchStatus.Committed) ||
			    statuses.Contains((long)BatchStatus.Committing) ||
			    statuses.Contains((long)BatchStatus.Errored))
			{
				// Removing all four commit-family statuses before adding them back keeps each one
				// in the list once. For example, a request for Errored alone becomes Committed,
				// Committing, Errored and CommitFailed.
				statuses.RemoveAll(match => match == (long)BatchStatus.CommitFailed || 
				                            match == (long)BatchStatus.Committed || 
				                            match == (long)BatchStatus.Committing ||
				                            match == (long)BatchStatus.Errored);
				statuses.AddRange(new[] { (long)BatchStatus.Committed, (long)BatchStatus.Committing, (long)BatchStatus.Errored , (long)BatchStatus.CommitFailed });
			}

			// Limits results to the queues shown for this user's workstation.
			var scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

			// A null result becomes an empty list, so the LINQ calls and the loop below never see
			// null.
			batchScans = BatchScan.GetScanBatchesByScanQueuesAndStatuses(this.Session, scanQueues, statuses) ?? new BatchScanList();

			var batchIds = batchScans?.Select(bs => bs.ID)?.ToHashSet() ?? new HashSet<long>();
			var lockedBy = new Dictionary<long, string>();

			if (returnLockData)
			{
				// All locked batches are requested if any returned batch belongs to a custom
				// process queue. Find is expected to locate each batch's queue among scanQueues.
				var showAllLockedBatches = batchScans.Any(batch => scanQueues.Find(batch.ScanQueue.ID).CustomProcessQueue);
				lockedBy = BatchScan.GetLockedBatches(this.Session, showAllLockedBatches);
			}
			// Workstation-index-only queues are filtered from a second fetch and used in the
			// visibility test inside the loop.
			var scanQueueForWorkstation = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session).Where(sq => sq.WorkstationIndexOnly).ToList();
			// Without a qualifying status, commitReadyBatchIds stays empty and pendingCommitList
			// stays null, so commitready is false and no commit status is sent.
			var commitReadyBatchIds = new List<long>();
			PendingCommitBatchList pendingCommitList = null;

			// Accepted is on this list as well as the commit family, so accepted batches also get
			// commit readiness checked.
			if (statuses.Contains((long)BatchStatus.Accepted) ||
				statuses.Contains((long)BatchStatus.Committed) ||
			    statuses.Contains((long)BatchStatus.Committing) ||
			    statuses.Contains((long)BatchStatus.Errored) ||
			    statuses.Contains((long)BatchStatus.CommitFailed))
			{
				//We really just care which of these batches are ready to commit, so why iterate
				//all of the documents and 'open' ready state
				commitReadyBatchIds = new BatchScanDataAccess(Session).GetBatchIDsByStatusAndBatchIDList(
					(long)BatchStatus.Ready, batchIds);
				// Pending commit records are keyed by batch ID and matched to each batch in the
				// loop.
				pendingCommitList = PendingCommitBatch.GetPendingCommitBatchesByIDs(Session, batchIds);
			}

			// Maps batch ID to scan process ID. A batch without an entry reports 0.
			var scanProcessIdsByBatchId = ScanProcessManager.GetBatchIDsWithScanProcessIDs(Session, batchScans.Select(batch => batch.ID));

			//Get all the batches - NOTE - this could be an expensive call, just because of the scanqueue settings on 
			//whether documents 'should' be released for edit in a batch.
			foreach (BatchScan aq in batchScans)
			{
				// Batches without a queue are skipped. A batch in a workstation-index-only queue
				// is shown only when IsSameWorkstation holds for this session's data source, and
				// batches in other queues are always shown.
				if (aq.ScanQueue != null && (!scanQueueForWorkstation.Any(s => s.ID == aq.ScanQueue.ID) || IsSameWorkstation(Session.DataSourceName, aq)))
				{
					var scanBatchElement = new Meldanix.Types.Element("aq");
					//See if any of the objects are locked
					if(returnLockData && lockedBy.Keys.Contains(aq.ID))
					{
						var lockedByUser = lockedBy[aq.ID];
						scanBatchElement.Properties.Add("lockedByUser", lockedByUser);
						// The lock holder's name is also stored on the batch object, as well as in
						// the element.
						aq.LockedByUsername = lockedByUser;
					}

					scanBatchElement.Properties.Add("batchnum", aq.ID);
					scanBatchElement.Properties.Add("batchname", aq.Name);
					scanBatchElement.Properties.Add("queuename", aq.ScanQueue.Name);
					scanBatchElement.Properties.Add("queuenum", aq.ScanQueue.ID);
					// Dates go out as epoch values through DateTimeToEpoch.
					scanBatchElement.Properties.Add("scandate", Meldanix.Public.Utility.DateTimeToEpoch(aq.StartDate));
					scanBatchElement.Properties.Add("status", (long)aq.Status);
					scanBatchElement.Properties.Add("queueopondoubleclk", aq.ScanQueue?.DoubleClickIndex ?? false);

					// The batch status picks the step name and action. With no mapping, stepname
					// is empty and action is 0.
					var mappingInfo = ScanProcess.GetBatchDocumentActionMapping(aq.Status);
					scanBatchElement.Properties.Add("stepname", mappingInfo?.BatchDocumentStatusName ?? string.Empty);
					scanBatchElement.Properties.Add("action", (long?)mappingInfo?.BatchDocumentAction ?? 0L);
					scanBatchElement.Properties.Add("scanprocessid", scanProcessIdsByBatchId.ContainsKey(aq.ID) ? scanProcessIdsByBatchId[aq.ID] : 0L);

					if(getDocCounts)
					{
						scanBatchElement.Properties.Add("totaldocuments", aq.TotalDocuments);

					}
					// Commit readiness is reported only when the step action is Commit or
					// CommitFix.
					if (mappingInfo?.BatchDocumentAction == BatchDocumentAction.Commit || mappingInfo?.BatchDocumentAction == BatchDocumentAction.CommitFix)
					{
						//nothing is in error state, so check if this batch is ready for commit
						scanBatchElement.Properties.Add("commitready",commitReadyBatchIds.Contains(aq.ID));
						//add commit info if exists
						if (pendingCommitList != null)
						{
							// This is a linear search per batch, and the first pending commit with
							// a matching batch ID wins.
							var pendingCommitBatch = pendingCommitList.Find(match => match.BatchID == aq.ID);
							if (pendingCommitBatch != null)
							{
								scanBatchElement.Properties.Add("commitstatus",(long)pendingCommitBatch.Status);

								//We'll send commitDisposition for commit info in addition to commitstatus
								if (mappingInfo.BatchDocumentAction == BatchDocumentAction.CommitFix)
								{
									scanBatchElement.Properties.Add("commitdisposition", pendingCommitBatch.CommitDisposition);
								}
							}
						}
					}

					// The commit date comes from the batch end date and is sent only for
					// RejectsCommitted batches.
					if (aq.Status == BatchStatus.RejectsCommitted)
					{
						scanBatchElement.Properties.Add("commitdate", Meldanix.Public.Utility.DateTimeToEpoch(aq.EndDate));
					}

					// Stays null unless the batch is Accepted in a restricted QA rescan queue. The
					// null state is passed on to the hash.
					bool? allowManualReorder = null;
					if (aq.Status == BatchStatus.Accepted && aq.ScanQueue != null && aq.ScanQueue.RestrictedQARescan)
					{
						// Restricted QA Rescan - do not allow if any documents are marked for rescan, exceptions, or pages added before/after an existing page is completed (a shortcut for replace)
						// added logic to also not allow reorder if for each doc if any of the pages are deleted.
						var reorderAllowed = true;
						// Reorder is refused at the first document whose status is not OK, or that
						// has a page flagged for rescan or for pages added before or after it.
						foreach (var doc in aq.Documents)
						{
							if (doc.Status != DocumentStatus.OK)
							{
								reorderAllowed = false;
								break;
							}

							var docPages = doc.DefaultRenditionOfLatestRevision.Pages;
							foreach (var page in docPages)
							{
								if (page.NeedsRescan || page.AddPagesBefore || page.AddPagesAfter)
								{
									reorderAllowed = false;
									break;
								}
							}

							// The inner break leaves only the page loop, so this check also leaves
							// the document loop.
							if (!reorderAllowed)
							{
								break;
							}
						}
						allowManualReorder = reorderAllowed;
						// The element key is reorderrestricted, but the value is true when
						// reordering is allowed.
						scanBatchElement.Properties.Add("reorderrestricted", reorderAllowed);
					}
					// The hash combines the batch with the derived action, the double-click
					// setting, the document count (null when counts were not asked for) and the
					// reorder flag.
					scanBatchElement.Properties.Add("hashcode",
						BatchScan.GetHashCode(aq, (long?)mappingInfo?.BatchDocumentAction ?? 0L, aq?.ScanQueue?.DoubleClickIndex ?? false,
							getDocCounts ? aq.TotalDocuments : new long?(), allowManualReorder));
					scanBatchElements.AddFast(scanBatchElement);
				}
			}
			this.SoaResponse.AddParameter("scanbatches", scanBatchElements);
		}

		/// <summary>
		/// Returns the BatchCapture lock state. The lock holder is discarded, and when the batch is
		/// not found no isLocked parameter is returned.
		/// </summary>
		[ServiceMethod("IsBatchLocked")]
		[ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
		[ServiceParameter("isLocked", false, ServiceParameterDirection.Out)]
		private void IsBatchLocked()
		{
			var batchID = this.GetRequestProperty("batchnum", 0L);
			var batch = BatchScan.FromID(this.Session, batchID);
			if (batch != null)
			{
				LockableItem isLockedBy = null;
				var isLocked = batch.IsLocked(LockType.BatchCapture, out isLockedBy);
				this.SoaResponse.AddParameter("isLocked", isLocked);
			}
		}

		/// <summary>
		/// canScan is true when at least one document is Valid, Reverification or Duplicate. A
		/// batch with no documents gives false, and an unknown batch returns nothing.
		/// </summary>
		[ServiceMethod("CanScanIntoBatch")]
		[ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
		[ServiceParameter("canScan", false, ServiceParameterDirection.Out)]
		private void CanScanIntoBatch()
		{
			var batchID = this.GetRequestProperty("batchnum", 0L);
			var batch = BatchScan.FromID(Session, batchID);
			if (batch != null)
			{
				var canScan = batch.Documents.Any<Document>(doc => 
				   doc.Status == DocumentStatus.Valid || 
				   doc.Status == DocumentStatus.Reverification ||
				   doc.Status == DocumentStatus.Duplicate
				   );
				this.SoaResponse.AddParameter("canScan", canScan);
			}
		}

		/// <summary>
		/// Looks first for an open batch, then for a committed batch with the same number.
		/// Documents are returned only if that batch's queue is among the session's scan queues.
		/// </summary>
		[ServiceMethod("GetDocumentbyBatch")]
		[ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
		[ServiceParameter("getPageCnt", false, ServiceParameterDirection.In)]
		[ServiceParameter("supressRevInfo", false, ServiceParameterDirection.In)]
		[ServiceParameter("getStatus", false, ServiceParameterDirection.In)]
		[ServiceParameter("getSysDocs", false, ServiceParameterDirection.In)]
		[ServiceParameter("getMRMDocChart", false, ServiceParameterDirection.In)]
		[ServiceParameter("getUnidntDocsOnly", false, ServiceParameterDirection.In)]
		[ServiceParameter("getIndexingDocs", false, ServiceParameterDirection.In)]
		[ServiceParameter("pagecount", false, ServiceParameterDirection.In)]
		[ServiceParameter("documents", false, ServiceParameterDirection.Out)]
		[ServiceParameter("doccount", false, ServiceParameterDirection.Out)]
		private void GetDocumentbyBatch()
		{
			var queues = ScanQueue.GetScanQueues(Session);

			if (queues.Count > 0)
			{
				// A pagecount of -1 by default is passed unchanged to the helper.
				var pageCount = this.GetRequestProperty("pagecount", -1L);
				BatchScan batch = null;
				CommittedBatchScan commitBatch = null;

				//We need access to the batch list in the client for the UX select of a single batch
				//By definition, this isn't for querying for every batch in canvas
				using (Session.Security.OverrideBatchQuerySecurityChecks())
				{
					batch = BatchScan.FromID(Session, this.GetRequestProperty("batchnum", 0L));

					if (batch == null)
					{
						commitBatch = CommittedBatchScan.FromID(Session, this.GetRequestProperty("batchnum", 0L));
					}
				}
				if (batch != null || commitBatch != null)
				{
					//Is thic batches queue on this canvas profile?
					if (queues.ContainsID(batch?.ScanQueue?.ID ?? commitBatch?.ScanQueue?.ID ?? 0L))
					{
						var options = new GetDocumentOptionalProperties();
						options.GetPageCount = this.GetRequestProperty("getPageCnt", false);
						options.GetDocumentStatus = this.GetRequestProperty("getStatus", false);
						options.SupressRevisionInfo = this.GetRequestProperty("supressRevInfo", false);
						// System documents are included unless the caller sends false.
						options.GetSystemDocuments = this.GetRequestProperty("getSysDocs", true);
						options.GetMedicalRecordDocChart = this.GetRequestProperty("getMRMDocChart", false);
						options.GetUnidentifiedDocumentsOnly = this.GetRequestProperty("getUnidntDocsOnly", false);
						options.GetIndexingDocumentsOnly = this.GetRequestProperty("getIndexingDocs", false);

						var processServiceHelper = new ProcessServiceHelper(this.Session, false);
						var getDocumentsResult = batch != null
							? processServiceHelper.GetDocumentsByBatch(options, batch, pageCount)
							: processServiceHelper.GetDocumentsByCommittedBatch(options, commitBatch, pageCount);
						this.SoaResponse.AddParameter("documents", getDocumentsResult.DocumentList);
						// doccount counts every document in the batch, so it can differ from the
						// length of the returned list when options filter documents.
						this.SoaResponse.AddParameter("doccount",
							(long)(batch?.Documents?.Count<Document>() ?? commitBatch?.Documents?.Count<Document>() ?? 0));
					}
				}
			}
		}

		/// <summary>
		/// Uses fixed options, with only getStatus taken from the request. A DocumentReview process
		/// is started when the helper has none, before documents are read.
		/// </summary>
		[ServiceMethod("GetBaseDocumentsByBatch")]
		[ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
		[ServiceParameter("pagecount", false, ServiceParameterDirection.In)]
		[ServiceParameter("getStatus", false, ServiceParameterDirection.In)]
		[ServiceParameter("documents", false, ServiceParameterDirection.Out)]
		[ServiceParameter("doccount", false, ServiceParameterDirection.Out)]
		private void GetBaseDocumentsByBatch()
		{
			var queues = ScanQueue.GetScanQueues(Session);

			if (queues.Count > 0)
			{
				BatchScan batch = null;
				var pageCount = this.GetRequestProperty("pagecount", -1L);
				var options = new GetDocumentOptionalProperties();
				options.GetPageCount = true;
				options.GetDocumentStatus = this.GetRequestProperty("getStatus", false);
				options.SupressRevisionInfo = false;
				options.GetSystemDocuments = true;
				options.GetMedicalRecordDocChart = false;

				using (Session.Security.OverrideBatchQuerySecurityChecks())
				{
					batch = BatchScan.FromID(Session, this.GetRequestProperty("batchnum", 0L));
				}
				if (batch != null && queues.ContainsID(batch.ScanQueue.ID))
				{
					var processServiceHelper = new ProcessServiceHelper(this.Session, false);
					if (processServiceHelper.CurrentDocumentReviewProcess == null)
					{
						processServiceHelper.StartProcess(ManualProcess.DocumentReview, batch.ID, 0);
					}

					var getDocumentsResult = processServiceHelper.GetDocumentsByBatch(options, batch, pageCount);
					this.SoaResponse.AddParameter("documents", getDocumentsResult.DocumentList);
					// Unlike GetDocumentbyBatch, doccount here is the size of the returned list.
					this.SoaResponse.AddParameter("doccount", (long)getDocumentsResult.DocumentList.Count());
				}
			}
		}

		/// <summary>
		/// Input is sets of "batchID,docID,pageCount" joined by '|'. Sets without exactly three
		/// parts, with unparsable numbers or with a batch ID of 0 or less are skipped without an
		/// error, as are documents not in the named batch.
		/// </summary>
		[ServiceMethod("DiscardBatchPages")]
		[ServiceParameter("BatchDocPageSets", true, ServiceParameterDirection.In)]
		private void DiscardBatchPages()
		{
			var docPageSets = this.GetRequestProperty("BatchDocPageSets", string.Empty);
			if (!string.IsNullOrEmpty(docPageSets))
			{
				foreach (var batchDocPageSet in docPageSets.Split('|'))
				{
					var batchDocPages = batchDocPageSet.Split(',');
					if (batchDocPages.Length == 3)
					{
						long batchID = -1;
						long docID = -1;
						int pageCount = -1;

						if (long.TryParse(batchDocPages[0], out batchID) && long.TryParse(batchDocPages[1], out docID) && int.TryParse(batchDocPages[2], out pageCount) && batchID > 0)
						{
							var batch = BatchScan.FromID(this.Session, batchID);
							var doc = Document.FromID(this.Session, docID);

							if (batch != null && doc != null && batch.Documents.Any<Document>(batchDoc => batchDoc.ID == doc.ID))
							{
								Rendition latestRendition;
								// The rendition is read under delete-page privilege overrides,
								// which end before the pages are counted.
								using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
								{
									DocumentPrivilege.DeleteEntireRenditions,
									DocumentPrivilege.DeletePagesFromRenditions
								}))
								{
									latestRendition = doc.DefaultRenditionOfLatestRevision;
								}

								var docPurged = false;
								var docPageCount = latestRendition.Pages.Count;
								//If the number of pages equals the batch doc number of pages then the entire document
								//is getting deleted, we need to delete the document as well.
								if (docPageCount <= pageCount)
								{
									using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PurgeDeletedItems))
									using (Session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.BatchDiscardPages))
									{
										batch.DeleteBatchDocument(doc.ID, true);
										docPurged = batch.PurgeIfEmpty(true);
									}
								}
								else if (docPageCount > pageCount)
								{
									// Removes the last pageCount pages. For example, 10 pages with
									// pageCount 3 gives FromPageRange(7, 9).
									var deletePageRanges = PageRangeSet.FromPageRange(docPageCount - pageCount, docPageCount - 1);
									StorageHandler.DeletePagesFromRendition(Session, latestRendition, deletePageRanges);
								}
								// A purged batch is not saved again.
								if (!docPurged)
								{
									batch.Save();
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Needs the EditDocumentIndex or DeleteDocumentIndex client privilege. A docID of 0 or
		/// less, or one that is not found, returns no pageCount.
		/// </summary>
		[ServiceMethod("GetDocumentPageCount")]
		[ServiceParameter("docID", true, ServiceParameterDirection.In)]
		[ServiceParameter("pageCount", false, ServiceParameterDirection.Out)]
		[RequiredClientPrivilege(ClientPrivilege.EditDocumentIndex, ClientPrivilege.DeleteDocumentIndex)]
		private void GetDocumentPageCount()
		{
			var docID = this.GetRequestProperty("docID", 0L);
			if (docID > 0){
				Document doc = null;

				using (this.Session.Security.OverrideDocumentQuerySecurityChecks())
				{
					doc = Document.FromID(this.Session, docID);
				}
				if (doc != null){
					// We have access to this document so we may get the page count.
					using (this.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
					{
						DocumentPrivilege.DeleteEntireRenditions,
						DocumentPrivilege.DeletePagesFromRenditions
					}))
					{
						this.SoaResponse.AddParameter("pageCount", (long)doc.DefaultRenditionOfLatestRevision.Pages.Count);
					}
				}
			}
		}

		/// <summary>
		/// Lists the document types of a queue visible to the session, with group and revision
		/// options, and marks medical record types when asked.
		/// </summary>
		[ServiceMethod("GetDocumentTypebyScanQueue")]
		[ServiceParameter("queuenum", true, ServiceParameterDirection.In)]
		[ServiceParameter("checkMRDTs", false, ServiceParameterDirection.In)]
		[ServiceParameter("documentypes", false, ServiceParameterDirection.Out)]
		[ServiceParameter("defaultDT", false, ServiceParameterDirection.Out)]
		private void GetDocumentTypebyScanQueue()
		{
			var queueID = this.GetRequestProperty("queuenum", 0L);
			var queue = ScanQueue.GetScanQueues(Session).Find(queueID);
			if (queue != null)
			{
				// checkMRDTs is honoured only for queues with MedicalRecordDeficiencyDrop set.
				// Otherwise it is false whatever was sent.
				var checkMRDTs = queue.MedicalRecordDeficiencyDrop ? this.GetRequestProperty("checkMRDTs", false) : false;
				var defaultDT = 0L;
				var documentypes = new Meldanix.Types.ElementList("documentypes");
				foreach (var dtype in queue.GetScanQueueDocumentTypes(Session))
				{
					var documenttype = new Meldanix.Types.Element("sqxit");
					documenttype.Properties.Add("id", dtype.DocumentTypeID);
					documenttype.Properties.Add("name", dtype.DocumentType.NameLocalized);
					documenttype.Properties.Add("docDateDisplayName", dtype.DocumentType.DocumentDateDisplayName);
					var docTypeGroup = dtype.DocumentType.GetDocumentTypeGroup(Session);
					if(docTypeGroup != null)
					{
						documenttype.Properties.Add("groupID", docTypeGroup.ID);
						documenttype.Properties.Add("groupName", docTypeGroup.NameLocalized);
					}

					// Revision options are sent only for revisable types, so isRevisable never
					// appears as false.
					if (dtype.DocumentType.Options.Revisable)
					{
						documenttype.Properties.Add("isRevisable", dtype.DocumentType.Options.Revisable);
						documenttype.Properties.Add("allowComments", !dtype.DocumentType.Options.DisableComments);
						documenttype.Properties.Add("firstRevNoComment", dtype.DocumentType.Options.SaveFirstRevisionNoComment);
						documenttype.Properties.Add("forceComment", dtype.DocumentType.Options.ForceComment);
					}
					documentypes.AddFast(documenttype);

					// defaultDT stays 0 unless the queue's default type is among its listed types.
					if (queue.DefaultDocumentTypeID == dtype.DocumentTypeID)
					{
						defaultDT = queue.DefaultDocumentTypeID;
					}

					if (checkMRDTs && MRMBatchIndexing.IsMedicalRecordDocumentType(Session, dtype.DocumentTypeID))
					{
						documenttype.Properties.Add("isMRDT", true);
					}
				}
				this.SoaResponse.AddParameter("defaultDT", defaultDT);
				this.SoaResponse.AddParameter("documentypes", documentypes);
			}
		}
	}
}
