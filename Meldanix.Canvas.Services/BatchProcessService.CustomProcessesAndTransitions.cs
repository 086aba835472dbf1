/*
 * Exposes service entry points that list the scan queues and status actions a workstation shows,
 * save, remove and delete custom scan processes, close batches, and route batches or document sets
 * into scan processes. Every method reads its inputs from the request, works through the shared
 * Session and writes any outputs as named response parameters. The listing method splits queues
 * into legacy and custom sets, since counts and document steps come from different
 * ScanProcessManager calls for each, and then merges both into one response. The import and send
 * methods check access, optionally reset document status, and hand the documents to
 * DocumentRouter.
 */
namespace Meldanix.Canvas.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Core;
    using Meldanix.Core.Batch;
    using Meldanix.Core.Batch.Routing;
    using Meldanix.Core.MedicalRecords;
    using Meldanix.Core.Scanning.Data;
    using Meldanix.Logging;
    using Meldanix.Services;
    using Meldanix.Types;

    using JetBrains.Annotations;
    using Guard = Meldanix.Common.Guard;

    internal partial class BatchProcessService : ServiceClassBase
    {
        /// <summary>
        /// Returns a list of all scan queues and batch counts for the session's user at the current workstation.
        /// </summary>
        [ServiceMethod("GetScanAndStatusQueuesAndCounts"), UsedImplicitly]
        [ServiceParameter("getCounts", false), ServiceParameter("getSubSteps", false), ServiceParameter("queues", true, ServiceParameterDirection.Out)]
        private void GetScanAndStatusQueuesAndCounts()
        {
            // Both flags default to true when the client leaves them out, because the attributes
            // mark them as optional.
            bool getBatchCounts = this.GetRequestProperty("getCounts", true);
            // When false, no substep lists are emitted, and neither step hash codes nor XOR-based
            // action hash codes are computed.
            bool getDetails = this.GetRequestProperty("getSubSteps", true);

            //lazy create status steps if needed
            StatusStepDataAccessRegistry.Instance.GetService().Create(this.Session);

            //step 1, get all the available scan queues
            ScanQueueList scanQueues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(this.Session);

            //step 2 (and 3), split legacy and custom
            ScanQueueList legacyScanQueues = new ScanQueueList();
            // Legacy and custom queues need separate manager calls for counts and for steps. The
            // unsplit scanQueues list is still used to build the response, so queue order is kept.
            ScanQueueList customScanQueues = new ScanQueueList();
            foreach (ScanQueue scanQueue in scanQueues)
            {
                if (scanQueue.CustomScanProcess)
                {
                    customScanQueues.Add(scanQueue);
                }
                else
                {
                    legacyScanQueues.Add(scanQueue);
                }
            }

            //computing batch counts for full info list
            // retrieve batch counts
            ScanProcessManager.ReconcileProcesses(this.Session);
            ScanProcessManager manager = new ScanProcessManager(this.Session);
            // Stays empty when counts are not requested. Then no queue gets a batchcount property,
            // and its hash code is computed without a count.
            Dictionary<long, long> ssqIDBatchCountMap = new Dictionary<long, long>();
            if (getBatchCounts)
            {
                ssqIDBatchCountMap = manager.GetBatchCountsForLegacyScanQueues(legacyScanQueues);
                // The legacy and custom maps are keyed by scan queue ID and built from disjoint
                // queue lists, so merging them combines the two sets of counts.
                ssqIDBatchCountMap.AddRange(manager.GetBatchCountsForCustomScanQueues(customScanQueues));
            }

            //step 6 (and 8)
            // parse scan queues into response element
            ElementList scanQueueEl = new ElementList("scanqueues");
            foreach (ScanQueue scanQueue in scanQueues)
            {
                Element queueElement = new Element("scanqueue");
                queueElement.Properties.Add("customscanprocess", scanQueue.CustomScanProcess);
                queueElement.Properties.Add("scanqueuename", scanQueue.NameLocalized);
                queueElement.Properties.Add("scanqueuenum", scanQueue.ID);
                queueElement.Properties.Add("sortorder", scanQueue.SortOrder);
                if (ssqIDBatchCountMap.ContainsKey(scanQueue.ID))
                {
                    queueElement.Properties.Add("batchcount", ssqIDBatchCountMap[scanQueue.ID]);
                }
                // The count is read back through "as long?", so the hash uses null whenever no
                // long value is present, for example when counts were not requested.
                queueElement.Properties.Add("hashcode", ScanQueue.GetHashCode(scanQueue, queueElement.GetProperty("batchcount") as long?));
                scanQueueEl.AddFast(queueElement);
            }

            //Retrieve information for status queues
            //step 4
            List<long> spxSqList = customScanQueues.Select(sq => sq.ID).ToList();

            // get allowed actions from queues
            Dictionary<long, List<BatchDocumentStep>> allowedDocStepsFromCustomScanQueues = new Dictionary<long, List<BatchDocumentStep>>();
            // The custom step lookup is skipped entirely when the workstation has no custom
            // queues, leaving the dictionary empty.
            if (customScanQueues.Any())
            {
                allowedDocStepsFromCustomScanQueues = manager.GetAllAllowedDocStepsForCustomScanQueues(spxSqList, getBatchCounts, getDetails);
            }

            //compile document steps from our action/step dictionaries into one dictionary for the response
            //step 5
            Dictionary<long, List<BatchDocumentStep>> allowedDocSteps = new Dictionary<long, List<BatchDocumentStep>>();
            // Legacy steps seed the dictionary, keyed by BatchDocumentAction value. Custom steps
            // are merged into the same action keys below.
            allowedDocSteps.AddRange(manager.GetAllowedDocStepsForLegacyScanQueues(legacyScanQueues));
            foreach (var kvp in allowedDocStepsFromCustomScanQueues)
            {
                List<BatchDocumentStep> docSteps;
                // When counts were requested, an inactive step with no batches of its own survives
                // only if a substep has batches. For example, a step with BatchCount 0 and substep
                // counts 0 and 3 is kept, while one with all zeros or a null substep list is
                // dropped. Active steps, and every step when counts are off, pass through.
                var filteredSteps = kvp.Value.Where(step =>
                {
                    if (getBatchCounts && step.ActiveStep == false && (step.BatchCount <= 0))
                    {
                        var subStep = step.SubStepList;
                        if (subStep == null)
                        {
                            return false;
                        }

                        return subStep.Any(substep => substep.BatchCount > 0);
                    }

                    return true;
                });
                // Custom steps for an action the legacy queues already supply are appended after
                // the legacy steps. Otherwise the lazy filter is materialised into a new list.
                if (allowedDocSteps.TryGetValue(kvp.Key, out docSteps))
                {
                    docSteps.AddRange(filteredSteps);
                }
                else
                {
                    allowedDocSteps.Add(kvp.Key, filteredSteps.ToList());
                }
            }

            // The awaiting-commit total uses substep counts when a step has substeps, and the
            // step's own count otherwise. For example, a step with substeps 2 and 5 adds 7
            // whatever its BatchCount, and a step with no substeps and BatchCount 4 adds 4.
            long awaitingCommitCount = 0;
            if (allowedDocSteps.ContainsKey((long)BatchDocumentAction.AwaitingCommit))
            {
                foreach (BatchDocumentStep awaitingCommitStep in allowedDocSteps[(long)BatchDocumentAction.AwaitingCommit])
                {
                    if (awaitingCommitStep.SubStepList.Count > 0)
                    {
                        foreach (BatchDocumentSubStep batchDocumentSubStep in awaitingCommitStep.SubStepList)
                        {
                            awaitingCommitCount += batchDocumentSubStep.BatchCount;
                        }
                    }
                    else
                    {
                        awaitingCommitCount += awaitingCommitStep.BatchCount;
                    }
                }

                // After totalling, the action keeps its key but loses its steps, so the client
                // sees it with an empty step list plus awaitingCommitCount.
                allowedDocSteps[(long)BatchDocumentAction.AwaitingCommit] = new List<BatchDocumentStep>();
            }

            // Commit is likewise kept as an action with no steps.
            if (allowedDocSteps.ContainsKey((long)BatchDocumentAction.Commit))
            {
                allowedDocSteps[(long)BatchDocumentAction.Commit] = new List<BatchDocumentStep>();
            }

            //compile all actions into the response element (step 7)
            var allowedActionComparer = new ActionComparer();
            // Actions are ordered by the value GetBatchDocumentActionActionOrder gives each key,
            // compared with ActionComparer, not by dictionary insertion order.
            IOrderedEnumerable<KeyValuePair<long, List<BatchDocumentStep>>> sortedActions = allowedDocSteps.OrderBy(
                step => (int)ScanProcess.GetBatchDocumentActionActionOrder((BatchDocumentAction)(int)step.Key), allowedActionComparer);
            ElementList actionList = new ElementList("actions");
            foreach (KeyValuePair<long, List<BatchDocumentStep>> kvpAction in sortedActions)
            {
                // This accumulates the XOR of this action's step hash codes. It stays 0 when
                // getSubSteps is false, because step hashes are only computed then.
                long actionHashCode = 0;
                Element actionElement = new Element("action");
                actionElement.Properties.Add("action", kvpAction.Key);
                ElementList stepList = new ElementList("steps");

                foreach (BatchDocumentStep step in kvpAction.Value)
                {
                    Element stepElement = new Element("step");
                    stepElement.Properties.Add("name", step.Name);
                    stepElement.Properties.Add("stepNum", step.ID);
                    stepElement.Properties.Add("status", (long)step.Status);
                    stepElement.Properties.Add("batchCount", step.BatchCount);
                    // Only steps tied to a custom process (positive ScanProcessXScanQueueID) carry
                    // scanqueuename and activeStep. The name is looked up by ScanQueueID, and an
                    // empty string is used when no queue matches.
                    if (step.ScanProcessXScanQueueID > 0)
                    {
                        ScanQueue sq = ScanQueue.GetScanQueues(this.Session).Find(step.ScanQueueID);
                        stepElement.Properties.Add("scanqueuename", (sq != null) ? sq.Name : string.Empty);
                        stepElement.Properties.Add("activeStep", step.ActiveStep);
                    }

                    // Substeps with no batches are left out of the list, so an empty subSteps list
                    // means no substep is waiting.
                    if (getDetails)
                    {
                        ElementList subStepList = new ElementList("subSteps");
                        foreach (BatchDocumentSubStep substep in step.SubStepList)
                        {
                            // K.I.S.S., only add steps that have batches waiting :)
                            if (substep.BatchCount > 0)
                            {
                                Element substepElement = new Element("subStep");
                                substepElement.Properties.Add("subStepNum", Convert.ToInt64(substep.SubStatus));
                                substepElement.Properties.Add("batchCount", substep.BatchCount);
                                substepElement.Properties.Add("hashcode", BatchDocumentSubStep.GetHashCode(substep));

                                subStepList.Add(substepElement);
                            }
                        }

                        stepElement.Properties.Add("subSteps", subStepList);

                        // The step hash folds in the emitted queue name, using "" for steps that
                        // got no scanqueuename.
                        long hashCode = BatchDocumentStep.GetHashCode(step, stepElement.GetProperty("scanqueuename")?.ToString() ?? "");
                        stepElement.Properties.Add("hashcode", hashCode);
                        // XOR makes the action hash independent of step order. Two steps with
                        // equal hashes cancel each other out.
                        actionHashCode ^= hashCode;
                    }

                    stepList.Add(stepElement);
                }

                actionElement.Properties.Add("steps", stepList);

                // The awaiting-commit hash is total plus one, so it is nonzero even when nothing
                // waits. For example, a total of 0 gives 1, and a total of 9 gives 10.
                if (kvpAction.Key == (long)BatchDocumentAction.AwaitingCommit)
                {
                    actionElement.Properties.Add("awaitingCommitCount", awaitingCommitCount);
                    actionElement.Properties.Add("hashcode", awaitingCommitCount + 1);
                }
                else
                {
                    // Other actions scale the XOR by key plus one. For example, key 3 with an XOR
                    // of 12 gives 48. When getSubSteps is false, the result is 0 for every such
                    // action.
                    actionHashCode = actionHashCode * (kvpAction.Key + 1);
                    actionElement.Properties.Add("hashcode", actionHashCode);
                }

                actionList.Add(actionElement);
            }

            Element queuesEl = new Element("queues");
            queuesEl.Properties.Add("scanqueues", scanQueueEl);
            queuesEl.Properties.Add("actions", actionList);

            // Both lists go back under the single "queues" out parameter.
            this.SoaResponse.AddParameter("queues", queuesEl);
        }

        /// <summary>
        /// Saves a custom scan process.
        /// </summary>
        [ServiceMethod("SaveCustomScanProcess"), UsedImplicitly]
        [ServiceParameter("scanProcess", true), ServiceParameter("spxsqnum", false, ServiceParameterDirection.Out)]
        private void SaveCustomScanProcess()
        {
            // Properties are read through GetProperty and parsed with bool.Parse and Convert, so
            // malformed active, queuenum or revisionnum values raise format exceptions before
            // anything is saved.
            Element scanProcess = this.GetRequestElement("scanProcess");
            string startID = string.Empty;

            var queueProcess = new ScanQueueProcess();

            queueProcess.Active = bool.Parse(scanProcess.GetProperty("active").ToString());

            queueProcess.ScanQueueID = Convert.ToInt64(scanProcess.GetProperty("queuenum").ToString());

            // startid is only read when processname is present. Otherwise startID stays empty and
            // StartID ends up as Guid.Empty.
            if (scanProcess.ContainsProperty("processname"))
            {
                queueProcess.ProcessName = scanProcess.GetProperty("processname").ToString();
                startID = scanProcess.GetProperty("startid").ToString();
            }

            queueProcess.RevisionID = Convert.ToInt64(scanProcess.GetProperty("revisionnum"));

            ElementList scanNodesArg = scanProcess.GetProperty("process") as ElementList;
            Guid startIdGuid = Guid.Empty;

            // Guid.Parse throws on a non-empty string that is not a GUID.
            if (!string.IsNullOrEmpty(startID))
            {
                startIdGuid = Guid.Parse(startID);
            }

            // Without a process element list or a positive queue number, nothing is saved and no
            // spxsqnum is returned, and the call still completes without an error.
            if (scanNodesArg != null && queueProcess.ScanQueueID > 0)
            {
                ScanProcess process = CreateScanProcessFromElementList(scanNodesArg);
                // subprocess and custom are only parsed on this path, so they are needed only when
                // a process is actually being saved.
                queueProcess.ProcessDetails = new ScanQueueProcessDetails
                {
                    StartID = startIdGuid,
                    SubProcess = bool.Parse(scanProcess.GetProperty("subprocess").ToString()),
                    Custom = bool.Parse(scanProcess.GetProperty("custom").ToString()),
                    Process = process
                };

                queueProcess.Save(this.Session);

                // The ID is read after Save and returned as spxsqnum.
                this.SoaResponse.AddParameter("spxsqnum", queueProcess.ID);
            }
        }

        /// <summary>
        /// Removes a custom scan process with a name.
        /// </summary>
        [ServiceMethod("RemoveCustomScanProcess"), UsedImplicitly]
        [ServiceParameter("processname", true)]
        private void RemoveCustomScanProcess()
        {
            // An absent processname is passed on as an empty string.
            string name = this.GetRequestProperty("processname", string.Empty);

            ScanProcessManager.RemoveCustomScanProcess(this.Session, name);
        }

        /// <summary>
        /// Deletes a custom scan process by its ID.
        /// </summary>
        [ServiceMethod("DeleteCustomScanProcess"), UsedImplicitly]
        [ServiceParameter("spxsqnum", true), ServiceParameter("deleted", true, ServiceParameterDirection.Out)]
        private void DeleteCustomScanProcess()
        {
            // A missing spxsqnum becomes 0. The manager's delete result is returned as "deleted".
            long scanProcessId = this.GetRequestProperty("spxsqnum", 0L);
            this.SoaResponse.AddParameter("deleted", ScanProcessManager.DeleteCustomScanProcess(this.Session, scanProcessId));
        }

        /// <summary>
        /// Updates batch.
        /// </summary>
        [ServiceMethod("TryToTransitionBatch"), UsedImplicitly]
        [ServiceParameter("batchId", true), ServiceParameter("status", false, ServiceParameterDirection.Out)]
        private void TransitionBatch()
        {
            long batchId = this.GetRequestProperty("batchId", 0L);
            BatchScan batch = BatchScan.FromID(this.Session, batchId);
            ScanProcessManager.TryTransitionBatchToNext(this.Session, batch);
            // Status is read after the transition attempt, so the response reports the batch state
            // that results from it.
            this.SoaResponse.AddParameter("status", (long)batch.Status);
        }

        /// <summary>
        /// Updates batches.
        /// Generally takes documents from non-custom processes and puts them in a
        /// good place. Leaves custom process docs alone to sit and stew.
        /// </summary>
        [ServiceMethod("TryToTransitionBatches"), UsedImplicitly]
        [ServiceParameter("batchIDs", true), ServiceParameter("isAppending", false)]
        private void TryToTransitionBatches()
        {
            // Only batches whose scan queue is in this session's queue list are touched. Others
            // are skipped silently.
            ScanQueueList scanqueues = ScanQueue.GetScanQueues(this.Session);

            string batchIDs = this.GetRequestProperty("batchIDs", string.Empty);
            bool isAppending = this.GetRequestProperty("isAppending", false);

            if (batchIDs != string.Empty)
            {
                // IDs are comma-separated, and entries that don't parse or aren't positive are
                // ignored. For example, "12, 7,abc,-3" processes 12 and 7, because long.TryParse
                // allows surrounding whitespace by default.
                string[] ids = batchIDs.Split(',');
                // Batch query security checks are overridden only inside this using block. Access
                // is limited instead by the queue list check below.
                using (this.Session.Security.OverrideBatchQuerySecurityChecks())
                {
                    foreach (string item in ids)
                    {
                        long batchId = -1;
                        if (long.TryParse(item, out batchId) && batchId > 0)
                        {
                            BatchScan batch = BatchScan.FromID(this.Session, batchId);
                            // Batches that are processing or deleted are left alone.
                            if (batch != null &&
                                scanqueues.ContainsID(batch.ScanQueue.ID) &&
                                batch.IsProcessing() == false &&
                                batch.Status != BatchStatus.Deleted)
                            {
                                // When appending to a custom-process batch, lost and deleted
                                // documents are reconciled for the batch's process before it is
                                // closed with false. Every other qualifying batch is closed with
                                // true.
                                if (isAppending && batch.ScanQueue.CustomScanProcess)
                                {
                                    ScanProcessManager.ReconcileLostAndDeletedDocuments(this.Session, batch.GetScanProcessID(), batchId);
                                    batch.Close(false);
                                }
                                else
                                {
                                    // if this is a clean process 
                                    batch.Close(true);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports documents from a batch into a scan queue process.
        /// </summary>
        [ServiceMethod("ImportBatchToScanQueueProcess"), UsedImplicitly]
        [ServiceParameter("batchid", true), ServiceParameter("documentsetnum"), ServiceParameter("importtype"), ServiceParameter("resetdocstatus")]
        private void ImportBatchToScanQueueProcess()
        {
            // batch
            // scan processes (by scan queue)
            long batchId = this.GetRequestProperty("batchid", 0L);
            // importtype is cast through int to ImportSettings and is 0 when absent.
            ImportSettings settings = (ImportSettings)(int)this.GetRequestProperty("importtype", 0L);
            BatchScan batch = BatchScan.FromID(this.Session, batchId);

            // An unknown batch ID makes the call do nothing.
            if (batch != null)
            {
                // Reset document back to scanned document if need be
                if (this.IsSpecified("resetdocstatus") &&
                    this.GetRequestProperty("resetdocstatus", false))
                {
                    List<Document> docs;
                    using (this.Session.Security.OverrideKeywordSecurityChecks())
                    using (this.Session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        docs = batch.Documents.ToList<Document>();
                    }

                    if (docs != null)
                    {
                        foreach (Document doc in docs)
                        {
                            // Documents whose type resolves to a system document type enumeration
                            // keep their status. A DocumentTypeID of 0 counts as not a system
                            // type.
                            bool isSignatureDoc = doc.DocumentTypeID != 0 &&
                                                  DocumentType.GetSystemDocumentTypeEnumeration(
                                                      this.Session.DataSourceName, doc.DocumentType) != null;
                            if (isSignatureDoc == false)
                            {
                                // Status and flags are changed first and then written with one
                                // Save per document.
                                doc.Status = DocumentStatus.Scanned;
                                doc.RemoveRescanAndAddPageFlagFromDocument();

                                doc.Save();
                            }
                        }
                    }
                }

                // The batch is closed with false before either routing branch runs.
                batch.Close(false);

                // documentsetnum - means import into doc step
                if (this.IsSpecified("documentsetnum"))
                {
                    // The target process comes from the destination set's status step. Import
                    // results are then moved into that same step. A missing set, step or process
                    // stops here, after the batch has already been closed.
                    long documentSetID = this.GetRequestProperty("documentsetnum", 0L);
                    BatchDocumentSet destinationDocSet = BatchDocumentSet.FromID(this.Session, documentSetID);
                    if (destinationDocSet?.StatusStep != null)
                    {
                        ScanQueueProcess process = ScanQueueProcess.FromID(this.Session,
                            destinationDocSet.StatusStep.ScanProcessXScanQueueID);
                        if (process != null)
                        {
                            List<BatchDocumentSet> revisionSets;
                            DocumentRouter.TryImportToScanProcess(this.Session, batch, process, settings, out revisionSets);
                            // Nothing is moved when the import hands back no revision sets.
                            if (revisionSets != null)
                            {
                                foreach (BatchDocumentSet revisionSet in revisionSets)
                                {
                                    DocumentRouter.MoveDocumentSetToTarget(this.Session, revisionSet, destinationDocSet.StatusStep, 0);
                                }
                            }
                        }
                    }
                }
                else 
                {
                    // Without a document set, the batch goes to the active process of its own scan
                    // queue, using the requested import settings.
                    DocumentRouter.TryImportAndTransitionToActiveScanProcess(this.Session, batch, batch.ScanQueue.ID, settings);
                }
            }
        }

        /// <summary>
        /// Sends documents to the scan queue's activate scan process. This method does not take a scan queue or document set. It determines both of those based on the batch ID.
        /// </summary>
        [ServiceMethod("SendBatchToActiveProcessByID"), UsedImplicitly]
        [ServiceParameter("batchid", true), ServiceParameter("resetdocstatus", true)]
        private void SendBatchesToActiveProcessByID()
        {
            long batchId = this.GetRequestProperty("batchid", 0L);
            bool resetStatus = this.GetRequestProperty("resetdocstatus", false);

            BatchScan batch;
            // The batch is loaded with batch query checks overridden. Access is checked below
            // through the process privilege and the workstation queue list.
            using (this.Session.Security.OverrideBatchQuerySecurityChecks())
            {
                batch = BatchScan.FromID(this.Session, batchId);
            }

            // batch.GetScanProcessID() dereferences batch, so the batch has to be checked before
            // the process lookup.
            Guard.VerifyArgumentNotNull(batch, "Batch");

            var process = ScanQueueProcess.FromID(this.Session, batch.GetScanProcessID());
            Guard.VerifyArgumentNotNull(process, "Scan Process");

            // Both rights checks throw SessionDoesNotHaveRightsException, and both run before any
            // document is modified.
            if (!process.CheckSendToProcessPriv(this.Session))
            {
                throw new SessionDoesNotHaveRightsException("User does not have rights to Send To Active Scan Process.");
            }

            ScanQueue scanQueue = ScanQueue.GetAllScanQueuesForUserWorkstation(this.Session).FirstOrDefault(q => q.ID == process.ScanQueueID);
            if (scanQueue == null)
            {
                throw new SessionDoesNotHaveRightsException("User does not have rights to the associated Scan Queue.");
            }

            // The reset here matches the one in ImportBatchToScanQueueProcess, and it also leaves
            // system document types alone.
            if (resetStatus)
            {
                List<Document> docs;
                using (this.Session.Security.OverrideKeywordSecurityChecks())
                using (this.Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    docs = batch.Documents.ToList<Document>();
                }

                if (docs != null)
                {
                    foreach (Document doc in docs)
                    {
                        bool isSignatureDoc = doc.DocumentTypeID != 0 &&
                                              DocumentType.GetSystemDocumentTypeEnumeration(this.Session.DataSourceName,
                                                  doc.DocumentType) != null;
                        if (isSignatureDoc == false)
                        {
                            doc.Status = DocumentStatus.Scanned;
                            doc.RemoveRescanAndAddPageFlagFromDocument();

                            doc.Save();
                        }
                    }
                }
            }

            // Unlike ImportBatchToScanQueueProcess, this path does not close the batch and always
            // uses DoNotLockDocTypes.
            DocumentRouter.TryImportAndTransitionToActiveScanProcess(this.Session, batch, batch.ScanQueue.ID,ImportSettings.DoNotLockDocTypes);
        }

        /// <summary>
        /// Routes a list of document IDs into the active process of the given scan queue, provided
        /// the queue is in the session's queue list.
        /// </summary>
        [ServiceMethod("ImportDocSetToScanQueueProcess"), UsedImplicitly]
        [ServiceParameter("docids", true), ServiceParameter("scanqueuenum", true), ServiceParameter("importtype")]
        private void ImportDocSetToScanQueueProcess()
        {
            // batch
            // scan processes (by scan queue)
            long scanQueueID = this.GetRequestProperty("scanqueuenum", 0L);
            string docIds = this.GetRequestProperty("docids", string.Empty);
            ImportSettings settings = (ImportSettings)(int)this.GetRequestProperty("importtype", 0L);
            ScanQueueList scanQueues = ScanQueue.GetScanQueues(this.Session);

            // When the queue number isn't positive or isn't visible to the session, only an error
            // is logged. No exception is thrown and nothing is routed.
            if (scanQueueID > 0 && scanQueues.FirstOrDefault(sq => sq.ID == scanQueueID) != null)
            {
                var docs = new List<long>();
                long result = 0;
                // Unparsable entries are dropped. For example, "5,x,9" yields 5 and 9, and an
                // empty docids string yields an empty list that is still routed.
                string[] tempdocs = docIds.Split(',');
                foreach (string d in tempdocs)
                {
                    if (long.TryParse(d, out result))
                    {
                        docs.Add(result);
                    }
                }

                DocumentRouter.TryImportAndTransitionToActiveScanProcess(this.Session, docs, scanQueueID, settings, true);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage("User does not have rights to scan queue {0}", scanQueueID);
            }
        }

        /// <summary>
        /// Sends document set to the scan queue's activate scan process. This method does not take a scan queue ID or batch. It determines them both based on the document set ID.
        /// </summary>
        [ServiceMethod("ImportDocSetToActiveProcessByID"), UsedImplicitly]
        [ServiceParameter("docsetid", true), ServiceParameter("resetdocstatus", true)]
        private void ImportDocSetToActiveProcessByID()
        {
            long docsetId = this.GetRequestProperty("docsetid", 0L);
            bool resetStatus = this.GetRequestProperty("resetdocstatus", false);
            ScanQueueList scanQueues = ScanQueue.GetScanQueues(this.Session);
            // The set's ScanQueueID decides both the visibility check and the routing target.
            BatchDocumentSet docSet = BatchDocumentSet.FromID(this.Session, docsetId);
            Guard.VerifyArgumentNotNull(docSet, "documentSet");

            // When the set's queue isn't visible to the session, the error is logged instead of
            // thrown.
            if (scanQueues.FirstOrDefault(sq => sq.ID == docSet.ScanQueueID) != null)
            {
                var batchDocs = docSet.GetDocuments(this.Session);
                Guard.VerifyArgumentNotNull(batchDocs, "Batch Docs");
                // The privilege and queue checks use only the first document's ScanProcessID, so
                // the set must contain at least one document.
                Guard.VerifyArgumentNotZero(batchDocs.Count, "Batch Docs Count");
                ScanQueueProcess process = ScanQueueProcess.FromID(this.Session, batchDocs.First().ScanProcessID);

                if (!process.CheckSendToProcessPriv(this.Session))
                {
                    throw new SessionDoesNotHaveRightsException("User does not have rights to Send To Active Scan Process.");
                }

                ScanQueue scanQueue = ScanQueue.GetAllScanQueuesForUserWorkstation(this.Session).FirstOrDefault(q => q.ID == process.ScanQueueID);
                if (scanQueue == null)
                {
                    throw new SessionDoesNotHaveRightsException("User does not have rights to the assocaited scan queue");
                }

                // Unlike the batch methods, this reset applies to every document in the set,
                // including system document types. Each document is loaded by ID inside the
                // security overrides.
                if (resetStatus)
                {
                    using (this.Session.Security.OverrideKeywordSecurityChecks())
                    using (this.Session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        foreach (BatchDocument batchDoc in batchDocs)
                        {
                            var doc = Document.FromID(this.Session, batchDoc.DocumentID);
                            doc.Status = DocumentStatus.Scanned;
                            doc.RemoveRescanAndAddPageFlagFromDocument();
                            doc.Save();
                        }
                    }
                }

                // Document IDs go to the set's own scan queue with DoNotLockDocTypes, whatever
                // import type might otherwise apply.
                DocumentRouter.TryImportAndTransitionToActiveScanProcess(this.Session, batchDocs.Select(d => d.DocumentID), docSet.ScanQueueID, ImportSettings.DoNotLockDocTypes, true);
            }
            else
            {
                DiagnosticsLogger.WriteErrorMessage("User does not have rights to scan queue {0}", docSet.ScanQueueID);
            }
        }
    }
}
