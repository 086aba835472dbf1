/*
 * Serves the batch-related service methods: counts and batch-number ranges for filtered batches,
 * listings of scan batches and document sets, single-batch status and scan process lookups, and
 * marking a batch as pending commit. Each method reads its inputs with GetRequestProperty, using a
 * default when a parameter is absent. It then calls static data methods on BatchScan,
 * BatchDocumentSet, ScanQueue or PendingCommitBatch with the shared Session, and most methods
 * write their results into SoaResponse. Several methods pick their queues the same way: a positive
 * queue number selects that one queue, otherwise the queues displayed for the user's workstation
 * are used. The listing methods build an ElementList with one Element per row, and each row
 * carries a hash code computed from its values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core;
using Meldanix.Core.Routing;
using static Meldanix.Core.Workstation;
using Meldanix.Data.Legacy;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Common.Core;
using static Meldanix.Core.DocumentPacket;

namespace Meldanix.Canvas.Services {
	internal partial class BatchProcessService : ServiceClassBase {

		#region Sorting and Filtering Service Calls

		// Returns the Minimum batch number and the maximum batch number found by the system
		// param status: The status that batches should have
        [ServiceMethod("GetBatchNumMinMaxByQueuesAndStatus")]
		[ServiceParameter("status", true, ServiceParameterDirection.Input, null)]
        [ServiceParameter("scanqueuenum", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("batchnummin", true, ServiceParameterDirection.Output, null)]
		[ServiceParameter("batchnummax", true, ServiceParameterDirection.Output, null)]
		private void GetBatchNumMinMaxByQueuesAndStatus() {
			// Starts empty, so the single-queue branch adds to it; the else branch replaces it
			// outright with the workstation's displayed queues.
			ScanQueueList queues = new ScanQueueList();
			// An absent status becomes 0 and is passed through unchanged to the min/max query.
			long status = GetRequestProperty("status", 0L);
			long queueNum = GetRequestProperty("scanqueuenum", 0L);

			// Only a positive number selects a single queue; 0, the default, and negative numbers
			// fall back to every queue displayed for this workstation.
			if (queueNum > 0L)
			{
				queues.Add(ScanQueue.GetScanQueues(Session).Find(queueNum));
			}
			else
			{
				queues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
			}

			// Item1 is returned as batchnummin and Item2 as batchnummax; nothing here checks or
			// adjusts the pair.
			var minMax = BatchScan.GetBatchNumMinMaxByQueuesAndStatus(Session, queues, status);

            this.SoaResponse.AddParameter("batchnummin", minMax.Item1);
            this.SoaResponse.AddParameter("batchnummax", minMax.Item2);
		}

		// Returns the number of committed batches for criteria given (batch number interval, name, queue or date)
        [ServiceMethod("GetCommittedBatchCounts")]
		[ServiceParameter("scanqueuenum", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("datestart", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("dateend", false, ServiceParameterDirection.Input, null)]
        [ServiceParameter("lowerbatchnum", false, ServiceParameterDirection.Input, null)]
        [ServiceParameter("upperbatchnum", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("batchname", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("queuename", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("newmaxbatchnum", false, ServiceParameterDirection.Output, null)]
		[ServiceParameter("newminbatchnum", false, ServiceParameterDirection.Output, null)]
		[ServiceParameter("batchcount", true, ServiceParameterDirection.Output, null)]
		private void GetCommittedBatchCounts() {
            ScanQueueList queues = new ScanQueueList();

            long scanQueueNum = GetRequestProperty("scanqueuenum", 0L);
			// The fixed early start date and the default end of now make an absent date bound
			// effectively unbounded on that side.
			var datestart = GetRequestProperty("datestart", new DateTime(1964, 01, 01));
			var dateend = GetRequestProperty("dateend", DateTime.Now);
			var batchname = GetRequestProperty("batchname", string.Empty);
			var queuename = GetRequestProperty("queueName", string.Empty);
            var dateRange = new DateRange(datestart, dateend);

            long minbatchnum = GetRequestProperty("lowerbatchnum", 0L);
            // Defaulting the upper bound to Int64.MaxValue means an absent bound never narrows the
            // range before clamping below.
            long maxbatchnum = GetRequestProperty("upperbatchnum", Int64.MaxValue);

            if (scanQueueNum > 0L)
            {
                queues.Add(ScanQueue.GetScanQueues(Session).Find(scanQueueNum));
            }
            else
            {
                queues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
            }

            // The committed extremes are computed for the selected queues only, independently of
            // the requested range, dates or names.
            var minMaxQueueBatches = BatchScan.GetMinMaxCommittedBatchNumByQueues(
                Session,
                queues
            );

            long minimumCommittedBatchNumberByStatus = minMaxQueueBatches.Item1;
            long maximumCommittedBatchNumberByStatus = minMaxQueueBatches.Item2;

            // Clamps the requested range to the committed range, taking the larger start and the
            // smaller end; e.g. request 50..MaxValue with committed 100..900 gives 100..900, and
            // request 200..500 gives 200..500.
            var committedBatchIDRange = new IDRange
            {
                startID = (minbatchnum > minimumCommittedBatchNumberByStatus)
                    ? minbatchnum
                    : minimumCommittedBatchNumberByStatus,
                endID = (maxbatchnum < maximumCommittedBatchNumberByStatus)
                    ? maxbatchnum
                    : maximumCommittedBatchNumberByStatus
            };

            // Both committed extremes are always returned, not the clamped range, so the caller
            // learns the full committed span for these queues.
            this.SoaResponse.AddParameter("newminbatchnum", minimumCommittedBatchNumberByStatus);
            this.SoaResponse.AddParameter("newmaxbatchnum", maximumCommittedBatchNumberByStatus);

            // The count uses the clamped ID range together with the date range and the name
            // filters.
            var committedBatchCount = BatchScan.GetCommittedBatchCountByScanQueues(
                Session,
                queues,
                dateRange,
                committedBatchIDRange,
                batchname,
                queuename
            );

			SoaResponse.AddParameter("batchcount", committedBatchCount);
		}

		// Returns the number of batches for the criteria given (status, batch number interval, name, queue and date)
        [ServiceMethod("GetBatchCountByStatusScanQueue")]
		[ServiceParameter("status", true, ServiceParameterDirection.Input, null)]
		[ServiceParameter("scanqueuenum", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("datestart", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("dateend", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("lowerbatchnum", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("upperbatchnum", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("maxbatchnum", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("batchname", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("queuename", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("newmaxbatchnum", false, ServiceParameterDirection.Output, null)]
		[ServiceParameter("newminbatchnum", false, ServiceParameterDirection.Output, null)]
		[ServiceParameter("batchcount", true, ServiceParameterDirection.Output, null)]
		private void GetBatchCountByStatusScanQueue() {
			// Declare variables and load parameters
            var queues = new ScanQueueList();

			// Status is required by the attribute, but an absent value still reads as 0 here.
			long status = GetRequestProperty("status", 0L);
			long num = GetRequestProperty("scanqueuenum", 0L);
			var datestart = GetRequestProperty("datestart", new DateTime(1964, 01, 01));
			var dateend = GetRequestProperty("dateend", DateTime.Now);
			var batchname = GetRequestProperty("batchname", string.Empty);
			var queuename = GetRequestProperty("queueName", string.Empty);

			// Built from the defaults when no dates are sent, so the count then spans all batches
			// up to now.
			DateRange dateRange = new DateRange(datestart, dateend);

			// Determine which scan queues are in the view for counting
			if (num > 0L)
			{
				// Whatever Find returns for this number is added as is; no check follows before
				// the list is used.
				queues.Add(ScanQueue.GetScanQueues(Session).Find(num));
			}
			else
			{
				queues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
			}

			// Resolve the min and max batch numbers for the criteria given... this is used to conform a user selected range to the actual batch numbers
			// that exist (so we'll never miss a batch)
			Tuple<long, long> minMaxQueueBatches = BatchScan.GetBatchNumMinMaxByQueuesAndStatus(
				Session, queues, status
			);

			// Determine if the intended ID range differs from reality. If so, update them
			long minbatchnum = GetRequestProperty("lowerbatchnum", 0L);
			// When no upper bound is sent, it defaults to the highest batch number found for these
			// queues and status, so the range reaches the newest existing batch.
			long maxbatchnum = GetRequestProperty("upperbatchnum", (long)minMaxQueueBatches.Item2);
			// Unlike the committed count, this range is passed unclamped; the actual extremes are
			// only reported back to the caller.
			IDRange minMaxBatchRange = new IDRange {
				startID = minbatchnum,
				endID = maxbatchnum
			};

			// Reports the real minimum only when the requested lower bound sits above it; e.g.
			// lower 500 with an actual minimum of 120 returns newminbatchnum 120, while the count
			// still starts at 500.
			if (minbatchnum > minMaxQueueBatches.Item1) {
				SoaResponse.AddParameter("newminbatchnum", minMaxQueueBatches.Item1);
			}
			// Likewise reports the real maximum only when the requested upper bound falls short of
			// it; with the defaulted upper bound this is false and no newmaxbatchnum is sent.
			if (maxbatchnum < minMaxQueueBatches.Item2) {
				SoaResponse.AddParameter("newmaxbatchnum", minMaxQueueBatches.Item2);
			}

			// Call the data access method
			long count = BatchScan.GetBatchCountByStatusScanQueue(
				Session,
				queues,
				status,
				dateRange,
				minMaxBatchRange,
				batchname,
				queuename
			);
            // The count is sent whether or not the range outputs above were added.
            this.SoaResponse.AddParameter("batchcount", count);
		}

		#endregion

		#region Committed Scan Batches

		// Returns the status of the given batch
        [ServiceMethod("GetBatchStatusByBatchID")]
		[ServiceParameter("batchnum", true, ServiceParameterDirection.Input, null)]
		[ServiceParameter("status", false, ServiceParameterDirection.Output, null)]
		private void GetBatchStatusByBatchID() {
			// The security override lasts only for this using block and is disposed when it ends,
			// so only this lookup skips the batch query checks.
			using (Session.Security.OverrideBatchQuerySecurityChecks()) {
				BatchScan batch = BatchScan.FromID(Session, GetRequestProperty("batchnum", 0L));
				// For an unknown batch ID no status parameter is added, so the caller sees the
				// output as absent rather than a value.
				if (batch != null) {
					SoaResponse.AddParameter("status", (long)batch.Status);
				}
			}
		}

		// Takes a specific scan queue and returns all the batches that reside there
        [ServiceMethod("GetBatchesbyScanQueue")]
		[ServiceParameter("queuenum", true, ServiceParameterDirection.Input, null)]
		[ServiceParameter("getDocCounts", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("returnLockData", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("scanbatches", false, ServiceParameterDirection.Output, null)]
		private void GetBatchesbyScanQueue() {
            // Lock data is off by default, while document counts default to on.
            bool returnLockData = GetRequestProperty("returnLockData", false);
            var queueNum = GetRequestProperty("queuenum", 0L);
			var getDocCounts = GetRequestProperty("getDocCounts", true);

            // Get Scan Queue
            var scanQueue = ScanQueue.GetScanQueues(Session)
				.Find(sq => sq.ID == queueNum);

			// Find and load batches in queue
			var batchLockData = new Dictionary<long, string>();
			// Each entry pairs the batch with the scan process ID and the sub-status name returned
			// by the query; these feed scanprocessid and statusname.
			IEnumerable<(BatchScan Batch, long ScanProcessID, string SubStatusName)> batches = null;

			// A queue with a custom scan process uses its own query and never loads lock data, so
			// lockedByUser is not sent for such queues even when requested; an unknown queue
			// number takes the default path.
			if (scanQueue != null && scanQueue.CustomScanProcess)
			{
				batches = BatchScan.GetScanBatchesByCustomScanQueue(Session, queueNum);
			}
			else
			{
				if (returnLockData)
				{
					// Maps batch ID to the username holding the lock.
					batchLockData = BatchScan.GetLockedBatches(Session, false);
				}

				var routingManage = new Meldanix.Core.Batch.Routing.ScanProcessManager(Session);
				// Only batches whose status matches a step of the default scan process are listed.
				var statuses = routingManage.GetDefaultScanProcess(Session, true, false)
					.Select(step => step.StatusID);

				batches = BatchScan
					.GetScanBatchesByScanQueueAndStatuses(
						this.Session,
						queueNum,
						statuses);
			}

			var followUpBatchList = new ElementList("scanbatches");
			foreach (var batchEntry in batches)
			{
				var batch = batchEntry.Batch;
				var temp = new Element("aq");

				// Queue fields are left out of the row when the batch has no queue.
				if (batch.ScanQueue != null)
				{
					temp.Properties.Add("queuenum", batch.ScanQueue.ID);
					temp.Properties.Add("queuename", batch.ScanQueue.Name);
				}

				// A status with no mapping gives action 0; the same rule is applied again when the
				// action property is written.
				var foundStatus = ScanProcess.GetBatchDocumentActionMapping(batch.Status);
				var action = (foundStatus != null) ? (long)foundStatus.BatchDocumentAction : 0;

				// False when the queue number matched no queue.
				var doubleClickIndex = scanQueue?.DoubleClickIndex ?? false;

				// Both stay null when their sections below are skipped, and are passed to
				// GetHashCode as null.
				long? totalDocs = null;
				bool? reorderRestricted = null;
				// The locking username is also written onto the batch object, not only into the
				// row.
				if (returnLockData && batchLockData.Keys.Contains(batch.ID))
				{
					batch.LockedByUsername = batchLockData[batch.ID];
					temp.Properties.Add("lockedByUser", batch.LockedByUsername);
				}

				temp.Properties.Add("batchnum", batch.ID);
				temp.Properties.Add("batchname", batch.Name);
				// The start date is sent as an epoch value.
				temp.Properties.Add("scandate", Utility.DateTimeToEpoch(batch.StartDate));
				temp.Properties.Add("status", (long)batch.Status);
				// The status name comes from the query's sub-status name, not from the numeric
				// status.
				temp.Properties.Add("statusname", batchEntry.SubStatusName);
				temp.Properties.Add("action", foundStatus != null ? (long)foundStatus.BatchDocumentAction : 0);
				temp.Properties.Add("queueopondoubleclk", scanQueue != null ? scanQueue.DoubleClickIndex : false);
				temp.Properties.Add("scanprocessid", batchEntry.ScanProcessID);
				// totalDocs is captured so the document count takes part in the hash;
				// numberdocuments holds the unindexed count.
				if (getDocCounts)
				{
					totalDocs = batch.TotalDocuments;
					temp.Properties.Add("totaldocuments", batch.TotalDocuments);
					temp.Properties.Add("numberdocuments", batch.UnindexedDocuments);
				}
				// Computed only for batches pending the scan process in a queue with
				// RestrictedQARescan. It ends true only if every document is enabled and no page
				// of each document's default rendition of its latest revision needs a rescan or
				// added pages before or after.
				if (batch.Status == BatchStatus.PendingScanProcess && scanQueue != null && scanQueue.RestrictedQARescan)
				{
					reorderRestricted = true;
					foreach (var doc in batch.Documents)
					{
						if (doc.Status != DocumentStatus.EnabledDocument)
						{
							reorderRestricted = false;
							break;
						}
						// This break only leaves the page loop, which is why the check after it is
						// needed to stop the document loop as well.
						foreach (var page in doc.DefaultRenditionOfLatestRevision.Pages)
						{
							if (page.NeedsRescan || page.AddPagesBefore || page.AddPagesAfter)
							{
								reorderRestricted = false;
								break;
							}
						}
						if (!reorderRestricted.Value)
						{
							break;
						}
					}
					temp.Properties.Add("reorderrestricted", reorderRestricted);
				}

				// The hash combines the batch with the action, the double-click flag, the document
				// count and the reorder flag derived above.
				var hash = BatchScan.GetHashCode(batch, action, doubleClickIndex, totalDocs, reorderRestricted);
				temp.Properties.Add("hashcode", hash);

				// Rows are appended with AddFast in the order the query returned the batches.
				followUpBatchList.AddFast(temp);
			}

            this.SoaResponse.AddParameter("scanbatches", followUpBatchList);
		}

        // Returns the Scan Process ID for a batch
        [ServiceMethod("GetScanProcessIDForBatch")]
        [ServiceParameter("batchid", true, ServiceParameterDirection.Input, null)]
        [ServiceParameter("processid", false, ServiceParameterDirection.Output, null)]
        private void GetScanProcessIDForBatch()
        {
            // Looks up the batch among in-progress batches first, then falls back to committed
            // batches.
            var batchLoaded = 
                (Meldanix.Core.Batch.BatchScan.FromID(Session, GetRequestProperty("batchid", 0L)));

            if (batchLoaded == null)
            {
                var batchCommitted = (Meldanix.Core.Batch.CommittedBatchScan.FromID(Session, GetRequestProperty("batchid", 0L)));
                // If the ID is in neither place, processid is added with a null value.
                SoaResponse.AddParameter("processid", batchCommitted?.GetScanProcessID());
            }
            else
            {
                SoaResponse.AddParameter("processid", batchLoaded?.GetScanProcessID());
            }
        }
		#endregion

		#region DocSets Actions Service Calls

		// Returns all doc sets pending the given action
        [ServiceMethod("GetBatchDocSetsByDocumentAction")]
		[ServiceParameter("actionnum", true, ServiceParameterDirection.Input, null)]
		[ServiceParameter("getDocCounts", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("returnLockData", false, ServiceParameterDirection.Input, null)]
		[ServiceParameter("docsets", false, ServiceParameterDirection.Output, null)]
		private void GetBatchDocSetsByDocumentAction() {
			// An absent action reads as -1 and is then cast to BatchDocumentAction for the query.
			long actionNum = GetRequestProperty("actionNum", -1L);
            var getDocCounts = GetRequestProperty("getDocCounts", true);
            bool returnLockData = GetRequestProperty("returnLockData", false);
            var scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

            // A null result is replaced with an empty list, so grouping and the loop below simply
            // produce no rows.
            var matchingDocSets = BatchDocumentSet.GetBatchDocSetsByAction(Session, (BatchDocumentAction)actionNum, scanQueues, true, getDocCounts) ?? new BatchDocumentSetList();

            var batchDocSetLockData = new Dictionary<long, string>();

			if (returnLockData)
			{
				// Maps document set ID to the username holding the lock.
				batchDocSetLockData = BatchScan.GetLockedDocSets(Session);
			}

            // ensure all DocSets are unique to their Batch
            var matchingDocSetsByBatch = matchingDocSets.GroupBy(ds => ds.BatchID)
                .Select(grp => grp.FirstOrDefault()).ToDictionary(batch => batch.BatchID, batch => batch);
            // Stays empty unless the action is a commit action, so commitready is only meaningful
            // in that case.
            var commitReadyBatches = new List<long>();

            PendingCommitBatchList commitStatuses = null;
            // For ManageCommit or FinalCommit, loads which matched batches are still in the scan
            // process status, and the pending commit records for those batches.
            if (actionNum == ((long)BatchDocumentAction.ManageCommit) || actionNum == ((long)BatchDocumentAction.FinalCommit))
            {
                commitReadyBatches = (new BatchScanDataAccess(Session)).GetBatchIDsByStatusAndBatchIDList((long)BatchStatus.InScanProcess, matchingDocSetsByBatch.Keys);

                commitStatuses = PendingCommitBatch.GetPendingCommitBatchesByIDs(this.Session, matchingDocSetsByBatch.Keys);
            }

            var docSetsList = new ElementList("documentsets");
            foreach (var docSet in matchingDocSetsByBatch.Values)
            {
                var temp = new Element("set");
                // A doc set without a loaded batch still produces a row, using 0, empty strings,
                // status -2 and the epoch of BelviZaEmptyTime as defaults.
                temp.Properties.Add("batchnum", docSet.Batch != null ? docSet.Batch.ID : 0L);
                var statusStepScanQueueID = docSet?.StatusStep != null ? docSet.StatusStep.ScanProcessXScanQueueID : 0L;
                // Null when lock data was not requested or the doc set is not locked; the same
                // value goes into the hash.
                var lockedBy = returnLockData && batchDocSetLockData.Keys.Contains(docSet.DocumentSetID)
                    ? batchDocSetLockData[docSet.DocumentSetID]
                    : null;
                if (lockedBy != null)
                {
                    temp.Properties.Add("lockedByUser", batchDocSetLockData[docSet.DocumentSetID]);
                }
                temp.Properties.Add("batchname", docSet.Batch != null ? docSet.Batch.Name : "");
                temp.Properties.Add("status", docSet.Batch != null ? (long)docSet.Batch.Status : -2);
                temp.Properties.Add("queuename", (docSet.Batch != null && docSet.Batch.ScanQueue != null)
                    ? docSet.Batch.ScanQueue.Name
                    : "");
                temp.Properties.Add("queuenum", (docSet.Batch != null && docSet.Batch.ScanQueue != null)
                    ? docSet.Batch.ScanQueue.ID
                    : 0);
                temp.Properties.Add("scandate", (docSet.Batch != null)
                    ? Utility.DateTimeToEpoch(docSet.Batch.StartDate)
                    : Utility.DateTimeToEpoch(BelviZaEmptyTime.Value));
                temp.Properties.Add("action", docSet.StatusStep != null ? (long)docSet.StatusStep.Action : 0);
                temp.Properties.Add("stepnum", docSet.StatusStep != null ? docSet.StatusStep.ID : 0);
                // The step name is left out only for the Register action.
                if (actionNum != (long)BatchDocumentAction.Register)
                {
                    temp.Properties.Add("stepname", docSet.StatusStep != null ? docSet.StatusStep.Name : "");
                }
                temp.Properties.Add("substatus", (long)docSet.DocumentSetSubStatus);
                temp.Properties.Add("docsetid", docSet.DocumentSetID);
                temp.Properties.Add("queueopondoubleclk", (docSet.Batch != null && docSet.Batch.ScanQueue != null)
                    ? docSet.Batch.ScanQueue.DoubleClickIndex
                    : false);
                temp.Properties.Add("scanprocessid", docSet.ScanProcessID);
                if (getDocCounts)
                {
                    temp.Properties.Add("totaldocuments", docSet.DocumentCount);
                }
                // commitready is true when the batch ID appears in the in-scan-process list;
                // commitstatus is added only when a pending commit record exists, and
                // commitdisposition only for FinalCommit.
                if (actionNum == (long)BatchDocumentAction.ManageCommit || actionNum == (long)BatchDocumentAction.FinalCommit)
                {
                    temp.Properties.Add("commitready", commitReadyBatches.Contains(docSet.BatchID));

                    // Get the current status for the commit batch, if it exists.
                    if (commitStatuses != null)
                    {
                        PendingCommitBatch commitStatus = commitStatuses.Find(new Predicate<PendingCommitBatch>(match => (match.BatchID == docSet.BatchID)));
                        if (commitStatus != null)
                        {
                            temp.Properties.Add("commitstatus", (long)commitStatus.Status);
                            if (actionNum == (long)BatchDocumentAction.FinalCommit)
                            {
                                temp.Properties.Add("commitdisposition", commitStatus.CommitDisposition);
                            }
                        }
                    }
                }

                // The hash combines the doc set, its step's queue link ID, whether counts were
                // requested and the lock holder.
                var hash = BatchDocumentSet.GetHashCode(docSet, statusStepScanQueueID, getDocCounts, lockedBy);
                temp.Properties.Add("hashcode", hash);

                docSetsList.AddFast(temp);
            }
            // Only one doc set per batch reaches the output, the first of each group.
            this.SoaResponse.AddParameter("docsets", docSetsList);
		}

		// Based on the batch number, update the pending commit record
        [ServiceMethod("MarkPendingCommitBatch")]
		[ServiceParameter("batchnum", true, ServiceParameterDirection.Input, null)]
		private void MarkPendingCommitBatch() {
			// The -1 default fails the positive check below, so a missing batch number does
			// nothing.
			long batchNum = GetRequestProperty("batchnum", -1L);

			// Only an existing batch gets a pending commit record; otherwise the call ends
			// silently with no output.
			if (batchNum > 0L && (BatchScan.FromID(Session, batchNum) != null)) {
				// An existing record is reused; a new one records this workstation, the current
				// user, the request time and the scan batch type.
				PendingCommitBatch pendingCommit = PendingCommitBatch.FromID(Session, batchNum);
				if (pendingCommit == null) {
					pendingCommit = new PendingCommitBatch {
						BatchID = batchNum,
						RegisterID = Session.Workstation.ID,
						UserID = Session.User.ID,
						RequestDate = DateTime.Now,
						BatchType = PendingCommitBatchType.ScanBatch
					};
				}

				// Status is reset to Pending in both cases before saving, so marking an
				// already-pending batch again just saves it once more.
				pendingCommit.Status = PendingCommitStatus.Pending;
				pendingCommit.Save(Session);
			}
		}
		#endregion
	}
}
