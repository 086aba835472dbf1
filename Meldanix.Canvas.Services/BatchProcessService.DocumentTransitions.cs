/*
 * Exposes service methods that move batch documents and whole batches between scan queues and scan
 * process steps. Each method reads its request properties and checks rights. Batches are often
 * loaded with batch query security checks overridden, and rights are then enforced by checking
 * that the batch's queue is one the session can see. The work is then handed to DocumentRouter,
 * ScanProcessManager, ExportToScanQueueProcessor or a status step.
 * GetDocIDsFromScanQueueProcessByBatchStatus returns "itemnumsbybatchnum" elements holding
 * batchnum, documentsetnum and itemnums, and TransitionDocumentsInScanQueueProcess reads elements
 * of that same shape back. The only state the methods share is the Session and the SoaResponse.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Routing.Processors;
using Meldanix.Core.Scanning.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Canvas.Services
{
	internal partial class BatchProcessService : ServiceClassBase
	{
		/// <summary>
		/// Takes comma separated document IDs and silently drops any entry that fails to parse, so
		/// "5,x,7" gives [5, 7]. All documents must be in one scan process, and the user needs the
		/// send-to-process privilege, the process's queue on their workstation, and the batch in
		/// that queue.
		/// </summary>
		[ServiceMethod("SendDocToActiveProcessByID")]
		[ServiceParameter("docids", true)]
		[ServiceParameter("resetdocstatus", true)]
		private void SendDocToActiveProcessByID()
		{
			string docIdString = GetRequestProperty("docids", string.Empty);
			bool resetDocStatus = GetRequestProperty("resetdocstatus", false);

			List<long> docIds = new List<long>();
			foreach (string docID in docIdString.Split(','))
			{
				long docIDVal;
				if (long.TryParse(docID, out docIDVal))
				{
					docIds.Add(docIDVal);
				}
			}

			BatchDocumentList batchDocs = BatchDocumentList.GetBatchDocumentsForBatchByIDs(Session, docIds);
			// Throws when none of the IDs resolve to batch documents, so the First() calls below
			// always find an element.
			Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(batchDocs.Count, "Batch Doc Count");

			// Every document's scan process is compared with the first one's. A mixed selection is
			// rejected before any privilege is checked.
			if (batchDocs.Any(d => d.ScanProcessID != batchDocs.First().ScanProcessID))
			{
				throw new InvalidOperationException("All Documents must be in the same scan process");
			}

			var process = ScanQueueProcess.FromID(Session, batchDocs.First().ScanProcessID);

			if (!process.CheckSendToProcessPriv(Session))
			{
				throw new SessionDoesNotHaveRightsException("User does not have rights to Send To Active Process.");
			}

			// The queue must be among those returned for the user's workstation. When it is not
			// found, this is reported as a rights failure, not as a missing queue.
			var scanQueue = ScanQueue.GetAllScanQueuesForUserWorkstation(Session).FirstOrDefault(q => q.ID == process.ScanQueueID);
			if (scanQueue == null)
			{
				throw new SessionDoesNotHaveRightsException("User does not have rights to the associated scan queue");
			}


			BatchScan? batch;
			// The batch is loaded with batch query security checks overridden only inside this
			// using block. Access is then enforced by the queue comparison that follows.
			using (Session.Security.OverrideBatchQuerySecurityChecks())
			{
				batch = BatchScan.FromID(Session, batchDocs.AssociatedBatchID);
			}

			if (batch == null || (scanQueue.ID != batch.ScanQueue.ID))
			{
				throw new SessionDoesNotHaveRightsException("User does not have rights to the batch");
			}

			// When requested, each document is loaded, set to Undefined and saved before routing,
			// which costs one load and one save per document.
			if (resetDocStatus)
			{
				foreach (BatchDocument batchDoc in batchDocs)
				{
					var doc = Document.FromID(Session, batchDoc.DocumentID);
					doc.Status = DocumentStatus.Undefined;
					doc.Save();
				}
			}

			// Routing goes by document ID into the active scan process of the batch's own queue,
			// which was just verified to equal scanQueue.
			DocumentRouter.TryImportAndTransitionToActiveScanProcess(Session, batchDocs.Select(d => d.DocumentID), batch.ScanQueue.ID, ImportSettings.None);
		}

        /// <summary>
        /// Nothing is added to the response when batchstatusnum is absent, because the output
        /// parameter is only written inside the HasValue branch.
        /// </summary>
        [ServiceMethod("GetDocIDsFromScanQueueProcessByBatchStatus")]
        [ServiceParameter("batchstatusnum", true)]
        [ServiceParameter("maxrows", false)]
        [ServiceParameter("queuelist", false)]
        [ServiceParameter("itemnumsbybatchnum", true, ServiceParameterDirection.Out)]
        public void GetDocIDsFromScanQueueProcessByBatchStatus()
        {
            long? batchStatus = GetRequestProperty("batchstatusnum", (long?)null);
            int maxRows = 0;
            string queueList = GetRequestProperty("queuelist", string.Empty);

            List<long> sqIDs = new List<long>();
            foreach(string q in queueList.Split(','))
            {
                long sqId = 0;
                if (long.TryParse(q, out sqId))
                {
                    sqIDs.Add(sqId);
                }
            }

            if (batchStatus.HasValue)
            {
                // The batch status is mapped to a BatchDocumentAction. That action drives the doc
                // set query and decides whether status step settings are loaded.
                var action = ScanProcess.GetBatchDocumentActionMapping((BatchStatus)batchStatus.Value).BatchDocumentAction;

                // Compile the list of queues to check (based on what is selected in the available queues tab)
                var queues = new ScanQueueList();
				// When queuelist yields any IDs, only those queues are used. An empty queuelist
				// splits into one empty entry that fails to parse, and then every queue with
				// CustomScanProcess set is used instead.
				queues.AddRange(ScanQueue.GetScanQueues(Session.DataSourceName).Where(s => sqIDs.HasItems() ? sqIDs.Contains(s.ID) : s.CustomScanProcess));

                // Only select a distinct list for 1 BatchDocSet (two statuses can point to the same step,
                //     so two rows may be returned for one batch set)
                IEnumerable<BatchDocumentSet> batchDocSets = BatchDocumentSet.GetBatchDocSetsByAction(Session, action, queues, true, false)
                    .Distinct(new BatchDocSetEqualityComparerByDocSetID());


                //filter down the batchdocsteps not supported in thickclient UI
                var shownBatchDocSets = 
                    ScanProcessManager.RemoveStepsNotConfiguredForThickClient(Session, batchDocSets).ToReadOnlyCollection();

                IReadOnlyCollection<BatchDocumentSet>? result;
                // A missing, non-numeric, zero or negative maxrows returns all shown sets
                // unordered. For example, maxrows=3 sorts by BatchID and keeps the first three.
                if (int.TryParse(GetRequestProperty("maxrows", "0"), out maxRows) && maxRows > 0)
                {
                    result = shownBatchDocSets.OrderBy(docSet => docSet.BatchID).Distinct().Take(maxRows).ToReadOnlyCollection();
                }
                else
                {
                    result = shownBatchDocSets.ToReadOnlyCollection();
                }

                ElementList itemsByBatchNumElementList = new ElementList();

                if(result != null && result.Any())
                {
                    // Stays empty unless the action is StatusStep. In that case, settings for the
                    // distinct non-null steps are fetched in one call and not per set.
                    Dictionary<BatchDocumentStep, BatchDocumentStepSettings> statusStepInfo = new Dictionary<BatchDocumentStep, BatchDocumentStepSettings>();

                    if (action == BatchDocumentAction.StatusStep)
                    {
                        statusStepInfo = StatusStepDataAccess.GetSettingsForBatchDocSteps(
                            Session.DataSourceName,
                            result.Where(set => set.StatusStep != null).Select(set => set.StatusStep).Distinct());
                    }

                    // Documents for every set are fetched in one call and keyed by document set
                    // ID. The itemnums string below is built from this dictionary.
                    Dictionary<long, ICollection<BatchDocument>> documents = BatchDocumentSetList.GetDocumentsByDocSetIDList(Session, result.Select(set => set.DocumentSetID));
                    foreach (var set in result)
                    {
                        // Populate the documents
                        set.GetDocuments(Session);

                        // Only sets with no sub status and no lock held produce an element. Other
                        // sets are skipped silently, so the list can be shorter than maxrows.
                        if (set.DocumentSetSubStatus == BatchDocumentSubStatus.None)
                        {
                            // Check locks
                            LockableItem? heldLock = null;
                            if (!set.IsLocked(Session, out heldLock))
                            {
                                // Create element
                                var element = new Element();
                                element.SetProperty("batchnum", set.BatchID);
                                element.SetProperty("documentsetnum", set.DocumentSetID);
                                // For documents 10 and 11 this gives "10,11", the same comma
                                // format that TransitionDocumentsInScanQueueProcess splits.
                                string entries = string.Join(",", documents[set.DocumentSetID].Select(doc => doc.DocumentID));
                                element.SetProperty("itemnums", entries);

                                if (action == BatchDocumentAction.StatusStep && set.StatusStep != null)
                                {
                                    var stepSettings = statusStepInfo.ContainsKey(set.StatusStep) ? statusStepInfo[set.StatusStep] : null;
                                    // context falls back to an empty string when the step has no
                                    // settings, no misc settings, or no AdvCapTemplateGroupIDs
                                    // key.
                                    string? context = stepSettings != null && stepSettings.MiscSettings != null && stepSettings.MiscSettings.ContainsKey("AdvCapTemplateGroupIDs")
                                        ? stepSettings.MiscSettings["AdvCapTemplateGroupIDs"].ToString() : string.Empty;

                                    element.SetProperty("context", context);
                                }

                                itemsByBatchNumElementList.AddFast(element);
                            }
                        }
                    }
                }

                SoaResponse.AddParameter("itemnumsbybatchnum", itemsByBatchNumElementList);
            }
        }

        /// <summary>
        /// Each element's itemnums is treated as the wanted membership of its document set and is
        /// compared with the set's current documents before the set moves to its next step.
        /// </summary>
        [ServiceMethod("TransitionDocumentsInScanQueueProcess")]
        [ServiceParameter("itemnumsbybatchnum", true)]
        private void TransitionDocumentsInScanQueueProcess()
        {
            var queues = ScanQueue.GetScanQueues(Session);
            var itemsByBatchNum = GetRequestElementList("itemnumsbybatchnum");
            if(itemsByBatchNum != null)
            {
                foreach (Element element in itemsByBatchNum)
                {
                    // A missing documentsetnum becomes 0. The element is skipped when no set is
                    // found for that ID or when itemnums is empty.
                    long docSetID = element.ContainsProperty("documentsetnum") ? Convert.ToInt64(element["documentsetnum"]) : 0;
                    string itemNumsString = element.ContainsProperty("itemnums") ? element["itemnums"].ToString() : string.Empty;

                    var set = BatchDocumentSet.FromID(Session, docSetID);
                    if (set != null && !string.IsNullOrEmpty(itemNumsString))
                    {
                        // Split and compare item nums
                        List<long> docIDs = new List<long>();
                        foreach (string docID in itemNumsString.Split(','))
                        {
                            long docIDVal;
                            if (long.TryParse(docID, out docIDVal))
                            {
                                docIDs.Add(docIDVal);
                            }
                        }

                        // Find batch scan and ensure rights
                        var documents = set.GetDocuments(Session);
                        if (documents != null)
                        {

                            // The continue below leaves the using block, so the security override
                            // is disposed before the next element is processed.
                            using (Session.Security.OverrideBatchQuerySecurityChecks())
                            {
                                var batch = BatchScan.FromID(Session, set.BatchID);
                                if (batch != null)
                                {
                                    // Ensure the right queue exists
                                    if (!queues.ContainsID(batch.ScanQueue.ID))
                                    {
                                        continue;
                                    }

                                    // Close the batch unless it is empty
                                    if (!batch.PurgeIfEmpty(false))
                                    {
                                        batch.Close();
                                    }
                                }
                            }

                            // For current {1,2,3} and itemnums "2,3,4", docsToAdd is {4} and
                            // docsToRemove is {1}. These queries are lazy and are evaluated when
                            // the transition enumerates them.
                            var currentIDs = documents.Select(d => d.DocumentID);
                            var docsToAdd = docIDs.Where(d => !currentIDs.Contains(d));
                            var docsToRemove = currentIDs.Where(c => !docIDs.Contains(c));

                            // Transition
                            ScanProcessManager.TransitionCustomDocumentSetToNext(Session, set, docsToAdd, docsToRemove);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs Entry and then Process on the document set's status step. An unknown set ID does
        /// nothing.
        /// </summary>
        [ServiceMethod("ExecuteAutomatedStatusStep")]
        [ServiceParameter("documentsetid", true)]
        private void ExecuteAutomatedStatusStep()
        {
            long batchDocSetID = GetRequestProperty("documentsetid", (long)0);
            BatchDocumentSet? docSet = BatchDocumentSet.FromID(Session, batchDocSetID);
            
            if (docSet != null)
            {

				// Service accounts skip the queue check and use docSet.StatusStep directly. Other
				// users must see the batch's queue, and their step is reloaded by StatusStepID.
				if (Session.User.IsServiceAccount)
				{
					// When the set has no status step, the null-conditional calls skip both Entry
					// and Process.
					docSet.StatusStep?.Entry(Session, docSet);

					docSet.StatusStep?.Process(Session, docSet);
				}
				else
				{
					var queues = ScanQueue.GetScanQueues(Session);
					BatchScan? batch;
					using (Session.Security.OverrideBatchQuerySecurityChecks())
					{
						batch = BatchScan.FromID(Session, docSet.BatchID);
					}

					if (batch == null || !queues.ContainsID(batch.ScanQueue.ID))
					{
						throw new SessionDoesNotHaveRightsException("User does not have rights to the batch");
					}

					BatchDocumentStep? docStep = BatchDocumentStep.FromID(Session, docSet.StatusStepID);
					if (docStep != null)
					{
						docStep.Entry(Session, docSet);

						docStep.Process(Session, docSet);
					}
				}
            }
        }

        /// <summary>
        /// Both IDs must be positive. Any lookup that finds nothing ends the call quietly, with no
        /// error and no response parameter.
        /// </summary>
        [ServiceMethod("AddNewlyCreatedDocToScanProcessBySourceDoc")]
        [ServiceParameter("newdocumentid", true)]
        [ServiceParameter("sourcedocumentid", true)]
        private void AddNewlyCreatedDocToScanProcessBySourceDoc()
        {
            long newDocID = GetRequestProperty("newdocumentid", (long)0);
            long sourceDocID = GetRequestProperty("sourcedocumentid", (long)0);

            if (newDocID > 0 && sourceDocID > 0)
            {
                Document? doc;
                // The document query override spans the whole remaining body, so the batch
                // document and document set loads below also run under it.
                using (var disposable = Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    doc = Document.FromID(Session, newDocID);

                    if (doc != null)
                    {
                        BatchScan? batchOfDocument;
                        using (Session.Security.OverrideBatchQuerySecurityChecks())
                        {
                            batchOfDocument = BatchScan.FromID(Session, doc.BatchID);
                        }

                        // The new document is only added when its own batch's document list
                        // actually contains it.
                        if (batchOfDocument != null && (batchOfDocument.Documents.ToList<Meldanix.Core.Document>().Any(d => d.ID == newDocID)))
                        {
                            BatchDocument? sourceBatchDoc = BatchDocument.FromID(Session, sourceDocID);
                            if (sourceBatchDoc != null)
                            {
                                BatchDocumentSet? docSet = BatchDocumentSet.FromID(Session, sourceBatchDoc.DocumentSetID);
                                if (docSet != null)
                                {
                                    // The new document joins the source document's set and takes
                                    // the source's scan process ID.
                                    docSet.AddDocument(Session, new BatchDocument(newDocID, sourceBatchDoc.ScanProcessID));
                                }
                            }
                        }
                    }
                }
            }
        }

        [ServiceMethod("SetScanQueueForBatches")]
        [ServiceParameter("batchid", true)]
        [ServiceParameter("docsetid", false)]
        [ServiceParameter("scanQueueID", true)]
        private void SetScanQueueForBatches()
        {
            // The TransferBatch permission is checked before any request property is read.
            if (!Session.HasPermission(ClientPrivilege.TransferBatch))
            {
                throw new SessionDoesNotHaveRightsException("User does not have permission to change a batch's scan queue.");
            }

			long docSetID = GetRequestProperty("docsetid", (long)0);
			long batchID = GetRequestProperty(
				"batchid", (long)0);
            long targetScanQueueID = GetRequestProperty(
				"scanqueueid", 
				-22L);

			BatchScan? batch = BatchScan.FromID(Session, batchID);
            BatchDocumentSet? docSet = BatchDocumentSet.FromID(Session, docSetID);

			// The source queue is the document set's queue when that lookup returns one. Otherwise
			// it falls back to the batch's queue, and either may be null, which the Guard below
			// rejects.
			ScanQueue? sourceQueue = 
                ScanQueue.FromID(Session.DataSourceName, docSet?.ScanQueueID ?? -1L)
                ?? batch?.ScanQueue;
			ScanQueue? targetQueue =
				ScanQueue.FromID(Session.DataSourceName, targetScanQueueID);

			Guard.VerifyArgumentNotNull(sourceQueue, nameof(sourceQueue));
			Guard.VerifyArgumentNotNull(targetQueue, nameof(targetQueue));

			// A custom-process source is always handled by export. A found document set is
			// exported alone with the target queue in its settings; otherwise the whole batch is
			// exported. The method then returns.
			if (sourceQueue.CustomScanProcess)
			{
				if (docSet != null)
				{
					new ExportToScanQueueProcessor(new BasicProcessorSettings(targetQueue.ID)).ExecuteProcess(Session, docSet);
				}
				else
				{
					Guard.VerifyArgumentNotNull(batch, nameof(batch));
					new ExportToScanQueueProcessor(null).ExportBatch(Session, batch, targetQueue);

				}

				return;
			}

			// For a non-custom source, the batch is required even if a document set was found.
			Guard.VerifyArgumentNotNull(batch, nameof(batch));

			//going to a custom process has to go through import
			if (targetQueue.CustomScanProcess)
            {
                // A custom target goes through import and transition, while a non-custom target
                // only has its queue reassigned and saved.
                DocumentRouter.TryImportAndTransitionToActiveScanProcess(Session, batch, targetQueue.ID, ImportSettings.None);
            }
            else
            {	//straight scan queue transfer
                batch.ScanQueue = targetQueue;
                batch.Save();
            }
		}

		/// <summary>
		/// The TransferBatch privilege is enforced by the attribute. Each element of "batches"
		/// supplies a bID, and a missing bID becomes 0.
		/// </summary>
		[ServiceMethod("SetLegacyScanQueueForMultipleBatches")]
		[ServiceParameter("batches", true)]
		[ServiceParameter("scanQueueID", true)]
		[RequiredClientPrivilege(ClientPrivilege.TransferBatch)]
		private void SetLegacyScanQueueForMultipleBatches()
		{
			var scanQueueId = GetRequestProperty(
				"scanqueueid", -1L);
			var targetQueue = ScanQueue.FromID(
				Session.DataSourceName, scanQueueId);

			Guard.VerifyArgumentNotNull(targetQueue, nameof(targetQueue));

			var batchIDs = GetRequestElementList(
				"batches")
				.Select(elBatch => GetPropertyFromElement(
					elBatch, "bID", 0L));
			var scanBatches = BatchScan.GetScanBatchesByIDs(Session, batchIDs);

			// A difference between the number of requested IDs and the number of batches found
			// rejects the whole request before anything is locked.
			if (batchIDs.Count() != scanBatches.Count) // make sure every one of the batches is valid.
			{
				ErrorViewerWriter.WriteMessage("Batch ID is invalid or does not exist." );
				throw new InvalidOperationException(Strings.GetString("STR_UC_FAILED_TO_SEND_BATCHES_TO_SCAN_QUEUE"));
			}

			// make sure all of the batches are able to be updated
			if (scanBatches.ContainsValue(false))
			{
				ErrorViewerWriter.WriteMessage("Batch is unavailable.");
				throw new InvalidOperationException(Strings.GetString("STR_UC_FAILED_TO_SEND_BATCHES_TO_SCAN_QUEUE"));
			}

			// Batches in CPD queues are not supported here, because
			//    this just takes a batch and moves it into the queue,
			//    which would break BDS steps, flags, etc ...
			if (scanBatches.Any(b => b.Key.ScanQueue.CustomScanProcess))
			{
				// Only the first batch found in a custom queue is logged, then the loop stops. The
				// exception is thrown regardless.
				foreach (var batchKvp in scanBatches)
				{
					if (batchKvp.Key.ScanQueue.CustomScanProcess)
					{
						ErrorViewerWriter.WriteMessage($"Source scan queue ID: ({batchKvp.Key.ScanQueue.ID}) is custom (CPD) and not supported in this web service call.  Batches will not be moved from here. ");
						break;
					}
				}

				throw new InvalidOperationException(Strings.GetString("STR_UC_FAILED_TO_SEND_BATCHES_TO_SCAN_QUEUE"));
			}

			// try to lock the batches
			var listOfLockedBatches = new List<BatchScan>();
			// Locking is all or nothing. On the first failed lock, every batch locked so far is
			// unlocked and the call throws, and no batch has been changed yet.
			foreach (var batchKvp in scanBatches)
			{
				BatchLockStatus lockResult;
				if (batchKvp.Key.TryLock(LockType.BatchTransfer | LockType.BatchImport, out lockResult))
				{
					listOfLockedBatches.Add(batchKvp.Key);
				}
				else
				{
					// something had a lock
					//  unlock everything we just locked, and then throw an error	
					foreach (var batch in listOfLockedBatches)
					{   
						batch.TryUnlock(LockType.BatchTransfer | LockType.BatchImport);
					}
					throw new InvalidOperationException(Strings.GetString("STR_UC_CANNOT_SENDTO_BATCH"));
				}
			}

			// Queues are only reassigned and saved once every batch holds its transfer and import
			// lock, and the locks are released afterwards.
			foreach (var batchKvp in scanBatches)
			{
				// Update scan queue on the batches explicitly.
				batchKvp.Key.ScanQueue = targetQueue;
				// Save it.
				batchKvp.Key.Save();
			}

			// unlock
			foreach (var batchKvp in scanBatches)
			{
				batchKvp.Key.TryUnlock(LockType.BatchTransfer | LockType.BatchImport);
			}
		}

		/// <summary>
		/// The response always carries success. It is false when the session has no queues, the
		/// batch is not found, or the batch's queue is not among the session's queues; otherwise it
		/// is the result of ScanProcessManager.
		/// </summary>
		[ServiceMethod("TryTransitionToStatus")]
		[ServiceParameter("batchID", true)]
		[ServiceParameter("status", true)]
		[ServiceParameter("success", false, ServiceParameterDirection.Out)]
		private void TryTransitionToStatus()
		{
			var allQueues = ScanQueue.GetScanQueues(Session);
			if (allQueues.Count > 0)
			{
				long batchID = GetRequestProperty("batchID", (long)0);
				long statusRequested = GetRequestProperty("status", (long)0);

				// The transition itself also runs inside the override, not only the batch lookup.
				using (Session.Security.OverrideBatchQuerySecurityChecks())
				{
					BatchScan batch = BatchScan.FromID(Session, batchID);
					if (batch != null && allQueues.ContainsID(batch.ScanQueue.ID))
					{
						// The numeric status is cast straight to BatchStatus without a range check
						// here.
						bool success = ScanProcessManager.TryTransitionBatchToStatus(Session, batch, (BatchStatus)statusRequested);

						SoaResponse.AddParameter("success", success);
					}
					else
					{
						SoaResponse.AddParameter("success", false);
					}
				}
			}
			else
			{
				SoaResponse.AddParameter("success", false);
			}

		}
        #region GetUpdatedCount

        // This will act as a way to get the counts for documents only - for the MC client upon
        // successful document transitions
        [ServiceMethod("GetUpdatedCountForProcessQueue")]
		[ServiceParameter("scanProcess", true, ServiceParameterDirection.Out)]
		private void GetUpdatedCountForProcessQueue()
		{
			// Uses the queues displayed for the user's workstation. Any exception is logged at
			// Error level and swallowed, so the response can lack the scanProcess parameter
			// without the call failing.
			try
			{
				var queues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

				var psm = new ScanProcessManager(Session);
				SoaResponse.AddParameter("scanProcess", CreateScanProcessElementList(psm.GetUpdatedProcessQueue(queues)));
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
			}
		}

		#endregion //GetUpdatedCount
	}

}
