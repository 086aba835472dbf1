/*
 * Serves document-preparation requests under the "Core\\DocPrep" path of CanvasProvider, with each
 * service method reading request properties and writing its answers into SoaResponse. A batch is
 * opened through StartDocPrep or GetDocumentsForDocPrep, which start a DocumentPreparation process
 * via ProcessServiceHelper. GetDocumentsForDocPrep returns the documents, saved prep results,
 * document types and, for classify-and-index steps, subtypes and suspect documents with their
 * classification scores. LockBatch and UnlockBatch lock either a single document set or the whole
 * batch. EndBatchDocPrep stores the client's results, releases the document-set lock, saves the
 * user's document-type order and closes the process. The class holds no fields, so state passes
 * between requests only through the session cache and the helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Batch;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Core.Scanning;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Core.Data;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using CommonCore = Meldanix.Common.Core;
using Enumerable = System.Linq.Enumerable;
using Meldanix;
using Meldanix.Drawing;
using Meldanix.BarCodes;
using FenteLor;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Integrations.LOBBroker.Services;
using Meldanix.WorkView;
using Meldanix.WorkView.InterfaceServices;
using Core = Meldanix.Core;
using Meldanix.Common.DataCapture.Classification;
namespace Meldanix.Canvas.Services
{
    [Meldanix.Services.ServiceClass(typeof (CanvasProvider), "Core\\DocPrep")]
    internal class DocPrepService : Meldanix.Services.ServiceClassBase
    {
        /// <summary>
        /// Used both to join the document-type order sent to the client and to split the order the
        /// client sends back, so the two formats stay in step.
        /// </summary>
        private const string SEPARATOR = ",";

        /// <summary>
        /// Wraps the session cache entry for the process. The getter uses "as", so a missing entry
        /// or one of another type reads as null. Assigning null removes the entry rather than
        /// storing a null value.
        /// </summary>
        private Meldanix.Core.Scanning.DocPrepProcess CurrentDocPrepProcess
        {
            get => Session.Cache.GetItem(Meldanix.Core.CacheKey.DocPrepProcess) as Meldanix.Core.Scanning.DocPrepProcess;
            set
            {
                if (value != null)
                    Session.Cache.AddItem(Meldanix.Core.CacheKey.DocPrepProcess, value, true);
                else
                    Session.Cache.RemoveItem(Meldanix.Core.CacheKey.DocPrepProcess, true);
            }
        }

        /// <summary>
        /// Liveness check for the client; it does no work and always answers true.
        /// </summary>
        [Meldanix.Services.ServiceMethod("Ping")]
        [Meldanix.Services.ServiceParameter("isAlive", true, Meldanix.Services.ServiceParameterDirection.Output)]
        private void Ping()
        {
            SoaResponse.AddParameter("isAlive", true);
        }

        [Meldanix.Services.ServiceMethod("StartDocPrep")]
        [Meldanix.Services.ServiceParameter("batchnum", true, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("statusStepID", false, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("isLocked", false, Meldanix.Services.ServiceParameterDirection.Output)]
        private void StartDocPrep()
        {
            // Missing values fall back to 0, and StartProcess receives them unchanged. Its boolean
            // result is sent back as isLocked.
            long requestProperty1 = GetRequestProperty("batchnum", 0L);
            long requestProperty2 = GetRequestProperty("statusStepID", 0L);
            bool parameter = new Meldanix.Canvas.Services.BatchScanningIndexing.ProcessServiceHelper(Session, false).StartProcess(ManualProcess.DocumentPreparation, requestProperty1, requestProperty2);
            SoaResponse.AddParameter("isLocked", parameter);
        }

        [Meldanix.Services.ServiceMethod("LockBatch")]
        [Meldanix.Services.ServiceParameter("batchnum", true, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("docsetid", true, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("isLocked", false, Meldanix.Services.ServiceParameterDirection.Output)]
        private void LockBatch()
        {
            bool isLocked = false;
            long batchNum;
            long docSetId;

            // Both ids must parse as long. If either is absent or not numeric, nothing is locked
            // and isLocked stays false.
            if (long.TryParse(GetRequestProperty("batchnum", string.Empty), out batchNum) && long.TryParse(GetRequestProperty("docsetid", string.Empty), out docSetId))
            {
                var batch = Meldanix.Core.Batch.BatchScan.FromID(Session, batchNum);

                if (batch != null)
                {
                    // A positive docsetid locks only that document set. Zero or a negative value
                    // locks the whole batch with the DocumentPreparation lock type. The batch must
                    // still exist in both cases, although the set lock does not use it.
                    if (docSetId > 0)
                    {
                        Meldanix.Core.LockableItem lockedBy;

                        // The holder of an existing lock is written to lockedBy but not reported;
                        // the client only sees false.
                        isLocked = Meldanix.Core.Batch.Routing.BatchDocumentSet.FromID(Session, docSetId).TryLock(Session, out lockedBy);
                    }
                    else
                    {
                        Meldanix.Core.Batch.BatchLockStatus lockStatus;

                        isLocked = batch.TryLock(Meldanix.Common.Core.LockType.DocumentPreparation, out lockStatus);
                    }
                }
            }

            SoaResponse.AddParameter("isLocked", isLocked);
        }

        /// <summary>
        /// Mirrors LockBatch using the same id rules. It returns no output, so a failed or skipped
        /// unlock is not visible to the caller.
        /// </summary>
        [Meldanix.Services.ServiceMethod("UnlockBatch")]
        [Meldanix.Services.ServiceParameter("batchnum", true, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("docsetid", true, Meldanix.Services.ServiceParameterDirection.Input)]
        private void UnlockBatch()
        {
            long batchNum;
            long docSetId;

            if (long.TryParse(GetRequestProperty("batchnum", string.Empty), out batchNum) && long.TryParse(GetRequestProperty("docsetid", string.Empty), out docSetId))
            {
                var batch = Meldanix.Core.Batch.BatchScan.FromID(Session, batchNum);

                if (batch != null)
                {
                    if (docSetId > 0)
                        Meldanix.Core.Batch.Routing.BatchDocumentSet.FromID(Session, docSetId).TryUnlock(Session);
                    else
                        batch.TryUnlock(Meldanix.Common.Core.LockType.DocumentPreparation);
                }
            }
        }

        [Meldanix.Services.ServiceMethod("GetDocumentsForDocPrep")]
        [Meldanix.Services.ServiceParameter("batchnum", true, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("statusStepID", false, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("getDocTypeOrder", false, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("evals", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("isValidStatus", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("documents", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("doctypes", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("suspects", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("subtypes", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("evalTargets", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("results", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("incorrectFormat", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("docsetid", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("batchname", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("rescan", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("docTypeOrder", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("docModifiedOutsideOfClassification", false, Meldanix.Services.ServiceParameterDirection.Output)]
        private void GetDocumentsForDocPrep()
        {
            var batchNum = GetRequestProperty("batchnum", 0L);
            var statusStepID = GetRequestProperty("statusStepID", 0L);

            var processServiceHelper = new Meldanix.Canvas.Services.BatchScanningIndexing.ProcessServiceHelper(Session, false);

            // A process is started only when the session cache holds none. isValidStatus is
            // therefore sent only on that first call. It is null when the helper has no current
            // process after the start.
            if (CurrentDocPrepProcess == null)
            {
                processServiceHelper.StartProcess(ManualProcess.DocumentPreparation, batchNum, statusStepID);
                SoaResponse.AddParameter("isValidStatus", processServiceHelper.CurrentDocPrepProcess?.IsValidStatus(Meldanix.Common.Core.BatchDocumentAction.DocumentPreparation));
            }

            var dataAccess = new Meldanix.Core.Data.ClassifierDataAccess(Session);

            if (processServiceHelper.CurrentDocPrepProcess != null && processServiceHelper.CurrentDocPrepProcess.Batch != null)
            {
                // Page counts, rotation and flip values, status and rescan information are
                // requested with security overridden on all documents. System documents are
                // excluded. EndBatchDocPrep builds the same options, so the list it passes to
                // StopDocPrep is fetched the same way as the list shown to the client.
                var docPropOptions = new Meldanix.Canvas.Services.GetDocumentOptionalProperties
                {
                    GetImagesOnly = false,
                    GetPageCount = true,
                    SupressRevisionInfo = true,
                    OverrideSecurityOnAllDocuments = true,
                    GetSystemDocuments = false,
                    GetPageRotationAndFlipValues = true,
                    GetDocumentStatus = true,
                    GetDocumentsForDocumentSeparation = true,
                    GetRescanInfo = true
                };

                bool incorrectFormat;
                var docsResult = processServiceHelper.GetDocPrepBatch(docPropOptions, out incorrectFormat);
                SoaResponse.AddParameter("documents", docsResult.DocumentList);
                // Defaults to an empty "results" element, which is what the client receives when
                // no saved prep state loads for this document list.
                var results = new Meldanix.Types.Element("results");
                var docModifiedOutsideOfClassification = false;

                if (processServiceHelper.CurrentDocPrepProcess != null && processServiceHelper.CurrentDocPrepProcess.CurrentState != null && processServiceHelper.CurrentDocPrepProcess.CurrentState.LoadDocPrepState(Session, docsResult.DocumentList))
                {
                    results = processServiceHelper.CurrentDocPrepProcess.CurrentState.PrepState.SanitizedBatchResultsElement;

                    if (processServiceHelper.CurrentDocPrepProcess.StatusStep.Action == Meldanix.Common.Core.BatchDocumentAction.ClassifyIndex)
                    {
                        // Checked only at a classify-and-index step. It becomes true when the
                        // stored document hash no longer matches the current document list.
                        docModifiedOutsideOfClassification = !processServiceHelper.CurrentDocPrepProcess.CurrentState.PrepState.DoesDocumentHashMatch(docsResult.DocumentList);
                    }
                }

                SoaResponse.AddParameter("results", results);
                SoaResponse.AddParameter("incorrectFormat", incorrectFormat);
                // Null when the process has no document set.
                SoaResponse.AddParameter("docsetid", processServiceHelper.CurrentDocPrepProcess.BatchDocumentSet?.DocumentSetID);
                var docTypes = new Meldanix.Types.ElementList("doctypes");

                // Each document type configured for the batch's scan queue becomes an element with
                // "id" taken from the entry's key and "name" from its value.
                foreach (var scanQueueType in Meldanix.Core.Batch.ScanQueue.GetDocumentTypesByScanQueue(Session.DataSourceName, processServiceHelper.CurrentDocPrepProcess.Batch.ScanQueue.ID))
                {
                    var element = new Meldanix.Types.Element();
                    element.Properties.Add("id", scanQueueType.Key);
                    element.Properties.Add("name", scanQueueType.Value);
                    docTypes.Add(element);
                }

                SoaResponse.AddParameter("doctypes", docTypes);

                // Subtypes, suspects and the modified flag are sent only for classify-and-index
                // steps, so clients at other steps receive none of these parameters.
                if (processServiceHelper.CurrentDocPrepProcess.StatusStep.Action == Meldanix.Common.Core.BatchDocumentAction.ClassifyIndex)
                {
                    var subtypes = new Meldanix.Types.ElementList("subtypes");

                    foreach (var subType in Meldanix.Core.Scanning.DocPrepWorker.GetSubTypeNames(Session, processServiceHelper.CurrentDocPrepProcess.Batch.ID))
                    {
                        var element = new Meldanix.Types.Element("subtype");
                        element["doctypeid"] = subType.Item1;
                        element["subType"] = subType.Item2;
                        subtypes.Add(element);
                    }

                    SoaResponse.AddParameter("subtypes", subtypes);

                    var classification = dataAccess.GetConfidenceScoresByBatch(batchNum);
                    var workingSuspects = dataAccess.GetSuspectDocuments(batchNum);

                    // Confidence scores are grouped by image offset, and each group is attached to
                    // the suspect document at that offset. For example, scores at offsets 1, 1 and
                    // 3 with one existing suspect at offset 3: offset 1 gets a new placeholder
                    // suspect carrying two results, and the suspect at offset 3 gets one result
                    // added.
                    foreach (var grouping in Enumerable.GroupBy(classification, cs => cs.ImageOffset))
                    {
                        var conf = Enumerable.FirstOrDefault(grouping);

                        if (conf != null)
                        {
                            var sus = Enumerable.Where(workingSuspects, s => s.ImageOffset == conf.ImageOffset)?.FirstOrDefault();

                            if (sus == null)
                            {
                                // The placeholder uses zeros for every id except the batch number
                                // and image offset, and has no date. It joins workingSuspects, so
                                // it is serialized along with the real suspects.
                                sus = new ClassifySuspectDoc(0, 0, 0, batchNum, 0, conf.ImageOffset, 0, default(DateTime?));
                                workingSuspects.Add(sus);
                            }

                            sus.ClassificationResults.AddRange(grouping);
                        }
                    }

                    var suspectsElement = ClassifySuspectDoc.Serializer.CreateElementList(workingSuspects);
                    SoaResponse.AddParameter("suspects", suspectsElement);

                    SoaResponse.AddParameter("docModifiedOutsideOfClassification", docModifiedOutsideOfClassification);
                }

                SoaResponse.AddParameter("evals", processServiceHelper.GetEvaluators(ManualProcess.DocumentPreparation, statusStepID));
                SoaResponse.AddParameter("evalTargets", processServiceHelper.GetDelimitedEvaluatorTargets(ManualProcess.DocumentPreparation));
                SoaResponse.AddParameter("batchname", processServiceHelper.CurrentDocPrepProcess.Batch.Name);
                SoaResponse.AddParameter("rescan", processServiceHelper.CurrentDocPrepProcess.DoesCaptureProcessContainAction(Meldanix.Common.Core.BatchDocumentAction.Rescan));

                // Sent only when requested and when the stored order has items. It is joined with
                // SEPARATOR, so ids 5, 12 and 7 go out as "5,12,7".
                if (GetRequestProperty("getDocTypeOrder", false))
                {
                    var orderAccess = Meldanix.Core.Data.DocumentTypeOrderDataAccessRegistry.Instance.GetService().Create(
                        new Meldanix.Data.DatabaseContext(Session.DataSourceName));
                    var docTypeOrder = orderAccess.GetDocTypeOrderForCurrentUserAndSpecifiedScanQueue(
                        processServiceHelper.CurrentDocPrepProcess.Batch.ScanQueue.ID, Session.User.ID);

                    if (docTypeOrder.HasItems())
                        SoaResponse.AddParameter("docTypeOrder", string.Join(SEPARATOR, docTypeOrder));
                }

                // Logged only when a process with a batch was available, after all response
                // parameters have been added.
                Meldanix.Core.Batch.Audit.ScanningLogAuditEntry.LogBatchAction(processServiceHelper.CurrentDocPrepProcess.Batch, Meldanix.Core.Batch.Audit.ScanningLogAuditEntry.Actions.BatchOpenedDocPrep);
            }
        }

        [Meldanix.Services.ServiceMethod("EndBatchDocPrep")]
        [Meldanix.Services.ServiceParameter("batchnum", true, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("transition", false, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("results", false, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("newDocTypeOrder", false, Meldanix.Services.ServiceParameterDirection.Input)]
        [Meldanix.Services.ServiceParameter("batchStatus", false, Meldanix.Services.ServiceParameterDirection.Output)]
        [Meldanix.Services.ServiceParameter("error", false, Meldanix.Services.ServiceParameterDirection.Output)]
        public void EndBatchDocPrep()
        {
            Meldanix.Core.Batch.BatchScan batch = null;

            // The override is disposed at the end of the using block, so only this lookup skips
            // the batch query security checks.
            using (Session.Security.OverrideBatchQuerySecurityChecks())
            {
                batch = Meldanix.Core.Batch.BatchScan.FromID(Session, GetRequestProperty("batchnum", (long)0));
            }

            var processServiceHelper = new Meldanix.Canvas.Services.BatchScanningIndexing.ProcessServiceHelper(Session, false);

            if (batch != null)
            {
                // Results are stored only when the request carries them and the helper's current
                // process belongs to the same batch. When there is no current process, the
                // null-conditional comparison is false and nothing is stored.
                if (IsSpecified("results") && processServiceHelper.CurrentDocPrepProcess?.Batch?.ID == batch.ID)
                {
                    var docPropOptions = new Meldanix.Canvas.Services.GetDocumentOptionalProperties
                    {
                        GetImagesOnly = false,
                        GetPageCount = true,
                        SupressRevisionInfo = true,
                        OverrideSecurityOnAllDocuments = true,
                        GetSystemDocuments = false,
                        GetPageRotationAndFlipValues = true,
                        GetDocumentStatus = true,
                        GetDocumentsForDocumentSeparation = true,
                        GetRescanInfo = true
                    };

                    bool incorrectFormat;
                    var docList = processServiceHelper.GetDocPrepBatch(docPropOptions, out incorrectFormat).DocumentList;

                    // transition defaults to false, and a missing results value becomes an empty
                    // element before both are handed to StopDocPrep with the freshly fetched
                    // document list.
                    var forceTransition = GetRequestProperty("transition", false);
                    var result = GetRequestProperty("results", new Meldanix.Types.Element());

                    processServiceHelper.CurrentDocPrepProcess?.StopDocPrep(result, forceTransition, docList);
                }

                LockableItem lockedBy = null;

                // Releases the document-set lock only if the set is currently locked. The lock
                // holder returned in lockedBy is not used.
                if (processServiceHelper.CurrentDocPrepProcess.BatchDocumentSet.IsLocked(Session, out lockedBy))
                    processServiceHelper.CurrentDocPrepProcess.BatchDocumentSet.TryUnlock(Session);

                var newDocTypeOrder = GetRequestProperty("newDocTypeOrder", string.Empty);

                if (newDocTypeOrder != null)
                {
                    var workingNewDocTypeOrder = new List<long>();

                    // Entries that do not parse as long are dropped, so "5,x,7" becomes [5, 7]. An
                    // empty string splits into one empty entry, which yields an empty list that is
                    // still passed to the update for this user and scan queue.
                    foreach (var newDocType in newDocTypeOrder.Split(SEPARATOR.ToCharArray()))
                    {
                        long id;

                        if (long.TryParse(newDocType, out id))
                            workingNewDocTypeOrder.Add(id);
                    }

                    var orderAccess = Meldanix.Core.Data.DocumentTypeOrderDataAccessRegistry.Instance.GetService().Create(
                        new Meldanix.Data.DatabaseContext(Session.DataSourceName));
                    orderAccess.UpdateDocTypeOrderForCurrentUserAndSpecifiedScanQueue(workingNewDocTypeOrder,
                        processServiceHelper.CurrentDocPrepProcess.Batch.ScanQueue.ID, Session.User.ID);
                }

                // The close is audited against the batch loaded by id, whether or not results were
                // stored.
                Meldanix.Core.Batch.Audit.ScanningLogAuditEntry.LogBatchAction(batch, Meldanix.Core.Batch.Audit.ScanningLogAuditEntry.Actions.BatchClosedDocPrep);
            }

            // Runs even when no batch was found for the given number, so the process is closed on
            // every call.
            processServiceHelper.CloseAndTransitionProcess(ManualProcess.DocumentPreparation, false, false, 0, null, false, false);
        }
    }
}
