/*
 * Reads scan queue and step settings for the client, and starts or stops the manual indexing and
 * document review processes. Each method reads its inputs from the request, using defaults where a
 * value is missing. It then looks up the queue, step, process or document through the current
 * session and writes its result as a named response parameter. Three settings methods build
 * Element property bags with the same scan flag keys and the same filtered script collection; two
 * of them also pass SetICAPScanQueueSettings a flag saying whether the process contains the ICAP
 * send action. StartIndex, GetEvaluators and StopIndex all work through ProcessServiceHelper;
 * StopIndex stops the index process, reconciles the client's document set, then closes and
 * transitions the process.
 */
using Meldanix.Canvas.Services.BatchScanningIndexing;
using Meldanix.Core.Data;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Batch;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.ServiceModel;
using Meldanix.Data;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// this class provides service methods for Batch process.
    /// </summary>
    partial class BatchProcessService : ServiceClassBase
    {

        #region Service Methods

        /// <summary>
        /// Gets the properties of a scan queue.
        /// </summary>
        [ServiceMethodAttribute("GetScanQueuePropertiesbyScanQueue")]
        [ServiceParameter("queuenum", true, ServiceParameterDirection.In)]
        [ServiceParameter("sqprop", false, ServiceParameterDirection.Out)]
        void GetScanQueuePropertiesbyScanQueue()
        {
            // A missing queuenum gives 0. When Find returns no queue, the response still carries
            // an "sq" element, but one with no properties.
            long queueNum = GetRequestProperty("queuenum", 0);

            // The queue is searched for in the list returned for this session rather than loaded
            // by ID, so a number that is not in that list gives null.
            Meldanix.Core.Batch.ScanQueueList scanQueueList = Meldanix.Core.Batch.ScanQueue.GetScanQueues(this.Session);
            Meldanix.Core.Batch.ScanQueue scanQueue = scanQueueList.Find(queueNum);
            Meldanix.Types.Element prop = new Types.Element("sq");
            
            if (scanQueue != null)
            {
                prop.SetProperty("ID", scanQueue.ID );
                prop.SetProperty("NAME", scanQueue.NameLocalized);
                prop.SetProperty("DDTID", scanQueue.DefaultDocumentTypeID);
                prop.SetProperty("RSF1", scanQueue.RawScanFlags1);
                prop.SetProperty("RSF2", scanQueue.RawScanFlags2);
                prop.SetProperty("RSF3", scanQueue.RawScanFlags3);
                prop.SetProperty("RSF4", scanQueue.RawScanFlags4);
                prop.SetProperty("RSF5", scanQueue.RawScanFlags5);
                prop.SetProperty("RSF6", scanQueue.RawScanFlags6);
                prop.SetProperty("RSF7", scanQueue.RawScanFlags7);
                prop.SetProperty("PatchAllow", (long)scanQueue.PatchExclude);
                prop.SetProperty("THRESH", scanQueue.Threshold);
                prop.SetProperty("FacilityID", scanQueue.FacilityID);
                prop.SetProperty("Directory", scanQueue.SweepDirectory);
                prop.SetProperty("BarCodeProcessID", scanQueue.ScanFileID);
                // This call takes only two arguments, unlike the other settings methods, which
                // also pass whether the process contains the ICAP send step.
                SetICAPScanQueueSettings(scanQueue, prop);

                // Hooks are requested for a one-item list holding this queue's ID, and the loop
                // still filters them. Only hooks keyed to this queue or keyed -1 are kept: for
                // queue 12, hooks with KeyValue 12 or -1 stay and one with 7 is dropped.
                ScriptHookList scripts = Core.Batch.ScanQueue.GetScriptIDs(this.Session.DataSourceName, new List<long>() { scanQueue.ID });
                if (scripts != null && scripts.Count > 0)
                {
                    ElementList scriptList = new ElementList("ScriptElementCollection");
                    for (int i = 0; i < scripts.Count; i++)
                    {
                        if (scripts[i].KeyValue == scanQueue.ID || scripts[i].KeyValue == -1)
                        { 
                            Element scriptElement = new Element("Script");
                            scriptElement.SetProperty("ID", scripts[i].UnityOperatorID);
                            scriptElement.SetProperty("SeqNum", scripts[i].SequenceNumber);
                            scriptElement.SetProperty("Type", scripts[i].KeyKeyType);
                            scriptList.Add(scriptElement);
                        }
                    }
                    // The collection is added only when at least one hook passed the filter, so
                    // clients see no ScriptElementCollection key rather than an empty one.
                    if (scriptList.Count > 0)
                        prop.Properties.Add("ScriptElementCollection", scriptList);
                }
            }

            // The parameter is added whether or not the queue was found.
            this.SoaResponse.AddParameter("sqprop", prop);
        }

        //get the step settings by step id for status field
        [ServiceMethodAttribute("GetStatusStepSettingsByStepID")]
        [ServiceParameter("stepnum", true, ServiceParameterDirection.In)]
        [ServiceParameter("queuenum", true, ServiceParameterDirection.In)]
        [ServiceParameter("processnum", false, ServiceParameterDirection.In)]
        [ServiceParameter("ssprop", false, ServiceParameterDirection.Out)]
        void GetStatusStepSettingsByStepID()
        {
            // processnum is optional; with its default of 0 no process is loaded, so
            // CanSendToStep, CanSendToProcess and processStepInfo are all left out.
            long queueNum = GetRequestProperty("queuenum", 0);
            long stepNum = GetRequestProperty("stepnum", 0);
            long processNum = GetRequestProperty("processnum", 0);

            Meldanix.Core.Batch.ScanQueueList scanQueueList = Meldanix.Core.Batch.ScanQueue.GetScanQueues(this.Session);
            Meldanix.Core.Batch.ScanQueue scanQueue = scanQueueList.Find(queueNum);
            // The step and process are loaded before the queue is checked, but nothing from them
            // is written unless the queue was found, because all property writing sits inside the
            // queue check.
            Meldanix.Core.Batch.Routing.BatchDocumentStep step = BatchDocumentStep.FromID(this.Session, stepNum, true);
            Meldanix.Core.Batch.ScanQueueProcess prcs = processNum > 0 ? ScanQueueProcess.FromID(this.Session, processNum) : null;
            Meldanix.Types.Element prop = new Types.Element("ss");

            if (scanQueue != null)
            {
                prop.SetProperty("sqName", scanQueue.NameLocalized);
                prop.SetProperty("DDTID", scanQueue.DefaultDocumentTypeID);
                prop.SetProperty("RSF1", scanQueue.RawScanFlags1);
                prop.SetProperty("RSF2", scanQueue.RawScanFlags2);
                prop.SetProperty("RSF3", scanQueue.RawScanFlags3);
                prop.SetProperty("RSF4", scanQueue.RawScanFlags4);
                prop.SetProperty("RSF5", scanQueue.RawScanFlags5);
                prop.SetProperty("RSF6", scanQueue.RawScanFlags6);
                prop.SetProperty("RSF7", scanQueue.RawScanFlags7);

                // Stays false when no process is given. It becomes true as soon as any step
                // returned for the process has the ICAP send action, and once true it is never
                // reset by later steps.
                bool isIcapPresentInSubsequentSteps = false;
                if (step != null)
                {
                    // ActionSettings and StepSettings are joined with commas into single strings,
                    // while MiscSettings is copied entry by entry into a nested element so that
                    // each value keeps its own key.
                    prop.SetProperty("action", string.Join(",", step.Settings.ActionSettings));
                    prop.SetProperty("step", string.Join(",", step.Settings.StepSettings));
                    Element dictElements = new Element();
                    foreach (KeyValuePair<string, object> kvp in step.Settings.MiscSettings)
                    {
                        dictElements[kvp.Key] = kvp.Value;
                    }
                    prop.SetProperty("misc", dictElements);
                    // Creates the registered custom batch process config data access for this
                    // session and asks it whether add-to-workflow is configured for this step
                    // number.
                    var addToWfDataAccess = CustomBatchProcessConfigDataAccessRegistry.Instance.GetService().Create(Session);
                    prop.SetProperty("addToWorkflow", addToWfDataAccess.IsAddToWorkflowConfiguredForCustomProcessStep(stepNum));
                }

                if (prcs != null)
                {
                    // Both privilege checks are made against the current session and are added as
                    // plain booleans next to the step list.
                    bool chkStepSend = prcs.CheckSendToStepPriv(this.Session);
                    prop.Properties.Add("CanSendToStep", chkStepSend);
                    bool chkProcSend = prcs.CheckSendToProcessPriv(this.Session);
                    prop.Properties.Add("CanSendToProcess", chkProcSend);

                    List<StatusStepInfo> lstPrcsStp = new List<StatusStepInfo>();

                    // Every step returned for the process is listed in the order the enumeration
                    // yields them, not only steps related to the requested step.
                    IEnumerable<BatchDocumentStep> stepss = BatchDocumentStep.GetStepsByScanProcessID(this.Session, prcs.ID);

                    foreach (BatchDocumentStep stepser in stepss)
                    {
                        StatusStepInfo si = new StatusStepInfo(stepser.ID, stepser.Name, stepser.Action);

                        if (!isIcapPresentInSubsequentSteps &&
                            si.Action == BatchDocumentAction.SendToAccusoftIcapActionSend)
                        {
                            isIcapPresentInSubsequentSteps = true;
                        }

                        lstPrcsStp.Add(si);
                    }

                    // The step list is sent as one value produced by StatusStepInfo.Serialize
                    // rather than as nested elements.
                    prop.Properties.Add("processStepInfo", StatusStepInfo.Serialize(lstPrcsStp));
                }

                // Runs even when no step or process was supplied, in which case false is passed.
                SetICAPScanQueueSettings(scanQueue, isIcapPresentInSubsequentSteps, prop);

                //now check if any scripts are attached to scan queue

                ScriptHookList scripts = Core.Batch.ScanQueue.GetScriptIDs(this.Session.DataSourceName, new List<long>() { scanQueue.ID });
                // Same filter as in GetScanQueuePropertiesbyScanQueue: only hooks whose KeyValue
                // is this queue's ID or -1 are returned.
                if(scripts != null && scripts.Count > 0)
                {
                    ElementList scriptList = new ElementList("ScriptElementCollection");
                    for(int i = 0; i < scripts.Count; i++)
                    {
                        if (scripts[i].KeyValue == scanQueue.ID || scripts[i].KeyValue == -1)
                        { 
                            Element scriptElement = new Element("Script");
                            scriptElement.SetProperty("ID", scripts[i].UnityOperatorID);
                            scriptElement.SetProperty("SeqNum", scripts[i].SequenceNumber );
                            scriptElement.SetProperty("Type", scripts[i].KeyKeyType);
                            scriptList.Add(scriptElement);
                        }
                    }
                    if(scriptList.Count > 0)
                        prop.Properties.Add("ScriptElementCollection", scriptList);
                }

            }

            this.SoaResponse.AddParameter("ssprop", prop);
        }

        
        /// <summary>
        /// Returns one "ss" element per import step of the queue, all inside a "steps" list.
        /// </summary>
        [ServiceMethodAttribute("GetImportStepSettingsByImportType")]
        [ServiceParameter("queuenum", true, ServiceParameterDirection.In)]
        [ServiceParameter("ssprop", false, ServiceParameterDirection.Out)]
        void GetImportStepSettingsByImportType()
        {
            long queueNum = GetRequestProperty("queuenum", 0);
            Meldanix.Core.Batch.ScanQueueList scanQueueList = Meldanix.Core.Batch.ScanQueue.GetScanQueues(this.Session);
            Meldanix.Core.Batch.ScanQueue scanQueue = scanQueueList.Find(queueNum);
            // Import steps are looked up by the requested queue number whether or not the queue
            // was found. When the queue is null, each step still adds a property-less "ss" element
            // to the list.
            IEnumerable<BatchDocumentStep> Steps = ScanProcessManager.GetImportStepByType(this.Session,queueNum);

            // These three locals are shared across all loop passes, so the process step list and
            // the ICAP flag are computed once and reused by every step.
            IEnumerable<BatchDocumentStep> prcsStepss = null;
            List<StatusStepInfo> lstPrcsStp = null;
            bool isPresent = false;
            
            Meldanix.Types.ElementList prop = new Types.ElementList("steps");

            if (Steps != null)
            {
                foreach (BatchDocumentStep step in Steps)
                {
                    Meldanix.Types.Element res = new Types.Element("ss");
                    if (scanQueue != null)
                    {
                        res.SetProperty("sqID", scanQueue.ID);
                        res.SetProperty("sqName", scanQueue.NameLocalized);
                        res.SetProperty("stepID", step.ID);
                        res.SetProperty("spID", step.ScanProcessXScanQueueID);
                        res.SetProperty("DDTID", scanQueue.DefaultDocumentTypeID);
                        res.SetProperty("action", string.Join(",", step.Settings.ActionSettings));
                        res.SetProperty("step", string.Join(",", step.Settings.StepSettings));
                        res.SetProperty("RSF1", scanQueue.RawScanFlags1);
                        res.SetProperty("RSF2", scanQueue.RawScanFlags2);
                        res.SetProperty("RSF3", scanQueue.RawScanFlags3);
                        res.SetProperty("RSF4", scanQueue.RawScanFlags4);
                        res.SetProperty("RSF5", scanQueue.RawScanFlags5);
                        res.SetProperty("RSF6", scanQueue.RawScanFlags6);
                        res.SetProperty("RSF7", scanQueue.RawScanFlags7);
                        Element dictElements = new Element();
                        foreach (KeyValuePair<string, object> kvp in step.Settings.MiscSettings)
                        {
                            dictElements[kvp.Key] = kvp.Value;
                        }
                        res.SetProperty("misc", dictElements);

                        // The process step list is built only on the first pass, from that step's
                        // ScanProcessXScanQueueID. Later steps reuse it: two import steps with
                        // spID 5 and 9 both get the step info of process 5.
                        if (lstPrcsStp == null)
                        {
                            lstPrcsStp = new List<StatusStepInfo>();
                            // If this returns null, lstPrcsStp stays an empty but non-null list,
                            // so it is not fetched again and an empty list is serialized for every
                            // step.
                            prcsStepss = BatchDocumentStep.GetStepsByScanProcessID(this.Session, step.ScanProcessXScanQueueID);
                            if (prcsStepss != null)
                            {

                                foreach (BatchDocumentStep stepsr in prcsStepss)
                                {
                                    StatusStepInfo si = new StatusStepInfo(stepsr.ID, stepsr.Name, stepsr.Action);

                                    if (!isPresent &&
                                        si.Action == BatchDocumentAction.SendToAccusoftIcapActionSend)
                                    {
                                        isPresent = true;
                                    }

                                    lstPrcsStp.Add(si);
                                }
                            }
                        }
                        res.Properties.Add("processStepInfo", StatusStepInfo.Serialize(lstPrcsStp));

                        // isPresent comes from the process read on the first pass and is the same
                        // for every step's element.
                        SetICAPScanQueueSettings(scanQueue, isPresent, res);

                        //now check if any scripts are attached to scan queue

                        ScriptHookList scripts = Core.Batch.ScanQueue.GetScriptIDs(this.Session.DataSourceName, new List<long>() { scanQueue.ID });
                        // Scripts are fetched and filtered again on every pass, so each step's
                        // element gets its own copy of the same collection.
                        if (scripts != null && scripts.Count > 0)
                        {
                            ElementList scriptList = new ElementList("ScriptElementCollection");
                            for (int i = 0; i < scripts.Count; i++)
                            {
                                if (scripts[i].KeyValue == scanQueue.ID || scripts[i].KeyValue == -1)
                                {
                                    Element scriptElement = new Element("Script");
                                    scriptElement.SetProperty("ID", scripts[i].UnityOperatorID);
                                    scriptElement.SetProperty("SeqNum", scripts[i].SequenceNumber);
                                    scriptElement.SetProperty("Type", scripts[i].KeyKeyType);
                                    scriptList.Add(scriptElement);
                                }
                            }
                            if (scriptList.Count > 0)
                                res.Properties.Add("ScriptElementCollection", scriptList);
                        }

                    }

                    prop.Add(res);
                }
            }

            // When no import steps are returned, the response holds an empty "steps" list.
            this.SoaResponse.AddParameter("ssprop", prop);
        }

        [ServiceMethodAttribute("GetSweepSettingsForScanQueue")]
        [ServiceParameter("queuenum", true, ServiceParameterDirection.In)]
        [ServiceParameter("sweepSettings", false, ServiceParameterDirection.Out)]
        void GetSweepDirectoryForScanQueue()
        {
            // Any exception is written to the error viewer at Error level and swallowed. A failed
            // lookup therefore leaves the response without sweepSettings instead of failing the
            // call.
            try
            {
                long queueNum = GetRequestProperty("queuenum", 0);

                Meldanix.Core.Batch.ScanQueueList scanQueueList = Meldanix.Core.Batch.ScanQueue.GetScanQueues(this.Session);
                Meldanix.Core.Batch.ScanQueue scanQueue = scanQueueList.Find(queueNum);

                Meldanix.Types.Element response = new Types.Element("settings");
                response.SetProperty("directory", scanQueue.SweepDirectory);
                response.SetProperty("imagesOnly", scanQueue.SweepImagesOnly );
                response.SetProperty("deleteFiles", scanQueue.DeleteSweptFiles );
                this.SoaResponse.AddParameter("sweepSettings", response);

            }
            catch (Exception exception)
            {
                ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        [ServiceMethodAttribute("CheckQARescan")]
        [ServiceParameter("queuenum", true, ServiceParameterDirection.In)]
        [ServiceParameter("canrescan", false, ServiceParameterDirection.Out)]
        void CheckQARescan()
        {
            bool canrescan = false;
            // The queue must be in the list for this session. The lambda reads queuenum again for
            // each queue it compares, with 0 as the default.
            Meldanix.Core.Batch.ScanQueue scanq = Core.Batch.ScanQueue.GetScanQueues(Session).FirstOrDefault(q => q.ID == GetRequestProperty("queuenum", 0L));

            // A missing queue is logged and canrescan stays false; otherwise a rescan is allowed
            // when either QA image quality or QA index quality is set on the queue.
            if (scanq == null)
            {
                DiagnosticsLogger.WriteErrorMessage("User does not have access to scan queue");
            }
            else if (scanq.QAImageQuality || scanq.QAIndexQuality)
            {
                    canrescan = true;
            }

            this.SoaResponse.AddParameter("canrescan", canrescan);
        }

        [ServiceMethodAttribute("StopDocumentReviewProcess")]
        void StopDocumentReviewProcess()
        {
            // Does nothing unless a document review process is current. The process is stopped
            // before it is closed and transitioned, and no response parameter is added.
            ProcessServiceHelper indexInfo = new ProcessServiceHelper(base.Session, false);
            if (indexInfo.CurrentDocumentReviewProcess != null)
            {
                indexInfo.StopProcess(ManualProcess.DocumentReview);
                indexInfo.CloseAndTransitionProcess(ManualProcess.DocumentReview, false, false, 0L, null, false);
            }
        }

        [ServiceMethodAttribute("RemoveAddPageFlag")]
        [ServiceParameter("docID", true, ServiceParameterDirection.In)]
        [ServiceParameter("pageID", true, ServiceParameterDirection.In)]
        [ServiceParameter("after", true, ServiceParameterDirection.In)]
        [ServiceParameter("clientOffset", false, ServiceParameterDirection.In)]
        [ServiceParameter("updates", true, ServiceParameterDirection.Out)]
        void RemoveAddPageFlag()
        {
            // Stays empty when docID is not positive, pageID is negative or the document is not
            // found, and that empty string is still returned as updates.
            string value = string.Empty;

            long docID = GetRequestProperty("docID", (long)0);
            long pageID = GetRequestProperty("pageID", (long)0);
            bool clientOffset = GetRequestProperty("clientOffset", false);

            // pageID 0 passes this check because it only requires a value above -1, while docID
            // must be at least 1.
            if ((docID > 0) && (pageID > -1))
            {
                bool after = GetRequestProperty("after", true);

                Core.Document doc = Core.Document.FromID(this.Session, docID);

                if (!(doc == null))
                {
                    // Convert.ToInt32 throws OverflowException for a pageID outside the int range.
                    value = Core.Batch.BatchScan.RemoveDocumentAddPageFlag(this.Session, doc, Convert.ToInt32(pageID), after, clientOffset);
                }
            }

            base.SoaResponse.AddParameter("updates", value);

        }

        [ServiceMethodAttribute("StartIndex")]
        [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
        [ServiceParameter("status", true, ServiceParameterDirection.In)]
        [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
        [ServiceParameter("isLocked", true, ServiceParameterDirection.Out)]
        [ServiceParameter("isValidStatus", false, ServiceParameterDirection.Out)]
        [ServiceParameter("evals", false, ServiceParameterDirection.Out)]
        void StartIndex()
        {
            try
            {
                long batchNum = GetRequestProperty("batchnum", 0L);
                long statusStepID = GetRequestProperty("statusStepID", 0L);

                long iStattus = GetRequestProperty("status", -1L);
                // A status value not defined in BatchStatus, including the default -1, is passed
                // on as Unknown (-1), and StartProcess must handle it.
                BatchStatus status = BatchStatus.Unknown;
                if (Enum.IsDefined(typeof(BatchStatus), iStattus))
                {
                    status = (BatchStatus)iStattus;
                }

                ProcessServiceHelper ss = new ProcessServiceHelper(base.Session, false);
                // statusStepID is 0 when omitted, and status arrives already mapped to a
                // BatchStatus value.
                StartProcessResults sResults = ss.StartProcess(ManualProcess.IndexProcess, batchNum, status,
                    statusStepID);

                this.SoaResponse.AddParameter("isLocked", sResults.IsLocked);
                this.SoaResponse.AddParameter("isValidStatus", sResults.IsValidStatusForStart);
                // Evaluators are sent only when the batch status is not valid for starting;
                // otherwise the response carries just isLocked and isValidStatus.
                if (!sResults.IsValidStatusForStart)
                {
                    this.SoaResponse.AddParameter("evals", ss.GetEvaluators(ManualProcess.IndexProcess, statusStepID));
                }

            }
            catch
            {
                throw;
            }

        }

        [ServiceMethodAttribute("GetEvaluators")]
        [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
        [ServiceParameter("evals", false, ServiceParameterDirection.Out)]
        void GetEvaluators()
        {
            try
            {             
                long statusStepID = GetRequestProperty("statusStepID", 0L);
                // A missing or non-positive statusStepID adds no evals parameter, so the response
                // is empty.
                if (statusStepID > 0)
                {
                    ProcessServiceHelper ss = new ProcessServiceHelper(base.Session, false);
                  
                    this.SoaResponse.AddParameter("evals", ss.GetEvaluators(ManualProcess.IndexProcess, statusStepID));
                }

            }
            catch
            {
                throw;
            }

        }

        [ServiceMethodAttribute("StopIndex")]
        [ServiceParameter("keepDocsAvailableInReIndexQueue", false, ServiceParameterDirection.In)]
        [ServiceParameter("transition", false, ServiceParameterDirection.In)]
        [ServiceParameter("docIDsInSet", false, ServiceParameterDirection.In)]
        [ServiceParameter("batchStatus", false, ServiceParameterDirection.Out)]
        void StopIndex()
        {
            // Both flags default to true when the request leaves them out.
            bool keepDocsAvailableInReIndexQueue = GetRequestProperty("keepDocsAvailableInReIndexQueue", true);
            bool transition = GetRequestProperty("transition", true);

            ProcessServiceHelper indexInfo = new ProcessServiceHelper(base.Session, false);
            // The index process is stopped before the document set is reconciled and before
            // CloseAndTransitionProcess, whose return value is sent back as batchStatus.
            indexInfo.StopProcess(ManualProcess.IndexProcess);

            // Reconciliation happens only when docIDsInSet is in the request. An empty string
            // gives an empty list, and tokens that do not parse as long are skipped: "12,x,15"
            // yields 12 and 15.
            if (this.IsSpecified("docIDsInSet"))
            {
                string dociz = GetRequestProperty("docIDsInSet", string.Empty);
                List<long> lstDocIDs = new List<long>();
                if (!string.IsNullOrEmpty(dociz))
                {
                    string[] splitDocIDs = dociz.Split(',');
                    foreach (string idStr in splitDocIDs)
                    {
                        long id;
                        if (long.TryParse(idStr, out id))
                        {
                            lstDocIDs.Add(id);
                        }
                    }
                }

                // Reconciliation needs a current index process, which is cast to
                // ManualProcessBase; the cast throws InvalidCastException if the process is of
                // another type.
                if (indexInfo.CurrentIndexProcess != null)
                {
                    ((Meldanix.Core.Scanning.ManualProcessBase)indexInfo.CurrentIndexProcess).ReconcileDocSetWithBatch(lstDocIDs);
                }
            }

            this.SoaResponse.AddParameter("batchStatus", indexInfo.CloseAndTransitionProcess(ManualProcess.IndexProcess,
                transition, keepDocsAvailableInReIndexQueue));


        }

        /// <summary>
        /// Creates a collection of keywords (and keyword types) from the xdata of the form associated with a form template.
        /// Note that this function does not populate any other Document information.
        /// </summary>
        [ServiceMethodAttribute("GetKeywordListFromXmlData")]
        [ServiceParameter("xmldata", true, ServiceParameterDirection.In)]
        [ServiceParameter("templateId", true, ServiceParameterDirection.In)]
        [ServiceParameter("revNum", true, ServiceParameterDirection.In)]
        [ServiceParameter("docId", true, ServiceParameterDirection.In)]
        [ServiceParameter("keywords", false, ServiceParameterDirection.Out)]
        void GetKeywordListFromXmlData()
        {
            // Missing numbers default to 0 and missing xmldata to an empty string.
            string xData = GetRequestProperty("xmldata", string.Empty);
            long templateId = GetRequestProperty("templateId", 0);
            long revNum = GetRequestProperty("revNum", 0);
            long docId = GetRequestProperty("docId", 0);

            Meldanix.Core.Document doc = Meldanix.Core.Document.FromID(this.Session, docId);
            // Keywords are built from the xmldata using the document's own type and the given
            // template and revision. A docId that yields no document leaves the keywords parameter
            // out entirely.
            if (doc != null)
            {
                this.SoaResponse.AddParameter("keywords", getUnityFormKeywordsAlongWithExtraKeywords(
                    this.Session, doc.DocumentType, doc, templateId, revNum, xData));
            }
        }

        #endregion
    }
}
