/*
 * Exposes scan-process and routing operations as service methods. These read scan steps for a
 * queue, list the queues a batch may be sent to, list the target steps of a process, move
 * documents, document sets or whole batches to a target status step, and check document sets for
 * locks. Each method reads its inputs with GetRequestProperty defaults, resolves entities through
 * Session, checks queue access and the send-to-step privilege, and then writes one output
 * parameter on SoaResponse. The three send methods parse a comma-separated id list, confirm that
 * every item belongs to the target step's process and is not locked, optionally apply a document
 * status, and then hand each set to DocumentRouter.MoveDocumentSetToTarget. Batches refused by
 * CanMoveBatchDocuments are skipped rather than failing the call, and their ids are reported in
 * the "unsentBatchIds" property of results.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Canvas.Services
{
    [ServiceClass(typeof(CanvasProvider), @"Core\BatchProcess")]
    partial class BatchProcessService : ServiceClassBase
    {
        private const int REVERSEKEYSETLIMIT = 200;

        /// <summary>
        /// Get the Batches with Batch Counts for the Default Scan Process
        /// </summary>
        [ServiceMethod("GetDefaultScanProcess"),
         Obsolete("Do Not Use - Method will be removed in a future release"),
         ServiceParameter("scanProcess", Required = true, Direction = ServiceParameterDirection.Outbound)]
        private void GetDefaultScanProcess()
        {
            // The manager is built on the current session; the default process's batches with
            // counts are turned into an element list by CreateScanProcessElementList and returned
            // as scanProcess.
            var manager = new ScanProcessManager(Session);

            //Get Batches
            SoaResponse.AddParameter("scanProcess", CreateScanProcessElementList(manager.GetDefaultScanProcessWithBatchCounts()));
        }

        /// <summary>
        /// Returns the scan process steps of one queue; a missing queueNum reads as 0, and the same
        /// true/false flags are passed to GetScanProcessByQueueNum as in the queue filters below.
        /// </summary>
        [ServiceMethod("GetScanProcessByQueueNum"),
        ServiceParameter("queueNum", Required = true, Direction = ServiceParameterDirection.Inbound),
        ServiceParameter("scanProcess", Required = true, Direction = ServiceParameterDirection.Outbound)]
        private void GetScanProcessByScanQueue()
        {
            var queueNum = GetRequestProperty("queueNum", 0L);
            var manager = new ScanProcessManager(Session);
            SoaResponse.AddParameter("scanProcess", CreateScanProcessElementList(manager.GetScanProcessByQueueNum(queueNum, true, false)));
        }

        /// <summary>
        /// Lists every queue, other than its current one, that a batch may be moved to; the caller
        /// needs the ModifyConfiguration privilege.
        /// </summary>
        [ServiceMethod("GetSendToQueueModel"),
        ServiceParameter("batchID", Required = true, Direction = ServiceParameterDirection.Inbound),
        ServiceParameter("model", Required = true, Direction = ServiceParameterDirection.Outbound),
        RequiredClientPrivilege(ClientPrivilege.ModifyConfiguration)]
        private void GetSendToQueueModel()
        {
            var batchId = GetRequestProperty("batchID", 0L);
            var batch = BatchScan.FromID(Session, batchId);
            // The filter below dereferences batch.ScanQueue and batch.Status for every candidate
            // queue, so an unresolved batch has to stop here.
            Guard.VerifyArgumentNotNull(batch, nameof(batch));
            var manager = new ScanProcessManager(Session);
            // A queue is allowed when either the batch's current queue or the candidate uses a
            // custom scan process, or the batch is in Error status; otherwise the candidate's
            // process needs a step whose StatusID equals the batch status. Example: a batch in
            // queue 5 with status 3, candidate queue 7, neither custom and no Error, is allowed
            // only if queue 7 has a step with StatusID 3.
            Func<ScanQueue, bool> isQueueAllowed = (queue) => {
                // Exclude the queue the batch is currently on/in
                if (batch.ScanQueue.ID == queue.ID)
                {
                    return false;
                }

                // Allow transfer to any custom scan process, or for an error record
                if (batch.ScanQueue.CustomScanProcess || queue.CustomScanProcess || (BatchStatus)batch.Status == BatchStatus.Error)
                {
                    return true;
                }

                // Check if the current batch status matches with any scan steps defined for the queue (AS IS)
                return manager.GetScanProcessByQueueNum(queue.ID, true, false).Any(step => step.StatusID == (long)batch.Status);
            };
            // Queues come from GetScanQueues, go through the rule above and are projected to id
            // and name pairs for the model.
            var batchQueues = ScanQueue.GetScanQueues(Session).Where(queue => isQueueAllowed(queue)).Select(queue => new SendToQueueTargetModel()
            {
                QueueID = queue.ID,
                QueueName = queue.Name
            });
            var model = new SendToQueueModel()
            {
                TargetQueues = new ModelListBase<SendToQueueTargetModel>(batchQueues)
            };
            // The model's backing element, not the model object, is what goes into the response.
            SoaResponse.AddParameter("model", model.BackingElement);
        }

        /// <summary>
        /// Stricter variant for legacy moves: the candidate must not use a custom scan process, the
        /// batch must not be in Error, and a step in the candidate's process must match the batch
        /// status. The custom flag of the current queue plays no part here. Example: a batch in
        /// Error status gets an empty list here, while GetSendToQueueModel would offer it every
        /// other queue.
        /// </summary>
        [ServiceMethod("GetSendToLegacyOnlyQueueModel"),
        ServiceParameter("batchID", Required = true, Direction = ServiceParameterDirection.Inbound),
        ServiceParameter("model", Required = true, Direction = ServiceParameterDirection.Outbound),
        RequiredClientPrivilege(ClientPrivilege.ModifyConfiguration)]
        private void GetSendToLegacyOnlyQueueModel()
        {
            var batchId = GetRequestProperty("batchID", 0L);
            var batch = BatchScan.FromID(Session, batchId);
            Guard.VerifyArgumentNotNull(batch, nameof(batch));
            var manager = new ScanProcessManager(Session);
            Func<ScanQueue, bool> isQueueAllowed = (queue) => {
                // Exclude the queue the batch is currently on/in
                if (batch.ScanQueue.ID == queue.ID)
                {
                    return false;
                }

                // Check if the current batch status matches with any scan steps defined for the queue (AS IS)
                return manager.GetScanProcessByQueueNum(queue.ID, true, false).Any(step => step.StatusID == (long)batch.Status)
                && !queue.CustomScanProcess && !((BatchStatus)batch.Status == BatchStatus.Error);
            };
            var batchQueues = ScanQueue.GetScanQueues(Session).Where(queue => isQueueAllowed(queue)).Select(queue => new SendToQueueTargetModel()
            {
                QueueID = queue.ID,
                QueueName = queue.Name
            });
            var model = new SendToQueueModel()
            {
                TargetQueues = new ModelListBase<SendToQueueTargetModel>(batchQueues)
            };
            SoaResponse.AddParameter("model", model.BackingElement);
        }

        /// <summary>
        /// Returns a list of all of the depicted status steps, other than the current flow state, that exist for the specified scan process.
        /// </summary>
        [ServiceMethod("GetAllowedStepsForScanProcess"),
         ServiceParameter("processid", Required = true, Direction = ServiceParameterDirection.Inbound),
         ServiceParameter("currentstepid", Required = false, Direction = ServiceParameterDirection.Inbound),
         ServiceParameter("statussteps", Required = true, Direction = ServiceParameterDirection.Outbound)]
        private void GetAllowedStepsForScanProcess()
        {
            // A missing processid reads as 0 and is rejected by the guard; a missing currentstepid
            // reads as 0, so then only a step whose ID is 0 would be left out.
            var processId = GetRequestProperty("processid", (long)0);
            var currentStepId = GetRequestProperty("currentstepid", (long)0);
            Guard.VerifyArgumentNotZero(processId, "processid");

            ScanQueueProcess process = ScanQueueProcess.FromID(Session, processId);
            Guard.VerifyArgumentNotNull(process, "ScanProcess");

            // verify user has access to scan queue for this process
            if (ScanQueue.GetAllScanQueuesForUserWorkstation(Session).FirstOrDefault(q => q.ID == process.ScanQueueID) == null)
            {
                throw new InvalidOperationException("User does not have rights to the associated scan queue");
            }

            var steps = ScanProcessManager.GetTargetSteps(Session, processId);

            // convert list of steps to a ElementList
            var list = new ElementList();
            // A null step list produces an empty statussteps list rather than an error.
            if (steps != null)
            {
                foreach (var stepItem in steps)
                {
                    // The current step is left out, and each remaining step is sent as stepNum,
                    // name and actionnum, with Action cast to long.
                    if (stepItem.ID != currentStepId)
                    {
                        var item = new Element();
                        item.Properties.Add("stepNum", stepItem.ID);
                        item.Properties.Add("name", stepItem.Name);
                        item.Properties.Add("actionnum", (long)stepItem.Action);
                        list.Add(item);
                    }
                }
            }

            SoaResponse.AddParameter("statussteps", list);
        }

        /// <summary>
        /// Moves selected documents of a single batch into a new document set at the target step.
        /// </summary>
        [ServiceMethod("SendDocToTarget"),
        ServiceParameter("stepid"  , Required = true,  Direction = ServiceParameterDirection.Inbound ),
        ServiceParameter("docids"  , Required = true,  Direction = ServiceParameterDirection.Inbound ),
        ServiceParameter("docstatus", Required = false, Direction = ServiceParameterDirection.Inbound ), // documnet status; optional and ignored if value is invalid
        ServiceParameter("results" , Required = false, Direction = ServiceParameterDirection.Outbound)]
        private void SendDocToTarget()
        {
            Element returnElement = new Element();
            var stepID = GetRequestProperty("stepid", (long)0);
            // Entries that fail to parse are dropped silently, including the empty string produced
            // by a missing parameter or a trailing comma. Example: "12,abc,15," becomes [12, 15].
            var docids = GetRequestProperty("docids", String.Empty).Split(',');
            var _docIDs = new List<long>();
            
            foreach (var docid in docids)
            {
                long id;
                if (long.TryParse(docid, out id))
                    _docIDs.Add(id);
            }

            // The batch is taken from the list's AssociatedBatchID, so all the listed documents
            // are handled as one batch.
            var docList = BatchDocumentList.GetBatchDocumentsForBatchByIDs(Session, _docIDs);
            BatchScan batch;
            // The batch is loaded with batch query security checks overridden only inside this
            // using block; access is then enforced by the explicit queue checks below.
            using (Session.Security.OverrideBatchQuerySecurityChecks())
            {
                batch = BatchScan.FromID(Session, docList.AssociatedBatchID);
            }
            Guard.VerifyArgumentNotNull(batch, "Batch");
            // A batch that may not be moved is not an error: the call returns its id in
            // unsentBatchIds and moves nothing.
            if (!CanMoveBatchDocuments(batch))
            {
                returnElement.SetProperty("unsentBatchIds", batch.ID.ToString());
                SoaResponse.AddParameter("results", returnElement);
                return;
            }
            // The empty-list check runs only after the batch has been resolved and has passed the
            // move check.
            Guard.VerifyArgumentNotZero(docList.Count, "Batch Document Count");
            var targetStep = BatchDocumentStep.FromID(Session, stepID, true);
            Guard.VerifyArgumentNotNull(targetStep, "TargetStep");

            var process = ScanQueueProcess.FromID(Session, targetStep.ScanProcessXScanQueueID);
            Guard.VerifyArgumentNotNull(process, "ScanProcess");
            var queue = ScanQueue.GetAllScanQueuesForUserWorkstation(Session).FirstOrDefault(q => q.ID == process.ScanQueueID);
            if (queue == null)
            {
                throw new SessionDoesNotHaveRightsException("User does not have rights to the associated scan queue");
            }

            // Besides being visible to the user, the target process's queue must be the batch's
            // own queue, so documents can only go to steps within that queue.
            if (queue.ID != batch.ScanQueue.ID)
            {
                throw new SessionDoesNotHaveRightsException("User does not have rights to the associated batch");
            }

            if (!process.CheckSendToStepPriv(Session))
            {
                throw new SessionDoesNotHaveRightsException("User does not have the rights to Send To Step in this Scan Process.");
            }

            // Any document whose ScanProcessID differs from the target step's
            // ScanProcessXScanQueueID aborts the call before a set is created.
            if (docList.Any(d => d.ScanProcessID != targetStep.ScanProcessXScanQueueID))
                throw new InvalidOperationException(
                    "one or more document(s) is not in the same scan process as the target Status Step");

            // The documents are grouped into a new set tied to the target step, the batch and the
            // batch's queue.
            BatchDocumentSet docSet = BatchDocumentSet.Create(Session, targetStep.ID, batch.ID, batch.ScanQueue.ID, docList);
            // docstatus is applied only when it is present and is a defined DocumentStatus value;
            // any other value is ignored and the move still goes ahead.
            if (IsSpecified("docstatus"))
            {
                var status = GetRequestProperty("docstatus", -1L);
                if (Enum.IsDefined(typeof(DocumentStatus), status))
                {
                    docSet.UpdateDocumentStatus(Session, (DocumentStatus)status);
                }
            }
            // Unlike the other two send methods, this call passes the batch along with the set.
            DocumentRouter.MoveDocumentSetToTarget(Session, docSet, targetStep, batch, 0L);

            SoaResponse.AddParameter("results", returnElement);
        }

        /// <summary>
        /// Moves existing document sets to the target step; rights are checked before any set id is
        /// read.
        /// </summary>
        [ServiceMethod("SendDocSetToTarget"),
        ServiceParameter("stepid"   , Required = true,  Direction = ServiceParameterDirection.Inbound ),
        ServiceParameter("docsetids", Required = true,  Direction = ServiceParameterDirection.Inbound ),
        ServiceParameter("docstatus", Required = false, Direction = ServiceParameterDirection.Inbound ), // documnet status; optional and ignored if value is invalid
        ServiceParameter("results"  , Required = false, Direction = ServiceParameterDirection.Outbound)]
        private void SendDocSetToTarget()
        {
            Element returnElement = new Element();
            var stepID = GetRequestProperty("stepid", (long)0);

            var targetStep = BatchDocumentStep.FromID(Session, stepID, true);
            Guard.VerifyArgumentNotNull(targetStep, "TargetStep");

            var process = ScanQueueProcess.FromID(Session, targetStep.ScanProcessXScanQueueID);
            Guard.VerifyArgumentNotNull(process, "ScanProcess");

            if (ScanQueue.GetAllScanQueuesForUserWorkstation(Session).FirstOrDefault(q => q.ID == process.ScanQueueID) == null)
            {
                throw new InvalidOperationException("User does not have rights to the associated scan queue");
            }

            if (!process.CheckSendToStepPriv(Session))
            {
                throw new SessionDoesNotHaveRightsException("User does not have the rights to Send To Step in this Scan Process.");
            }

            // verify all the doc sets are OK to send (same process and not locked) before proceeding

            var docsetids = GetRequestProperty("docsetids", String.Empty);
            var _docsetIDs = new List<long>();
            foreach (var docset in docsetids.Split(','))
            {
                long id;
                if (long.TryParse(docset, out id))
                    _docsetIDs.Add(id);
            }

            // At least one id has to parse; an empty or fully non-numeric list is rejected.
            Guard.VerifyArgumentGreaterThanZero(_docsetIDs.Count, "Doc Set ID Count");

            var docSets = new List<BatchDocumentSet>();
            // Maps BatchID to the result of CanMoveBatchDocuments, so each batch is checked once
            // even when several sets share it; false entries mark sets that are skipped and
            // batches that are reported.
            var batchMap = new Dictionary<long, bool>();

            foreach (var docSetID in _docsetIDs)
            {
                var docSet = BatchDocumentSet.FromID(Session, docSetID);
                Guard.VerifyArgumentNotNull(docSet, "Batch Document Set");

                // Each set's status step must belong to the target process, compared through
                // ScanProcessXScanQueueID against process.ID.
                if (docSet?.StatusStep?.ScanProcessXScanQueueID != process.ID)
                    throw new InvalidOperationException("All Documents must be in the same process as the target step");

                // Example: sets 1 and 2 in movable batch 10 and set 3 in refused batch 11 give
                // batchMap {10: true, 11: false}, docSets [1, 2] and unsentBatchIds "11".
                if (!batchMap.ContainsKey(docSet.BatchID))
                {
                    if (!CanMoveBatchDocuments(docSet.BatchID))
                    {
                        batchMap.Add(docSet.BatchID, false);
                        continue;
                    }

                    batchMap.Add(docSet.BatchID, true);
                }
                else if (!batchMap[docSet.BatchID])
                {
                    continue;
                }

                LockableItem lockableItem = null;
                // Only sets of movable batches are lock-checked; because validation finishes
                // before the move loop, one locked set stops the call with nothing moved.
                if (docSet.IsLocked(Session, out lockableItem))
                    throw new InvalidOperationException("One or more document sets has been locked, cannot send to target step.");

                docSets.Add(docSet);

            }

            // Refused batch ids are joined with ", "; the value is an empty string when every
            // batch was movable.
            returnElement.SetProperty("unsentBatchIds", string.Join(", ", batchMap.Where(batch => !batch.Value).Select(batch => batch.Key)));

            foreach (var docSet in docSets)
            {
                // The status is read again for each set, but the same request value applies to all
                // of them.
                if (IsSpecified("docstatus"))
                {
                    var status = GetRequestProperty("docstatus", -1L);
                    if (Enum.IsDefined(typeof(DocumentStatus), status))
                    {
                        docSet.UpdateDocumentStatus(Session, (DocumentStatus)status);
                    }
                }
                DocumentRouter.MoveDocumentSetToTarget(Session, docSet, targetStep, 0L);
            }

            SoaResponse.AddParameter("results", returnElement);
        }

        /// <summary>
        /// Moves every document set of each listed batch to the target step.
        /// </summary>
        [ServiceMethod("SendBatchToTarget"),
        ServiceParameter("stepid", Required = true, Direction = ServiceParameterDirection.Inbound),
        ServiceParameter("batchids", Required = true, Direction = ServiceParameterDirection.Inbound),
        ServiceParameter("docstatus", Required = false, Direction = ServiceParameterDirection.Inbound), // documnet status; optional and ignored if value is invalid
        ServiceParameter("results", Required = false, Direction = ServiceParameterDirection.Outbound)]
        private void SendBatchToTarget()
        {
            Element returnElement = new Element();
            var stepID = GetRequestProperty("stepid", (long)0);

            var targetStep = BatchDocumentStep.FromID(Session, stepID, true);
            Guard.VerifyArgumentNotNull(targetStep, "TargetStep");

            var process = ScanQueueProcess.FromID(Session, targetStep.ScanProcessXScanQueueID);
            Guard.VerifyArgumentNotNull(process, "ScanProcess");

            // The queue is kept so that each requested batch can be compared against it below.
            var queue = ScanQueue.GetAllScanQueuesForUserWorkstation(Session).FirstOrDefault(q => q.ID == process.ScanQueueID);
            if (queue == null)
            {
                throw new SessionDoesNotHaveRightsException("User does not have rights to the associated scan queue");
            }

            if (!process.CheckSendToStepPriv(Session))
            {
                throw new SessionDoesNotHaveRightsException("User does not have the rights to Send To Step in this Scan Process.");
            }

            //retrive all the documents sets belonging to this batch
            //verify that they all belong to the same process and send them to the status step in the target xs.
            var batchids = GetRequestProperty("batchids", String.Empty);
            var _batchIDs = new List<long>();
            // Unlike SendDocSetToTarget, no minimum count is enforced; with no parsable ids
            // nothing is moved and unsentBatchIds is empty.
            foreach (var batches in batchids.Split(','))
            {
                long id;
                if (long.TryParse(batches, out id))
                    _batchIDs.Add(id);
            }

            var docSets = new BatchDocumentSetList();
            var batchMap = new Dictionary<long, bool>();

            foreach (var id in _batchIDs)
            {
                BatchScan batch;
                using (Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    batch = BatchScan.FromID(Session, id);
                }
                
                // A batch that does not resolve or lies in another queue raises a rights
                // exception, which aborts the whole request before any move.
                if (batch == null || queue.ID != batch.ScanQueue.ID)
                {
                    throw new SessionDoesNotHaveRightsException("User does not have rights to the associated batch");
                }
                Guard.VerifyArgumentNotNull(batch, "Batch");

                // A batch that is being processed also aborts the whole request, while a
                // CanMoveBatchDocuments refusal only skips that batch.
                if (batch.IsProcessing())
                {
                    throw new InvalidOperationException("Batch is being processed, cannot send to target step");
                }

                // batchMap is keyed on the requested batch id, and a refused id is recorded once
                // and skipped on every occurrence.
                if (!batchMap.ContainsKey(id))
                {
                    if (!CanMoveBatchDocuments(batch))
                    {
                        batchMap.Add(id, false);
                        continue;
                    }

                    batchMap.Add(id, true);
                }
                else if (!batchMap[id])
                {
                    continue;
                }

                // Every set of the batch, as returned for the false flag, must have ScanProcessID
                // equal to the target process; a null entry is also rejected.
                var bd_list = BatchDocumentSet.GetBatchDocSetsByBatchId(Session, batch.ID, false);
                foreach (var set in bd_list)
                {
                    if (set == null || set.ScanProcessID != process.ID)
                        throw new InvalidOperationException("All Documents must be in the same process as the target step");
                }

                //add this batch's document sets to the batch of sets that are goin to be moved.
                docSets.AddRange(bd_list);
            }

            returnElement.SetProperty("unsentBatchIds", string.Join(", ", batchMap.Where(batch => !batch.Value).Select(batch => batch.Key)));
            
            // All gathered sets are lock-checked before any is moved, and Any stops at the first
            // locked one.
            LockableItem lockableItem = null;
            if (docSets.Any(docSet => docSet.IsLocked(Session, out lockableItem)))
                throw new InvalidOperationException("One or more document sets has been locked, cannot send to target step");

            foreach (var docSet in docSets)
            {
                if (IsSpecified("docstatus"))
                {
                    var status = GetRequestProperty("docstatus", -1L);
                    if (Enum.IsDefined(typeof(DocumentStatus), status))
                    {
                        docSet.UpdateDocumentStatus(Session, (DocumentStatus)status);
                    }
                }
                DocumentRouter.MoveDocumentSetToTarget(Session, docSet, targetStep, 0L);
            }

            SoaResponse.AddParameter("results", returnElement);
        }

        /// <summary>
        /// Reports whether any listed document set is locked, without moving anything.
        /// </summary>
        [ServiceMethod("CheckForLocksOnDocSets"),
        ServiceParameter("docsetids", Required = true, Direction = ServiceParameterDirection.Inbound),
        ServiceParameter("anylocks", Required = true, Direction = ServiceParameterDirection.Outbound)]
        private void CheckForLocksOnDocSets()
        {
            var docsetids = GetRequestProperty("docsetids", String.Empty);
            var returnval = false; // no locks

            // Non-numeric ids and ids that do not resolve to a set are skipped.
            foreach (var docset in docsetids.Split(','))
            {
                long id;
                if (long.TryParse(docset, out id))
                {
                    var set = BatchDocumentSet.FromID(Session, id);
                    if (set != null)
                    {
                        // A set in a queue that GetScanQueues does not return for this session
                        // logs an error and ends the scan; anylocks is then false, since a locked
                        // set found earlier would already have ended the loop.
                        if (!ScanQueue.GetScanQueues(Session).Any(sq => sq.ID == set.ScanQueueID))
                        {
                            DiagnosticsLogger.WriteErrorMessage("User does not have access to scan queue");
                            break;
                        }

                        LockableItem lockableItem = null;
                        // The first locked set ends the scan with anylocks true.
                        if (set.IsLocked(Session, out lockableItem))
                        {
                            returnval = true; // any locks
                            break;
                        }
                    }
                }
            }

            SoaResponse.AddParameter("anylocks", returnval);
        }
    }
}
