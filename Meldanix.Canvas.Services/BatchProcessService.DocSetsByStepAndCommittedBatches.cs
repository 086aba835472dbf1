/*
 * Builds lists of batch document sets and committed scan batches for a client call, limited to the
 * scan queues shown for the session's user and workstation. Each service method reads its request
 * properties with defaults, runs one query, and can load lock data that names the user holding
 * each locked item. It then writes one element per result with a hashcode computed from the same
 * values, and adds the list to SoaResponse as the declared out parameter. The step variant also
 * reports commit readiness and pending-commit state when the step's action releases or
 * commit-reimports batches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Meldanix.Services;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Common.Core;

using BatchDocSet = Meldanix.Core.Batch.Routing.BatchDocumentSet;

namespace Meldanix.Canvas.Services
{
    internal partial class BatchProcessService : ServiceClassBase
    {
        #region Service Methods

        /// <summary>
        /// Returns the document sets sitting at one document step, one "set" element each,
        /// optionally with document counts, lock holders and commit state.
        /// </summary>
        [ServiceMethod("GetBatchDocSetsByDocumentStep")]
        [ServiceParameter("stepnum", true)]
        [ServiceParameter("getDocCounts", false)]
        [ServiceParameter("returnLockData", false)]
        [ServiceParameter("docsets", false, ServiceParameterDirection.Out)]
        private void GetBatchDocSetsByDocumentStep()
        {
            // A missing step number falls back to -1 and is passed to the query and to FromID as
            // is.
            long stepnum = GetRequestProperty("stepnum", -1L);
            // Document counts default to on when the caller leaves the flag out, even though the
            // parameter is optional.
            bool getDocCounts = GetRequestProperty("getDocCounts", true);
            bool returnLockData = GetRequestProperty("returnLockData", false);

            // The displayed queues are passed into the query, so only document sets from queues
            // this user and workstation can see come back.
            ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
            IEnumerable<BatchDocSet> batches = BatchDocSet.GetBatchDocSetsByStatusStepID(Session, stepnum, scanQueues, getDocCounts);

            // Starts as an empty map so the lookups below have something to read; it is filled
            // from the locked-set query only when lock data was requested.
            Dictionary<long, string> lockedDocSets = new Dictionary<long, string>();
            if (returnLockData)
            {
                lockedDocSets = BatchScan.GetLockedDocSets(Session);
            }

            // The step is loaded once because its action decides, for the whole list, whether
            // commit fields are added.
            BatchDocumentStep step = BatchDocumentStep.FromID(Session, stepnum, false);
            // Both commit lookups stay empty or null unless the step releases or commit-reimports
            // batches, and the loop reads them only under that same condition.
            var batchIdsCommitting = new List<long>();
            PendingCommitBatchList pendingCommits = null;
            if (step.Action == BatchDocumentAction.Release_Batches || step.Action == BatchDocumentAction.Commit_Reimport_Batches)
            {
                IEnumerable<long> batchIds = batches.Select(ds => ds.BatchID);
                // Of the listed batches, keeps the IDs whose status is Releasing; a set whose
                // batch is in this list gets commitready = true.
                batchIdsCommitting = new BatchScanDataAccess(Session).GetBatchIDsByStatusAndBatchIDList((long)BatchStatus.Releasing, batchIds);
                // Pending commits for every listed batch are fetched in one call, and each set
                // then finds its own entry by BatchID.
                pendingCommits = PendingCommitBatch.GetPendingCommitBatchesByIDs(Session, batchIds);
            }

            ElementList docSets = new ElementList("documentsets");
            foreach (var docSet in batches)
            {
                // Used only as a hash input; it is 0 when the set has no status step.
                long scanProcessXScanQueueID = docSet?.StatusStep != null ? docSet.StatusStep.ScanProcessXScanQueueID : 0;
                // Holds the lock holder's name, or null when lock data was not asked for or the
                // set is not locked, so the hash input reflects who holds the lock.
                string hashLockedUser = returnLockData && lockedDocSets.Keys.Contains(docSet.DocumentSetID) ? lockedDocSets[docSet.DocumentSetID] : null;
                Element batchDocSetElement = new Element("set");
                if (returnLockData && lockedDocSets.Keys.Contains(docSet.DocumentSetID))
                {
                    batchDocSetElement.Properties.Add("lockedByUser", lockedDocSets[docSet.DocumentSetID]);
                }
                // Each batch field falls back to 0, an empty string, -2 or false when the set has
                // no batch or the batch has no scan queue, so every element has the same keys.
                batchDocSetElement.Properties.Add("batchnum", docSet.Batch != null ? (long)docSet.Batch.ID : 0);
                batchDocSetElement.Properties.Add("batchname", docSet.Batch != null ? docSet.Batch.Name : string.Empty);
                batchDocSetElement.Properties.Add("status", docSet.Batch != null ? (long)docSet.Batch.Status : -2);
                batchDocSetElement.Properties.Add("queuename", docSet.Batch != null && docSet.Batch.ScanQueue != null ? docSet.Batch.ScanQueue.Name : string.Empty);
                batchDocSetElement.Properties.Add("queuenum", docSet.Batch != null && docSet.Batch.ScanQueue != null ? (long)docSet.Batch.ScanQueue.ID : 0);
                // With no batch, the epoch of BelviZaEmptyTime.Value is sent in place of a start
                // date.
                batchDocSetElement.Properties.Add("scandate", docSet.Batch != null ? Utility.DateTimeToEpoch(docSet.Batch.StartDate) : Utility.DateTimeToEpoch(BelviZaEmptyTime.Value));
                batchDocSetElement.Properties.Add("action", docSet.StatusStep != null ? (int)docSet.StatusStep.Action : 0L);
                batchDocSetElement.Properties.Add("stepname", docSet.StatusStep != null ? docSet.StatusStep.Name : string.Empty);
                batchDocSetElement.Properties.Add("stepnum", docSet.StatusStep != null ? (long)docSet.StatusStep.ID : 0);
                batchDocSetElement.Properties.Add("substatus", (long)docSet.DocumentSetSubStatus);
                batchDocSetElement.Properties.Add("docsetid", docSet.DocumentSetID);
                batchDocSetElement.Properties.Add("queueopondoubleclk", docSet.Batch != null && docSet.Batch.ScanQueue != null ? docSet.Batch.ScanQueue.DoubleClickIndex : false);
                batchDocSetElement.Properties.Add("scanprocessid", docSet.ScanProcessID);
                if (getDocCounts)
                {
                    // totaldocuments is left out entirely, not set to zero, when counts were not
                    // requested, and the same flag goes into the hash.
                    batchDocSetElement.Properties.Add("totaldocuments", docSet.DocumentCount);
                }
                if (step.Action == BatchDocumentAction.Release_Batches || step.Action == BatchDocumentAction.Commit_Reimport_Batches)
                {
                    // Uses the list from the Releasing-status query: e.g. if batches 7 and 9 are
                    // listed and only 9 is Releasing, sets of batch 9 get true and sets of batch 7
                    // get false.
                    batchDocSetElement.Properties.Add("commitready", batchIdsCommitting.Contains(docSet.BatchID));
                    if (pendingCommits != null)
                    {
                        var pendingCommit = pendingCommits.Find(match => match.BatchID == docSet.BatchID);
                        // A batch with no pending-commit entry gets neither commitstatus nor
                        // commitdisposition.
                        if (pendingCommit != null)
                        {
                            batchDocSetElement.Properties.Add("commitstatus", (long)pendingCommit.Status);
                            if (step.Action == BatchDocumentAction.Release_Batches)
                            {
                                // The disposition is sent only for Release_Batches steps, not for
                                // Commit_Reimport_Batches.
                                batchDocSetElement.Properties.Add("commitdisposition", pendingCommit.CommitDisposition);
                            }
                        }
                    }
                }
                // The hash is built from the set plus the queue link ID, the counts flag and the
                // lock holder, so a change in any of these gives new hash input.
                batchDocSetElement.Properties.Add("hashcode", BatchDocSet.GetHashCode(docSet, scanProcessXScanQueueID, getDocCounts, hashLockedUser));
                docSets.AddFast(batchDocSetElement);
            }
            // The list goes out under "docsets", the out parameter named in the method's
            // attributes.
            SoaResponse.AddParameter("docsets", docSets);
        }

        /// <summary>
        /// Same listing as the step variant but also filtered by document-set substatus, and with
        /// no commit fields.
        /// </summary>
        [ServiceMethod("GetBatchDocSetsByDocumentSubStep")]
        [ServiceParameter("stepnum", true)]
        [ServiceParameter("substatus", true)]
        [ServiceParameter("getDocCounts", false)]
        [ServiceParameter("returnLockData", false)]
        [ServiceParameter("docsets", false, ServiceParameterDirection.Out)]
        private void GetBatchDocSetsByDocumentSubStep()
        {
            long stepnum = GetRequestProperty("stepnum", -1L);
            // A missing substatus falls back to -1 and is passed to the query as is.
            long subStatus = GetRequestProperty("subStatus", -1L);
            bool getDocCounts = GetRequestProperty("getDocCounts", true);
            bool returnLockData = GetRequestProperty("returnLockData", false);

            ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
            // The query takes both the step and the substatus together with the visible queues.
            IEnumerable<BatchDocSet> batches = BatchDocSet.GetBatchDocSetsByStatusStepIDAndSubStatus(Session, stepnum, subStatus, scanQueues, getDocCounts);

            Dictionary<long, string> lockedDocSets = new Dictionary<long, string>();
            if (returnLockData)
            {
                lockedDocSets = BatchScan.GetLockedDocSets(Session);
            }

            ElementList docSets = new ElementList("documentsets");
            foreach (var docSet in batches)
            {
                long scanProcessXScanQueueID = docSet?.StatusStep != null ? docSet.StatusStep.ScanProcessXScanQueueID : 0;
                // The lock holder or null, used only as a hash input, as in the step variant.
                string hashLockedUser = returnLockData && lockedDocSets.Keys.Contains(docSet.DocumentSetID) ? lockedDocSets[docSet.DocumentSetID] : null;
                Element batchDocSetElement = new Element("set");
                if (returnLockData && lockedDocSets.Keys.Contains(docSet.DocumentSetID))
                {
                    batchDocSetElement.Properties.Add("lockedByUser", lockedDocSets[docSet.DocumentSetID]);
                }
                batchDocSetElement.Properties.Add("batchnum", docSet.Batch != null ? (long)docSet.Batch.ID : 0);
                batchDocSetElement.Properties.Add("batchname", docSet.Batch != null ? docSet.Batch.Name : string.Empty);
                // -2 is sent as the status when the set has no batch.
                batchDocSetElement.Properties.Add("status", docSet.Batch != null ? (long)docSet.Batch.Status : -2);
                batchDocSetElement.Properties.Add("queuename", docSet.Batch != null && docSet.Batch.ScanQueue != null ? docSet.Batch.ScanQueue.Name : string.Empty);
                batchDocSetElement.Properties.Add("queuenum", docSet.Batch != null && docSet.Batch.ScanQueue != null ? (long)docSet.Batch.ScanQueue.ID : 0);
                batchDocSetElement.Properties.Add("scandate", docSet.Batch != null ? Utility.DateTimeToEpoch(docSet.Batch.StartDate) : Utility.DateTimeToEpoch(BelviZaEmptyTime.Value));
                batchDocSetElement.Properties.Add("action", docSet.StatusStep != null ? (int)docSet.StatusStep.Action : 0L);
                batchDocSetElement.Properties.Add("stepnum", docSet.StatusStep != null ? (long)docSet.StatusStep.ID : 0);
                batchDocSetElement.Properties.Add("stepname", docSet.StatusStep != null ? docSet.StatusStep.Name : string.Empty);
                batchDocSetElement.Properties.Add("substatus", (long)docSet.DocumentSetSubStatus);
                batchDocSetElement.Properties.Add("docsetid", docSet.DocumentSetID);
                batchDocSetElement.Properties.Add("queueopondoubleclk", docSet.Batch != null && docSet.Batch.ScanQueue != null ? docSet.Batch.ScanQueue.DoubleClickIndex : false);
                batchDocSetElement.Properties.Add("scanprocessid", docSet.ScanProcessID);
                if (getDocCounts)
                {
                    batchDocSetElement.Properties.Add("totaldocuments", docSet.DocumentCount);
                }
                // The hash inputs match the step variant, so the same set gives the same hash
                // input from either method.
                batchDocSetElement.Properties.Add("hashcode", BatchDocSet.GetHashCode(docSet, scanProcessXScanQueueID, getDocCounts, hashLockedUser));
                docSets.AddFast(batchDocSetElement);
            }
            SoaResponse.AddParameter("docsets", docSets);
        }

        /// <summary>
        /// Returns released scan batches that match the optional date, ID-range, name and queue
        /// filters, one "aq" element per batch the user's displayed queues allow.
        /// </summary>
        [ServiceMethod("GetCommittedBatches")]
        [ServiceParameter("datestart", false)]
        [ServiceParameter("dateend", false)]
        [ServiceParameter("minbatchnum", false)]
        [ServiceParameter("maxbatchnum", false)]
        [ServiceParameter("batchname", false)]
        [ServiceParameter("queuename", false)]
        [ServiceParameter("getDocCounts", false)]
        [ServiceParameter("returnLockData", false)]
        [ServiceParameter("scanbatches", false, ServiceParameterDirection.Out)]
        private void GetCommittedBatches()
        {
            // With no dates given, the range runs from a fixed early date to now, which in effect
            // covers all released batches up to the call.
            DateTime dateStart = GetRequestProperty("datestart", new DateTime(1964, 1, 1));
            DateTime dateEnd = GetRequestProperty("dateend", DateTime.Now);
            long minBatchNumber = GetRequestProperty("minbatchnum", 0L);
            // Both ID bounds default to 0, which turns the ID-range filter off.
            long maxBatchNumber = GetRequestProperty("maxbatchnum", 0L);
            string batchName = GetRequestProperty("batchname", string.Empty);
            string queueName = GetRequestProperty("queueName", string.Empty);
            bool getDocCounts = GetRequestProperty("getDocCounts", true);
            bool returnLockData = GetRequestProperty("returnLockData", false);

            ElementList elList = new ElementList("scanbatches");

            ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);

            BatchQuery batchQuery = new BatchQuery(Session);
            CommittedBatchScanList committedBatches = new CommittedBatchScanList();
            // The query is fixed to scan batches in Released status; the other filters are added
            // only when the caller supplied them.
            batchQuery.Type = BatchType.Scan_Batch;
            batchQuery.AddStatus(BatchStatus.Released);
            batchQuery.AddDateRange(dateStart, dateEnd);
            // The ID range applies only when both bounds are positive, e.g. min 10 with max 0 adds
            // no range filter at all.
            if (minBatchNumber > 0 && maxBatchNumber > 0)
            {
                batchQuery.AddBatchIdRange(minBatchNumber, maxBatchNumber);
            }
            if (!string.IsNullOrEmpty(batchName))
            {
                batchQuery.AddBatchName(batchName);
            }
            if (!string.IsNullOrEmpty(queueName))
            {
                batchQuery.AddScanQueueName(queueName);
            }

            // The using block disposes the committed-batch results once they have been read.
            using (var committedBatchResults = batchQuery.ExecuteCommitted())
            {
                while (committedBatchResults.MoveNext())
                {
                    var batchScan = committedBatchResults.CurrentBatch;
                    // Batches with no scan queue are skipped without a log entry.
                    if (batchScan?.ScanQueue != null)
                    {
                        if (scanQueues.FirstOrDefault(sq => sq.ID == batchScan.ScanQueue.ID) != null)
                        {
                            // Inserting at index 0 makes the final list run in reverse of the
                            // order the query returned the batches.
                            committedBatches.Insert(0, batchScan);
                        }
                        else
                        {
                            // A batch from a queue not displayed for this user is left out and
                            // logged as a rights error.
                            DiagnosticsLogger.WriteErrorMessage($"User does not have rights to batch {batchScan.ID}");
                        }
                    }
                }
            }

            Dictionary<long, string> lockedBatches = new Dictionary<long, string>();
            if (returnLockData)
            {
                // True when any kept batch's queue has a custom scan process; this single flag is
                // passed to the locked-batch query for the whole list.
                var isCustomScan = committedBatches.Any(batch => scanQueues.Find(batch.ScanQueue.ID).CustomScanProcess);
                lockedBatches = BatchScan.GetLockedBatches(Session, isCustomScan);
            }
            // Maps batch ID to scan process ID for all kept batches in one call; a batch missing
            // from the map is reported with scan process 0.
            var scanProcessIds = ScanProcessManager.GetBatchIDsWithScanProcessIDs(Session, committedBatches.Select(batch => batch.ID));

            foreach (var committedBatch in committedBatches)
            {
                if (committedBatch.ScanQueue != null)
                {
                    Element batchElement = new Element("aq");

                    if (returnLockData && lockedBatches.Keys.Contains(committedBatch.ID))
                    {
                        batchElement.Properties.Add("lockedByUser", lockedBatches[committedBatch.ID]);
                    }
                    batchElement.Properties.Add("batchnum", committedBatch.ID);
                    batchElement.Properties.Add("batchname", committedBatch.Name);
                    batchElement.Properties.Add("queuename", committedBatch.ScanQueue.Name);
                    batchElement.Properties.Add("queuenum", (long)committedBatch.ScanQueue.ID);
                    batchElement.Properties.Add("scandate", Utility.DateTimeToEpoch(committedBatch.StartDate));
                    // The status is fixed to Released because the query returned only batches in
                    // that status.
                    batchElement.Properties.Add("status", (long)BatchStatus.Released);
                    batchElement.Properties.Add("queueopondoubleclk", committedBatch.ScanQueue != null ? committedBatch.ScanQueue.DoubleClickIndex : false);
                    batchElement.Properties.Add("stepname", string.Empty);
                    // Committed batches have no step, so stepname is empty and action is always
                    // the constant 100.
                    batchElement.Properties.Add("action", 100L);

                    long scanProcessId = scanProcessIds.ContainsKey(committedBatch.ID) ? scanProcessIds[committedBatch.ID] : 0;
                    batchElement.Properties.Add("scanprocessid", scanProcessId);
                    if (getDocCounts)
                    {
                        // As with document sets, the key is omitted rather than zeroed when counts
                        // were not requested.
                        batchElement.Properties.Add("totaldocuments", committedBatch.TotalDocuments);
                    }
                    // commitdate comes from the batch's end date, while scandate comes from its
                    // start date.
                    batchElement.Properties.Add("commitdate", Utility.DateTimeToEpoch(committedBatch.EndDate));
                    // The document count is passed to the hash only when counts were requested,
                    // otherwise null, so the hash input matches what the element actually carries.
                    batchElement.Properties.Add("hashcode", CommittedBatchScan.GetHashCode(committedBatch, committedBatch.ScanQueue.DoubleClickIndex, getDocCounts ? (long?)committedBatch.TotalDocuments : null, scanProcessId));

                    elList.AddFast(batchElement);
                }
            }

            // The list goes out under "scanbatches", the out parameter named in the attributes.
            SoaResponse.AddParameter("scanbatches", elList);
        }
        #endregion
    }
}
