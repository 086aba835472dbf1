/*
 * Coordinates the manual batch steps of one session (indexing, QA review, rescan, image quality
 * review, document separation, document preparation, document review and admin repair) and turns
 * their documents into element lists for the client. Each active step object lives in the session
 * cache under its own key, not in this helper, so any helper built on the same session sees the
 * same step. Callers start a step, which creates and caches it and may lock it. They then read
 * documents, set targets or statuses, and finally stop or close the step, which clears its cache
 * entry. Every document listing passes each document through one builder that filters by the
 * requested options, applies privilege overrides and attaches page, keyword and rescan details.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model.Document;
using Meldanix.Common.Core.Model.DocumentSeparation;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Canvas;
using Meldanix.Core.Canvas.DocumentSeparation;
using Meldanix.Core.Compatibility;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Guard = Meldanix.Common.Guard;
using DocumentSplitCheck = Meldanix.Common.Core.Model.Canvas.DocumentSplitCheck;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
    public class ProcessServiceHelper
    {
        private const int BATCHPACKAGELIMIT = 250;
        /// <summary>
        /// Session whose cache holds the current step objects and whose security context receives
        /// every privilege override made while building document elements.
        /// </summary>
        private Core.Session _session;
        /// <summary>
        /// Read only when a document separation step is created, where it is passed to the
        /// DocumentSeparationProcess constructor; no other step receives it.
        /// </summary>
        private bool _allDocuments;
        
        /// <summary>
        /// Shared serializer that turns a keyword type into an element carrying its ID, localized
        /// name, data type as a long, and its mask, length, keyset, currency and display flags.
        /// getKeywordsWithStructure uses it for every keyword it emits, and
        /// addContextInformationToKeywordTypeElement then adds session-dependent properties on top.
        /// </summary>
        [ServiceParameterSerializer("PerformLookupData", "KeywordType")]
        private static ElementSerializer<Meldanix.Common.Core.Keywords.KeywordType> _keywordTypeSerializer = ElementSerializerFactory
            .BuildSerializer<Meldanix.Common.Core.Keywords.KeywordType>()
            .AddProperty("ID")
            .AddValue("Name", (kt) => kt.NameLocalized)
            .AddValue("DataType", (kt) => (long)kt.DataType)
            .AddProperty("Mask")
            .AddProperty("Static")
            .AddProperty("FullFieldRequired")
            .AddProperty("DataLength")
            .AddProperty("KeysetID")
            .AddProperty("CurrencyFormatID")
            .AddProperty("UsesDataSet")
            .AddProperty("DropDownList")
            .AddProperty("CaseSensitive")
            .AddProperty("Masked")
            .AddProperty("ForceLeftToRight")
            .CreateSerializer();

        /// <summary>
        /// Serializer for a keyword record type that writes only its ID, under the property name
        /// GroupID; the record's own ID and its nested keywords are added afterwards by
        /// getKeywordsWithStructure.
        /// </summary>
        private static ElementSerializer<Meldanix.Common.Core.Keywords.KeywordRecordType> _keywordRecordTypeSerializer =
            ElementSerializerFactory
                .BuildSerializer<Meldanix.Common.Core.Keywords.KeywordRecordType>()
                .AddValue("GroupID", (krt) => krt.ID)
                .CreateSerializer();

        /// <summary>
        /// Each Current... property follows the same pattern: the getter reads the session cache
        /// entry for its key and casts it with "as", so a missing or wrongly typed entry yields
        /// null. Assigning null removes the entry instead of storing null, which is how the close
        /// and stop paths below forget a step.
        /// </summary>
        public Meldanix.Core.Batch.IndexProcess CurrentIndexProcess
        {
            get
            {
                return _session.Cache.GetItem(CacheKey.Current_Index_Process) as Meldanix.Core.Batch.IndexProcess;
            }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_Index_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_Index_Process, true);
                }
            }
        }

        public QAReviewProcess CurrentQAReviewProcess
        {
            get { return _session.Cache.GetItem(CacheKey.Current_QA_Review_Process) as QAReviewProcess; }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_QA_Review_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_QA_Review_Process, true);
                }
            }
        }

        public ImageQualityReviewProcess CurrentImageQualityReviewProcess
        {
            get { return _session.Cache.GetItem(CacheKey.Current_ImageQuality_Review_Process) as ImageQualityReviewProcess; }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_ImageQuality_Review_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_ImageQuality_Review_Process, true);
                }
            }
        }

        public RescanProcess CurrentRescanProcess
        {
            get { return _session.Cache.GetItem(CacheKey.Current_Rescan_Process) as RescanProcess; }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_Rescan_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_Rescan_Process, true);
                }
            }
        }

        /// <summary>
        /// The separation, preparation, review and admin repair accessors are internal, so only
        /// code in this assembly can swap those cached steps, while the first four are public.
        /// </summary>
        internal DocumentSeparationProcess CurrentDocumentSeparationProcess
        {
            get { return _session.Cache.GetItem(CacheKey.Current_Document_Separation_Process) as DocumentSeparationProcess; }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_Document_Separation_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_Document_Separation_Process, true);
                }
            }
        }

        internal DocPrepProcess CurrentDocPrepProcess
        {
            get { return _session.Cache.GetItem(CacheKey.Current_DocPrep_Process) as DocPrepProcess; }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_DocPrep_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_DocPrep_Process, true);
                }
            }
        }

        internal DocumentReviewProcess CurrentDocumentReviewProcess
        {
            get { return _session.Cache.GetItem(CacheKey.Current_Document_Review_Process) as DocumentReviewProcess; }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_Document_Review_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_Document_Review_Process, true);
                }
            }
        }

        internal AdminRepairProcess CurrentAdminRepairProcess
        {
            get { return _session.Cache.GetItem(CacheKey.Current_Admin_Repair_Process) as AdminRepairProcess; }
            set
            {
                if (value != null)
                {
                    _session.Cache.AddItem(CacheKey.Current_Admin_Repair_Process, value, true);
                }
                else
                {
                    _session.Cache.RemoveItem(CacheKey.Current_Admin_Repair_Process, true);
                }
            }
        }

        /// <summary>
        /// The helper holds no step state of its own, so creating a new instance per request is
        /// fine as long as the same session is passed in.
        /// </summary>
        public ProcessServiceHelper(Core.Session session, bool allDocuments = false)
        {
            _session = session;
            _allDocuments = allDocuments;
        }

        /// <summary>
        /// Starts a step and reports two things separately: whether the batch was in a status that
        /// allows the start, and whether the lock attempt failed. A non-placeholder batch whose
        /// status differs from requestedBatchStatus returns early without creating or caching any
        /// step.
        /// </summary>
        public StartProcessResults StartProcess(ManualProcess manualProcess, long batchID,
            BatchStatus requestedBatchStatus, long statusStepID)
        {
            Core.Batch.BatchScan batch = Core.Batch.BatchScan.FromID(this._session, batchID);
            StartProcessResults retVal = new StartProcessResults();
            if (batch == null)
            {
                TraceLogWriter.Write($"Batch {batchID} could not be found");
                // An unknown batch ID is logged with its number but reported to the caller only
                // through a localized failure message.
                throw new InvalidOperationException(Strings.GetString("STR_RC_START_PROCESSING_FAILED"));
            }

            // Placeholder batches skip the direct status match, because their validity is checked
            // against the created step's status step further down.
            if (batch.Status != BatchStatus.BatchPlaceHolder)
            {
                retVal.IsValidStatusForStart = requestedBatchStatus == batch.Status;
                if (!retVal.IsValidStatusForStart)
                {
                    return retVal;
                }
            }

            ManualProcessBase process = null;
            BatchDocumentAction action = 0;
            // Passing BatchStatus.Unknown means a QA review started through this overload gets no
            // specific QA batch status.
            this.StartProcess(manualProcess, batch, statusStepID, BatchStatus.Unknown, out process, out action);
            // Example: for a placeholder batch started with statusStepID 42 as Index, the start is
            // valid only if the step's document set points at step 42 and that step's action is
            // Index. Any other step ID or action gives false.
            if (batch.Status == BatchStatus.BatchPlaceHolder)
            {
                StartProcessResults startProcessResults = retVal;
                int isValidStatusForStart;
                if (process.BatchDocumentSet != null && process.BatchDocumentSet.StatusStep != null &&
                    process.BatchDocumentSet.StatusStep.ID == statusStepID &&
                    process.BatchDocumentSet.StatusStep.Action == action)
                {
                    isValidStatusForStart = 1;
                }
                else
                {
                    isValidStatusForStart = 0;
                }

                startProcessResults.IsValidStatusForStart = isValidStatusForStart != 0;
            }

            // IsLocked is reported even when IsValidStatusForStart is false for a placeholder
            // batch, so callers should check both fields.
            retVal.IsLocked = !process.Lock();
            return retVal;
        }
        
        /// <summary>
        /// The batch is looked up here; an unknown ID yields null, which makes the shared overload
        /// return false without creating a step.
        /// </summary>
        public bool StartProcess(ManualProcess manualProcess, long batchID, long statusStepID = 0)
        {
            Core.Batch.BatchScan batch = Core.Batch.BatchScan.FromID(this._session, batchID);
            return this.StartProcess(manualProcess, batch, statusStepID);
        }
        
        /// <summary>
        /// Returns the negation of Lock's result, the same value the overload above reports as
        /// IsLocked. It does so only after the created step confirms that its status is valid for
        /// the chosen action.
        /// </summary>
        public bool StartProcess(ManualProcess manualProcess, Core.Batch.BatchScan batch, long statusStepID = 0, BatchStatus batchStatusOfQaRequest = BatchStatus.Unknown)
        {
            ManualProcessBase process;
            BatchDocumentAction action = 0;
            StartProcess(manualProcess, batch, statusStepID, batchStatusOfQaRequest, out process, out action);
            // process is null when the batch is null or the process type has no case below, for
            // example ManualProcess.None.
            if (process == null || !process.IsValidStatus(action))
            {
                return false;
            }

            return !process.Lock();
        }
        
        /// <summary>
        /// Shared factory for all start paths: it builds the step for the requested type, stores it
        /// in the matching cache slot, and reports the BatchDocumentAction the step is meant to
        /// serve. When a step type sets no action, action stays 0.
        /// </summary>
        private void StartProcess(ManualProcess manualProcess, Core.Batch.BatchScan batch, long stepID, BatchStatus batchStatusOfQaRequest, out ManualProcessBase process, out BatchDocumentAction action)
        {
            // Both out values are reset first, so a null batch or an unmatched process type
            // reliably returns a null step and action 0.
            process = null;
            action = 0;
            if (batch == null)
            {
                return;
            }
            switch (manualProcess)
            {
                case ManualProcess.QAReview:
                    // The chained assignment stores the new step in the session cache and hands
                    // the same instance back through the out parameter. Starting a step therefore
                    // replaces any cached step of that type for the session.
                    process = CurrentQAReviewProcess = new QAReviewProcess(_session, batch, stepID, batchStatusOfQaRequest);
                    action = BatchDocumentAction.QAReview;
                    break;
                case ManualProcess.Rescan:
                    process = CurrentRescanProcess = new RescanProcess(_session, batch, stepID);
                    action = BatchDocumentAction.Rescan;
                    break;
                case ManualProcess.ImageQualityReview:
                    process = CurrentImageQualityReviewProcess = new ImageQualityReviewProcess(_session, batch, stepID);
                    action = BatchDocumentAction.ImageQualityReview;
                    break;
                case ManualProcess.DocumentSeparation:
                    process = CurrentDocumentSeparationProcess = new DocumentSeparationProcess(_session, batch, stepID, _allDocuments);
                    action = BatchDocumentAction.DocumentSeparation;
                    break;
                case ManualProcess.DocumentPreparation:
                    process = CurrentDocPrepProcess = new DocPrepProcess(_session, batch, stepID);
                    // The batch is processed immediately after the preparation step is created.
                    // Any status-step changes this causes are then visible through
                    // process.StatusStep.
                    ScanProcessManager.ProcessBatch(_session, batch);
                    // Only a ReviewOrRelease or DocumentReview status step becomes the reported
                    // action. Any other action leaves it at 0, which IsValidStatus or the
                    // placeholder check then judges against.
                    if (process.StatusStep.Action == BatchDocumentAction.ReviewOrRelease || process.StatusStep.Action == BatchDocumentAction.DocumentReview)
                    {
                        action = process.StatusStep.Action;
                    }
                    break;
                case ManualProcess.DocumentReview:
                    // No action is assigned for document review, so it is reported as 0.
                    process = CurrentDocumentReviewProcess = new DocumentReviewProcess(_session, batch, stepID);
                    break;
                case ManualProcess.Index:
                    // An index step already cached for this session is stopped before a new one
                    // replaces it.
                    if (CurrentIndexProcess != null)
                    {
                        CurrentIndexProcess.StopIndex();
                    }
                    // Documents are reset to Indexing, and the unindexed and total counts
                    // recomputed, when the batch failed retrieval, is waiting to be indexed, or is
                    // ready to export on a queue with JalbevanReindexLogic set. Doing this before
                    // the step is built lets the new step see the reset statuses.
                    if (batch.Status == BatchStatus.FailToRetrieve || batch.Status == BatchStatus.ToBeIndexed || (batch.Status == BatchStatus.ReadyToExport && batch.ScanQueue != null && batch.ScanQueue.JalbevanReindexLogic))
                    {
                        batch.BatchUpdateDocumentStatus(DocumentStatus.Indexing);
                        batch.UpdateUnindexedAndTotalDocumentCount();
                    }
                    process = CurrentIndexProcess = new Core.Batch.IndexProcess(_session, batch, stepID);
                    // The first document is fetched before the batch is processed, and action is
                    // set last, after both calls have run.
                    CurrentIndexProcess.GetFirstDocument();
                    ScanProcessManager.ProcessBatch(_session, batch);   
                    action = BatchDocumentAction.Index;
                    break;
                case ManualProcess.AdminRepair:
                    process = CurrentAdminRepairProcess = new AdminRepairProcess(_session, batch, stepID);
                    action = BatchDocumentAction.AdminRepair;
                    break;
            }
        }
        
        /// <summary>
        /// Stops the cached step of the given type without clearing it from the cache; a later
        /// CloseAndTransitionProcess does the clearing. Types with no case here, or with no cached
        /// step, do nothing. The extra parameters are passed only to the steps that take them.
        /// </summary>
        public void StopProcess(ManualProcess manualProcess, ElementList results = null, long imageQualityDocCount = 0, long imageQualityPageCount = 0, bool resetAll = false, bool resetOKd = false)
        {
            switch (manualProcess)
            {
                case ManualProcess.Index:
                    if (CurrentIndexProcess != null)
                    {
                        CurrentIndexProcess.StopIndex();
                    }
                    break;
                case ManualProcess.QAReview:
                    if (CurrentQAReviewProcess != null)
                    {
                        // resetAll and resetOKd are passed only to the QA review stop.
                        CurrentQAReviewProcess.StopQAReview(resetAll, resetOKd);
                    }
                    break;
                case ManualProcess.Rescan:
                    if (CurrentRescanProcess != null)
                    {
                        CurrentRescanProcess.StopRescan();
                    }
                    break;
                case ManualProcess.ImageQualityReview:
                    if (CurrentImageQualityReviewProcess != null)
                    {
                        // The result list and document and page counts reach only the image
                        // quality stop; other types ignore them.
                        CurrentImageQualityReviewProcess.StopImageQualityReview(results, imageQualityDocCount, imageQualityPageCount);
                    }
                    break;
                case ManualProcess.DocumentSeparation:
                    if (CurrentDocumentSeparationProcess != null)
                    {
                        CurrentDocumentSeparationProcess.StopDocumentSeparation();
                    }
                    break;
                case ManualProcess.DocumentReview:
                    if (CurrentDocumentReviewProcess != null)
                    {
                        CurrentDocumentReviewProcess.StopDocumentReview();
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Closes the cached step of the given type and returns the batch status it moved to. It
        /// returns BatchStatus.Unknown when nothing was cached, the type has no case, or the step
        /// is document preparation, which performs no transition.
        /// </summary>
        public BatchStatus CloseAndTransitionProcess(ManualProcess manualProcess, bool transitionBatch, bool keepIndexDocsAvailable = false, long rescannedPageCount = 0, List<long> modifiedDocIDs = null, bool resetAll = false, bool reviewComplete = false)
        {
            BatchStatus transitionedBatchStatus = BatchStatus.Unknown;
            switch (manualProcess)
            {
                case ManualProcess.Index:
                    if (CurrentIndexProcess != null)
                    {
                        try
                        {
                            // Privilege overrides for every document in the step's batch are
                            // cleared before the close call, so they are gone even if the
                            // transition itself throws.
                            CanvasCore.ClearDocumentPrivilegeOverrides(CurrentIndexProcess.Batch.Documents.GetDocIds(), _session);
                            transitionedBatchStatus = CurrentIndexProcess.CloseAndTransitionIndex(transitionBatch, keepIndexDocsAvailable);
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // The finally block drops the cached step whether the close succeeds
                            // or throws. A failed close therefore never leaves a stale step that
                            // later calls would pick up.
                            CurrentIndexProcess = null;
                        }
                    }
                    break;
                case ManualProcess.QAReview:
                    if (CurrentQAReviewProcess != null)
                    {
                        try
                        {
                            CanvasCore.ClearDocumentPrivilegeOverrides(CurrentQAReviewProcess.Batch.Documents.GetDocIds(), _session);
                            transitionedBatchStatus = CurrentQAReviewProcess.CloseAndTransitionQAReview(transitionBatch, resetAll, reviewComplete);
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            CurrentQAReviewProcess = null;
                        }
                    }
                    break;
                case ManualProcess.Rescan:
                    if (CurrentRescanProcess != null)
                    {
                        try
                        {
                            CanvasCore.ClearDocumentPrivilegeOverrides(CurrentRescanProcess.Batch.Documents.GetDocIds(), _session);
                            transitionedBatchStatus = CurrentRescanProcess.CloseAndTransitionRescan(transitionBatch, rescannedPageCount, modifiedDocIDs);
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            CurrentRescanProcess = null;
                        }
                    }
                    break;
                case ManualProcess.ImageQualityReview:
                    if (CurrentImageQualityReviewProcess != null)
                    {
                        try
                        {
                            CanvasCore.ClearDocumentPrivilegeOverrides(CurrentImageQualityReviewProcess.Batch.Documents.GetDocIds(), _session);
                            transitionedBatchStatus = CurrentImageQualityReviewProcess.CloseAndTransitionImageQuality(transitionBatch);
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            CurrentImageQualityReviewProcess = null;
                        }
                    }
                    break;
                case ManualProcess.DocumentSeparation:
                    if (CurrentDocumentSeparationProcess != null)
                    {
                        try
                        {
                            CanvasCore.ClearDocumentPrivilegeOverrides(CurrentDocumentSeparationProcess.Batch.Documents.GetDocIds(), _session);
                            transitionedBatchStatus = CurrentDocumentSeparationProcess.CloseAndTransition(transitionBatch);
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            CurrentDocumentSeparationProcess = null;
                        }
                    }
                    break;
                case ManualProcess.DocumentPreparation:
                    if (CurrentDocPrepProcess != null)
                    {
                        try
                        {
                            CanvasCore.ClearDocumentPrivilegeOverrides(CurrentDocPrepProcess.Batch.Documents.GetDocIds(), _session);
                            // Document preparation only clears its security clearance and batch,
                            // so transitionedBatchStatus stays Unknown for this type.
                            CurrentDocPrepProcess.ClearSecurityClearanceAndBatch();
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            CurrentDocPrepProcess = null;
                        }
                    }
                    break;
                case ManualProcess.DocumentReview:
                    if (CurrentDocumentReviewProcess != null)
                    {
                        try
                        {
                            CanvasCore.ClearDocumentPrivilegeOverrides(CurrentDocumentReviewProcess.Batch.Documents.GetDocIds(), _session);
                            transitionedBatchStatus = CurrentDocumentReviewProcess.CloseAndTransition(transitionBatch);
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            CurrentDocumentReviewProcess = null;
                        }
                    }
                    break;
            }
            return transitionedBatchStatus;
        }
        
        /// <summary>
        /// Applies a map of document ID to value against the cached step of the given type. A value
        /// of 0 or more becomes the document's status target, and any negative value resets the
        /// document's target to 0. Example: {101: 7, 102: -1} updates document 101's status with 7
        /// and clears the target of document 102. Nothing happens when no step of that type is
        /// cached.
        /// </summary>
        public void RemoveCustomActions(ManualProcess processType, Dictionary<long, long> customActions)
        {
            IManualProcess currentProcess = getCurrentProcessByType(processType);
            if (currentProcess != null)
            {
                foreach (KeyValuePair<long, long> item in customActions)
                {
                    if (item.Value > -1)
                    {
                        currentProcess.UpdateDocumentStatus(Core.Document.FromID(_session, item.Key), item.Value);
                    }
                    else
                    {
                        currentProcess.UpdateDocumentTarget(Core.Document.FromID(_session, item.Key), 0);
                    }
                    
                }
            }
        }
        
        /// <summary>
        /// Points one document at an evaluator within the cached step. The call is silently ignored
        /// when no step of that type is cached.
        /// </summary>
        public void SetBatchDocumentTarget(long documentID, long evaluatorID, ManualProcess processType)
        {
            IManualProcess currentProcess = getCurrentProcessByType(processType);
            if (currentProcess != null)
            {
                currentProcess.UpdateDocumentTarget(Core.Document.FromID(_session, documentID), evaluatorID);
            }
        }
        
        /// <summary>
        /// targetID is passed straight to UpdateDocumentStatus as the status value, the same call
        /// RemoveCustomActions makes for non-negative values.
        /// </summary>
        public void SetDocumentStatus(long documentID, long targetID, ManualProcess processType)
        {
            IManualProcess currentProcess = getCurrentProcessByType(processType);
            if (currentProcess != null)
            {
                currentProcess.UpdateDocumentStatus(Core.Document.FromID(_session, documentID), targetID);
            }
        }

        /// <summary>
        /// Lists routing evaluators as elements holding target ID, target name, evaluator ID, value
        /// ID and type. A cached step supplies its own evaluator list. Without one, a statusStepID
        /// above 0 loads the evaluators for that source step in order, and 0 or less yields an
        /// empty list.
        /// </summary>
        public ElementList GetEvaluators(ManualProcess processType, long statusStepID = 0)
        {
            ElementList returnList = new ElementList();
            IManualProcess currentProcess = getCurrentProcessByType(processType);
            EvaluatorList evaluators = null;
            if (currentProcess != null)
            {
                evaluators = currentProcess.EvaluatorList;
            }
            else if (statusStepID > 0)
            {
                evaluators = StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(_session).GetEvaluatorsBySourceStepInOrder(statusStepID);
            }
            if (evaluators != null)
            {
                IEnumerable<long> tragetNodeIDs = evaluators.Select(eval => eval.TargetNodeID);
                // All target names are fetched in one call keyed by target node ID, then read back
                // per evaluator. Each evaluator's targetNodeID must therefore appear in the
                // returned map.
                var targetNames = StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(_session).GetStatusStepNamesByEvaluatorTargets(tragetNodeIDs.ToArray());
                foreach (var eval in evaluators)
                {
                    Element el = new Element("Evaluator");
                    el["targetID"] = eval.TargetNodeID;
                    el["targetName"] = targetNames[eval.TargetNodeID];
                    el["evaluatorID"] = eval.StatusEvaluatorID;
                    el["valueID"] = eval.ValueID;
                    // The evaluator type is written as its numeric value, so the client receives a
                    // long, not a name.
                    el["type"] = (long) eval.Type;
                    returnList.AddFast(el);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Reloads the document information held by the cached step. Index uses its own reload
        /// method, and the other listed types use the shared RetrieveDocumentInformation. Types not
        /// listed, or with no cached step, are left untouched.
        /// </summary>
        public void RefreshProcessDocuments(ManualProcess processType)
        {
            switch (processType)
            {
                case ManualProcess.Index:
                    if (CurrentIndexProcess != null)
                    {
                        CurrentIndexProcess.ReloadDocumentsInCurrentIndexProcess();
                    }
                    break;
                case ManualProcess.DocumentReview:
                case ManualProcess.Rescan:
                case ManualProcess.ImageQualityReview:
                case ManualProcess.DocumentSeparation:
                case ManualProcess.DocumentPreparation:
                case ManualProcess.QAReview:
                    IManualProcess currentProcess = getCurrentProcessByType(processType);
                    if (currentProcess != null)
                    {
                        currentProcess.RetrieveDocumentInformation();
                    }
                    break;
            }
        }

        /// <summary>
        /// Maps a process type to its cached step through the common IManualProcess interface. It
        /// returns null when the slot is empty or the type has no case here.
        /// </summary>
        private IManualProcess getCurrentProcessByType(ManualProcess processType)
        {
            IManualProcess currentProcess = null;
            switch (processType)
            {
                case ManualProcess.Index:
                    if (CurrentIndexProcess != null)
                    {
                        currentProcess = CurrentIndexProcess;
                    }
                    break;
                case ManualProcess.QAReview:
                    if (CurrentQAReviewProcess != null)
                    {
                        currentProcess = CurrentQAReviewProcess;
                    }
                    break;
                case ManualProcess.Rescan:
                    if (CurrentRescanProcess != null)
                    {
                        currentProcess = CurrentRescanProcess;
                    }
                    break;
                case ManualProcess.ImageQualityReview:
                    if (CurrentImageQualityReviewProcess != null)
                    {
                        currentProcess = CurrentImageQualityReviewProcess;
                    }
                    break;
                case ManualProcess.DocumentSeparation:
                    if (CurrentDocumentSeparationProcess != null)
                    {
                        currentProcess = CurrentDocumentSeparationProcess;
                    }
                    break;
                case ManualProcess.DocumentPreparation:
                    if (CurrentDocPrepProcess != null)
                    {
                        currentProcess = CurrentDocPrepProcess;
                    }
                    break;
            }
            return currentProcess;
        }

        /// <summary>
        /// Builds the document list for a process type. Documents come from the cached step's own
        /// selection when one exists, otherwise from every document in the batch. The result also
        /// reports whether any document was a PDF, whether any PDF could not be split, and whether
        /// separation met an unsupported format.
        /// </summary>
        internal GetDocumentsResult GetDocumentsByBatch(GetDocumentOptionalProperties getDocOptionalProperties, ManualProcess processType, long batchID = 0, long pageCount = -1)
        {
            IManualProcess currentProcess = null;
            Guard.VerifyArgumentNotNull(getDocOptionalProperties, "getDocOptionalProperties");
            // The batch is first taken from the cached step; only process types handled by the
            // default branch below can replace it with a lookup by batchID.
            Core.Batch.BatchScan batch = getCurrentProcessBatch(processType);
            bool containsIncorrectFormat = false;
            switch (processType)
            {
                case ManualProcess.Index:
                    if (CurrentIndexProcess != null)
                    {
                        currentProcess = CurrentIndexProcess;
                    }
                    break;
                case ManualProcess.QAReview:
                    if (CurrentQAReviewProcess != null)
                    {
                        currentProcess = CurrentQAReviewProcess;
                    }
                    break;
                case ManualProcess.Rescan:
                    if (CurrentRescanProcess != null)
                    {
                        currentProcess = CurrentRescanProcess;
                    }
                    break;
                case ManualProcess.ImageQualityReview:
                    if (CurrentImageQualityReviewProcess != null)
                    {
                        currentProcess = CurrentImageQualityReviewProcess;
                    }
                    break;
                case ManualProcess.DocumentSeparation:
                    if (CurrentDocumentSeparationProcess != null)
                    {
                        currentProcess = CurrentDocumentSeparationProcess;
                    }
                    break;
                case ManualProcess.DocumentPreparation:
                    if (CurrentDocPrepProcess != null)
                    {
                        currentProcess = CurrentDocPrepProcess;
                    }
                    break;
                default:
                    // A batchID of 0 or less leaves batch as returned by getCurrentProcessBatch,
                    // which is null for None, so the method then returns an empty list.
                    if (batchID > 0)
                    {
                        batch = BatchScan.FromID(_session, batchID);
                    }
                    break;
            }
            bool atLeastOneIsAPDF = false;
            bool atLeastOneCannotSplitPDF = false;
            Types.ElementList documentsRetVal = new Types.ElementList("documents");
            if (batch != null)
            {
                // With no cached step, every document in the batch is read instead of the step's
                // selection.
                if (processType != ManualProcess.None && currentProcess != null)
                {
                    ICollection<Core.Batch.BatchDocument> batchDocuments = null;
                    if (currentProcess != null && currentProcess.BatchDocumentSet != null)
                    {
                        batchDocuments = currentProcess.BatchDocumentSet.GetDocuments(_session);
                    }
                    foreach (var doc in currentProcess.GetProcessDocuments())
                    {
                        // Despite its name, isPDF is true for both image and PDF renditions. These
                        // are the only formats separation accepts here.
                        bool isPDF = doc.DefaultRenditionOfLatestRevision.FileTypeID == (long)FileTypes.Image ||
                                     doc.DefaultRenditionOfLatestRevision.FileTypeID == (long)FileTypes.PDF;
                        if (processType == ManualProcess.DocumentSeparation && !isPDF)
                        {
                            // Unsupported system documents raise the incorrect-format flag only
                            // when system documents were requested. Otherwise they are skipped
                            // silently, just as GetDocElement would skip them.
                            if (doc.DocumentTypeGroupID != (long) DocumentTypes.SystemDocument || getDocOptionalProperties.GetSystemDocuments)
                            {
                                containsIncorrectFormat = true;   
                            }
                        }
                        else
                        {
                            var getDocumentElementResult = GetDocElement(doc, getDocOptionalProperties, batch);
                        
                            if (getDocumentElementResult.Document != null)
                            {
                                if (batchDocuments != null)
                                {
                                    // SingleOrDefault throws if the step's document set holds two
                                    // entries for the same document ID. Documents absent from the
                                    // set simply get no adhoctargetid.
                                    var batchDocument = batchDocuments.SingleOrDefault(bd => bd.DocumentID == doc.ID);
                                    if (batchDocument != null && batchDocument.AdHocTargetId > 0)
                                    {
                                        getDocumentElementResult.Document.BackingElement.Properties.Add("adhoctargetid", batchDocument.AdHocTargetId);
                                    }
                                }
                                documentsRetVal.AddFast(getDocumentElementResult.Document.BackingElement);
                            }

                            // The PDF flags are combined even when GetDocElement rejected the
                            // document. This is how an unsplittable PDF, which returns no element,
                            // still sets CannotSplitPDF for the whole list.
                            atLeastOneIsAPDF |= getDocumentElementResult.IsPDF;
                            atLeastOneCannotSplitPDF |= getDocumentElementResult.CannotSplitPDF;
                        }
                            
                        
                    }
                }
                else
                {
                    // The batch's document results are disposed once enumeration ends, including
                    // when GetDocElement throws.
                    using (DocumentResults documents = batch.Documents)
                    {
                        foreach (Core.Document doc in documents)
                        {
                            GetDocumentResult getDocumentElementResult = GetDocElement(doc, getDocOptionalProperties, batch);
                        
                            if (getDocumentElementResult.Document != null)
                            {
                                documentsRetVal.AddFast(getDocumentElementResult.Document.BackingElement);
                            }

                            atLeastOneIsAPDF |= getDocumentElementResult.IsPDF;
                            atLeastOneCannotSplitPDF |= getDocumentElementResult.CannotSplitPDF;
                        }
                    }
                }
                
                // The batch counts are refreshed after the listing, and PurgeIfEmpty is called
                // last so it sees the updated counts.
                batch.UpdateTotalDocumentCount();
                batch.UpdateUnindexedCount();
                batch.PurgeIfEmpty();
            }
            return new GetDocumentsResult(documentsRetVal, atLeastOneIsAPDF, atLeastOneCannotSplitPDF)
            {
                ContainsIncorrectFormat = containsIncorrectFormat
            };
        }

        /// <summary>
        /// Lists the documents of the cached document preparation step and keeps only those whose
        /// latest default rendition is an image. containsIncorrectFormat reports any other format
        /// through the out parameter, not through the returned result. With no cached preparation
        /// step, the list is empty and the batch is not touched.
        /// </summary>
        internal GetDocumentsResult GetDocPrepBatch(GetDocumentOptionalProperties getDocOptionalProperties, out bool containsIncorrectFormat)
        {
            IManualProcess currentProcess = null;
            Guard.VerifyArgumentNotNull(getDocOptionalProperties, "getDocOptionalProperties");
            currentProcess = CurrentDocPrepProcess;
            Core.Batch.BatchScan batch = currentProcess?.Batch;
            bool atLeastOneIsAPDF = false;
            containsIncorrectFormat = false;
            bool atLeastOneCannotSplitPDF = false;
            var documentsRetVal = new Types.ElementList("documents");

            if (batch != null && currentProcess != null)
            {

                ICollection<Core.Batch.BatchDocument> batchDocuments = null;
                if (currentProcess.BatchDocumentSet != null)
                {
                    batchDocuments = currentProcess.BatchDocumentSet.GetDocuments(_session);
                }
                foreach (var doc in currentProcess.GetProcessDocuments())
                {

                    var getDocumentElementResult = GetDocElement(doc, getDocOptionalProperties, batch);
                    if (getDocumentElementResult.Document != null)
                    {
                        if (batchDocuments != null)
                        {
                            var batchDocument = batchDocuments.SingleOrDefault(bd => bd.DocumentID == doc.ID);
                            if (batchDocument != null && batchDocument.AdHocTargetId > 0)
                            {
                                getDocumentElementResult.Document.BackingElement.Properties.Add("adhoctargetid", batchDocument.AdHocTargetId);
                            }
                            // Here the PDF flags are combined only when the step has a document
                            // set, and only for documents that produced an element.
                            atLeastOneIsAPDF |= getDocumentElementResult.IsPDF;
                            atLeastOneCannotSplitPDF |= getDocumentElementResult.CannotSplitPDF;
                        }

                        // Documents of other formats are left out of the list but flag
                        // containsIncorrectFormat, so the client can warn that some documents were
                        // not shown.
                        if (doc.DefaultRenditionOfLatestRevision.FileType.FileTypeID == FileTypes.Image)
                        {
                            documentsRetVal.AddFast(getDocumentElementResult.Document.BackingElement);
                        }
                        else
                        {
                            containsIncorrectFormat = true;
                        }
                    }
                }

                batch.UpdateTotalDocumentCount();
                batch.UpdateUnindexedCount();
                batch.PurgeIfEmpty();
            }
            return new GetDocumentsResult(documentsRetVal, atLeastOneIsAPDF, atLeastOneCannotSplitPDF);
        }

        /// <summary>
        /// Lists every document of the given batch with no step selection and no adhoctargetid. The
        /// batch counts are not refreshed here; the batch is only purged if empty.
        /// </summary>
        internal GetDocumentsResult GetDocumentsByBatch(GetDocumentOptionalProperties getDocOptionalProperties, Core.Batch.BatchScan batch, long pageCount = 0)
        {
            bool atLeastOneIsAPDF = false;
            bool atLeastOneCannotSplitPDF = false;
            Types.ElementList documentsRetVal = new Types.ElementList("documents");
            if (batch != null)
            {
                using (DocumentResults documents = batch.Documents)
                {
                    foreach (Core.Document doc in documents)
                    {
                        GetDocumentResult getDocumentElementResult = GetDocElement(doc, getDocOptionalProperties, batch);
                        
                        if (getDocumentElementResult.Document != null)
                        {
                            documentsRetVal.AddFast(getDocumentElementResult.Document.BackingElement);
                        }

                        atLeastOneIsAPDF |= getDocumentElementResult.IsPDF;
                        atLeastOneCannotSplitPDF |= getDocumentElementResult.CannotSplitPDF;
                    }
                }
            }

            // PurgeIfEmpty runs after the document results have been disposed.
            if (batch != null)
            {
                batch.PurgeIfEmpty();
            }
            return new GetDocumentsResult(documentsRetVal, atLeastOneIsAPDF, atLeastOneCannotSplitPDF);

        }
        
        /// <summary>
        /// Committed batches go through the same element builder but are never purged or recounted
        /// here.
        /// </summary>
        internal GetDocumentsResult GetDocumentsByCommittedBatch(GetDocumentOptionalProperties getDocOptionalProperties, CommittedBatchScan batch, long pageCount = 0)
        {
            bool atLeastOneIsAPDF = false;
            bool atLeastOneCannotSplitPDF = false;
            Types.ElementList documentsRetVal = new Types.ElementList("documents");
            if (batch != null)
            {
                using (DocumentResults documents = batch.Documents)
                {
                    foreach (Core.Document doc in documents)
                    {
                        GetDocumentResult getDocumentElementResult = GetDocElement(doc, getDocOptionalProperties, batch);
                        
                        if (getDocumentElementResult.Document != null)
                        {
                            documentsRetVal.AddFast(getDocumentElementResult.Document.BackingElement);
                        }

                        atLeastOneIsAPDF |= getDocumentElementResult.IsPDF;
                        atLeastOneCannotSplitPDF |= getDocumentElementResult.CannotSplitPDF;
                    }
                }
            }

            return new GetDocumentsResult(documentsRetVal, atLeastOneIsAPDF, atLeastOneCannotSplitPDF);

        }

        /// <summary>
        /// Lists a batch document set. The cached step of the given type supplies the documents
        /// when one exists. Otherwise they are loaded by documentSetID and each one is granted read
        /// access first, since no step has set up access for it.
        /// </summary>
        internal GetDocumentsResult GetDocumentsByBatchDocumentSetID(long documentSetID, GetDocumentOptionalProperties getDocOptionalProps, long pageCount, Core.Batch.BatchScan batch, ManualProcess processType)
        {
            Guard.VerifyArgumentNotNull(_session, "session");
            Guard.VerifyArgumentNotNull(getDocOptionalProps, "getDocOptionalProps");

            bool atLeastOneIsAPDF = false;
            bool atLeastOneCannotSplitPDF = false;
            var documentsRetVal = new Types.ElementList("documents");
            
            IManualProcess currentProcess = getCurrentProcessByType(processType);
            // When a step is cached, documentSetID is ignored and the step's own documents are
            // used.
            var docList = currentProcess != null? getCurrentProcessByType(processType).GetProcessDocuments() : BatchDocumentSet.GetBatchDocumentsByBatchDocumentSetID(_session, documentSetID);

            ICollection<Core.Batch.BatchDocument> batchDocuments = null;
            if (currentProcess != null && currentProcess.BatchDocumentSet != null)
            {
                batchDocuments = currentProcess.BatchDocumentSet.GetDocuments(_session);
            }
            foreach (var doc in docList)
            {
                IDisposable docScrutiny = null;
                // The read override is handed to the session's security map list rather than
                // disposed here, so it stays in effect after this loop.
                if (currentProcess == null)
                {
                    docScrutiny = _session.Security.OverrideDocumentPrivilegeChecks(doc.ID, DocumentPrivilege.ReadDocument);
                    _session.Security.AddKeyToSecurityMapList(docScrutiny);
                }

                var getDocumentElementResult = GetDocElement(doc, getDocOptionalProps, batch);
                if (getDocumentElementResult.Document != null)
                {
                    if (batchDocuments != null)
                    {
                        var batchDocument = batchDocuments.SingleOrDefault(bd => bd.DocumentID == doc.ID);
                        if (batchDocument != null && batchDocument.AdHocTargetId > 0)
                        {
                            getDocumentElementResult.Document.BackingElement.Properties.Add("adhoctargetid", batchDocument.AdHocTargetId);
                        }
                    }
                    documentsRetVal.AddFast(getDocumentElementResult.Document.BackingElement);
                }

                atLeastOneIsAPDF |= getDocumentElementResult.IsPDF;
                atLeastOneCannotSplitPDF |= getDocumentElementResult.CannotSplitPDF;
            }
            return new GetDocumentsResult(documentsRetVal, atLeastOneIsAPDF, atLeastOneCannotSplitPDF);
        }
        
        /// <summary>
        /// Builds the ad hoc routing string for the preparation step's document set as
        /// "documentID:targetID" pairs joined by commas. Example: documents 12 and 14 with targets
        /// 5 and 7 give "12:5,14:7". Documents with target 0 or less are left out. Every other
        /// process type returns an empty string.
        /// </summary>
        internal string GetDelimitedEvaluatorTargets(ManualProcess process)
        {
            string retList = string.Empty;
            switch (process)
            {
                case ManualProcess.DocumentPreparation:
                    if (CurrentDocPrepProcess != null && CurrentDocPrepProcess.StatusStep != null)
                    {
                        StringBuilder bobList = new StringBuilder();
                        foreach (var doc in CurrentDocPrepProcess.BatchDocumentSet.GetDocuments(_session))
                        {
                            if (doc.AdHocTargetId > 0)
                            {
                                // The comma is added only once the builder already holds text, so
                                // the string never starts with a separator.
                                if (bobList.ToString() != string.Empty)
                                {
                                    bobList.Append(",");
                                }
                                bobList.Append(doc.DocumentID);
                                bobList.Append(":");
                                bobList.Append(doc.AdHocTargetId);
                            }
                        }
                        retList = bobList.ToString();
                    }
                    break;
                case ManualProcess.Index:
                case ManualProcess.QAReview:
                case ManualProcess.Rescan:
                case ManualProcess.ImageQualityReview:
                case ManualProcess.DocumentSeparation:
                case ManualProcess.DocumentReview:
                    break;
            }
            return retList;
        }

        /// <summary>
        /// Turns one document into a client element, or returns a result with a null Document when
        /// a filter rejects it. Filters run in this order: deletion status, system type, images
        /// only, QA review, unidentified only, indexing only, QA re-index. Elements are then built
        /// from the latest revision's default rendition, with temporary type-level view privileges
        /// around each rendition read.
        /// </summary>
        private GetDocumentResult GetDocElement(Core.Document doc, GetDocumentOptionalProperties getDocOptionalProperties, IBatch batch)
        {
            GetDocumentResult getDocumentResult = new GetDocumentResult();
            // Documents being deleted, and system documents that were not requested, produce an
            // empty result with both PDF flags false.
            if (doc.Status != DocumentStatus.Deleting)
            {
                bool isSysDoc = doc.DocumentTypeGroupID == (long)DocumentTypes.SystemDocument;
                if (isSysDoc == false || getDocOptionalProperties.GetSystemDocuments)
                {
                    using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocuments, DocumentPrivilege.ViewDocumentText}))
                    {
                        // Only the first page decides whether a document counts as an image, so
                        // its Pages collection is expected to hold at least one page.
                        if (getDocOptionalProperties.GetImagesOnly && !(doc.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.Bitmap))
                        {
                            return getDocumentResult;
                        }
                    }

                    // In a batch under QA review, QA listings show only OK and Locked documents.
                    if (getDocOptionalProperties.GetDocumentsForQAReview && batch.Status == BatchStatus.InQAReview && doc.Status != DocumentStatus.OK && doc.Status != DocumentStatus.Locked)
                    {
                        return getDocumentResult;
                    }

                    if (getDocOptionalProperties.GetUnidentifiedDocumentsOnly && doc.Status != DocumentStatus.Unassigned)
                    {
                        return getDocumentResult;
                    }

                    if (getDocOptionalProperties.GetIndexingDocumentsOnly && doc.Status != DocumentStatus.Unassigned && doc.Status != DocumentStatus.Normal)
                    {
                        return getDocumentResult;
                    }

                    // QA re-index listings keep only Unassigned, Rejected and Deleted documents;
                    // each of these options narrows the list independently.
                    if (getDocOptionalProperties.GetQaReIndexDocuments && doc.Status != DocumentStatus.Unassigned && doc.Status != DocumentStatus.Rejected && doc.Status != DocumentStatus.Deleted)
                    {
                        return getDocumentResult;
                    }

                    // Read access is overridden and registered with the session for all documents
                    // when OverrideSecurityOnAllDocuments is set. It is also overridden for
                    // Unassigned, Deleted, OK or Locked documents, and for documents of a known
                    // type whose retrieval security keyword check returns false. The handle is not
                    // disposed here.
                    if (getDocOptionalProperties.OverrideSecurityOnAllDocuments ||
                        doc.Status == DocumentStatus.Unassigned || doc.Status == DocumentStatus.Deleted || doc.Status == DocumentStatus.OK || doc.Status == DocumentStatus.Locked ||
                        (DocumentType.GetDocumentTypes(_session).Find(doc.DocumentTypeID) != null &&
                        !Core.SecurityManager.GetSecurityManager(_session).CheckRetrievalSecurityKeywordsOnDocument(doc, true)))
                    {
                        IDisposable changeDocScrutiny2 = _session.Security.OverrideDocumentPrivilegeChecks(doc.ID, DocumentPrivilege.ReadDocument);
                        _session.Security.AddKeyToSecurityMapList(changeDocScrutiny2);
                    }

                    // From this point the document is included unless the separation checks below
                    // reject it.
                    getDocumentResult.Document = new Meldanix.Common.Core.Model.Document.BatchDocument();

                    if (isSysDoc)
                    {
                        getDocumentResult.Document.BackingElement.Properties.Add("isSysDoc", true);
                    }

                    getDocumentResult.Document.DocumentId = doc.ID;

                    // For separation listings, the document's split check runs first. Its
                    // rendition is then read under view overrides to decide whether the document
                    // can take part.
                    if (getDocOptionalProperties.GetDocumentsForDocumentSeparation)
                    {
                        DocumentSplitCheck docSplitCheck = new DocumentSplitCheck
                        {
                            DocumentId = doc.ID
                        };
                        new DocumentSeparationModule(_session).CanSplitDocument(docSplitCheck);

                        Rendition defaultRendition;
                        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocuments, DocumentPrivilege.ViewDocumentText }))
                        {
                            defaultRendition = doc.DefaultRenditionOfLatestRevision;
                        }
                        if (defaultRendition != null)
                        {
                            getDocumentResult.IsPDF = defaultRendition.FileTypeID == (long)FileTypes.PDF;
                            // A rendition that is neither a PDF nor convertible to an image is
                            // dropped. IsPDF has already been recorded as false for it.
                            if ((defaultRendition.FileTypeID != (long)FileTypes.PDF && !defaultRendition.FileType.CanConvertToImage))
                            {
                                getDocumentResult.Document = null;
                                return getDocumentResult;
                            }

                            // A PDF that cannot be split is dropped but flags CannotSplitPDF,
                            // which callers fold into the whole list.
                            if (getDocumentResult.IsPDF && !docSplitCheck.CanBeSplit)
                            {
                                getDocumentResult.CannotSplitPDF = true;
                                getDocumentResult.Document = null;
                                return getDocumentResult;
                            }
                        }
                    }
                    if (getDocOptionalProperties.GetPageCount)
                    {
                        // The page count is read under scanning admin and verify client overrides,
                        // so it can be filled in for users who lack those privileges.
                        using (doc.Session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> { ClientPrivilege.ScanningAdmin, ClientPrivilege.ScanningVerify }))
                        {
                            getDocumentResult.Document.PageCount = doc.DefaultRenditionOfLatestRevision.Pages.Count;
                        }
                    }
                    // Unless revision info is suppressed, the name is prefixed with the next
                    // revision number. Example: MaximumRevisionID 2 and name "Invoice" give "[3]
                    // Invoice".
                    string documentName = (!getDocOptionalProperties.SupressRevisionInfo) ? $"[{(doc.MaximumRevisionID + 1).ToString()}] {doc.NameLocalized}" : doc.NameLocalized;
                    getDocumentResult.Document.DocumentName = documentName;

                    // Rescan listings get page add markers, status, keywords and revision options.
                    // All other listings get date, filetype and the optional status, page markers
                    // and chart instead. The two branches exclude each other, so each property is
                    // added at most once.
                    if (getDocOptionalProperties.GetRescanInfo)
                    {
                        StringBuilder bobAddPages = new StringBuilder();
                        int pageIndex = 0;
                        using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocuments, DocumentPrivilege.ViewDocumentText }))
                        {
                            foreach (DocumentPage page in doc.DefaultRenditionOfLatestRevision.Pages)
                            {
                                // Each page that needs pages scanned before or after it
                                // contributes "index:flags|", with both flags combined when both
                                // are set. Example: in three pages where only page 1 has
                                // AddPagesAfter, the string is "1:" followed by the ScanPagesAfter
                                // value and "|".
                                if (page.AddPagesBefore && page.AddPagesAfter)
                                {
                                    bobAddPages.AppendFormat("{0}:{1}|", pageIndex, (int)(PageResultActions.ScanPagesBefore | PageResultActions.ScanPagesAfter));
                                }
                                else if (page.AddPagesBefore)
                                {
                                    bobAddPages.AppendFormat("{0}:{1}|", pageIndex, (int)PageResultActions.ScanPagesBefore);
                                }
                                else if (page.AddPagesAfter)
                                {
                                    bobAddPages.AppendFormat("{0}:{1}|", pageIndex, (int)PageResultActions.ScanPagesAfter);
                                }
                                pageIndex++;
                            }
                        }
                        getDocumentResult.Document.BackingElement.Properties.Add("addPages", bobAddPages);
                        getDocumentResult.Document.BackingElement.Properties.Add("status", (long)doc.Status);
                        // Keywords are serialized with their structure and context, one element
                        // per value or record, as built by getKeywordsWithStructure.
                        getDocumentResult.Document.BackingElement.Properties.Add("keywords", getKeywordsWithStructure(_session, (Core.Document)doc));

                        bool hasRevnote = BatchScan.DocumentHasRevnoteEntry(_session, doc);
                        if (doc.DocumentType.Options.Revisable)
                        {
                            // Revision options are sent only for revisable document types, and
                            // only when the document has a revnote entry and is no longer
                            // Unassigned.
                            if (hasRevnote && doc.Status != DocumentStatus.Unassigned)
                            {
                                Element revisionOptionElement = new Element("docRevProps");
                                revisionOptionElement.Properties.Add("canRevise", true);
                                if (!doc.DocumentType.Options.DisableComments)
                                {
                                    revisionOptionElement.Properties.Add("allowcmnt", (!doc.DocumentType.Options.DisableComments) ? true : false);
                                    revisionOptionElement.Properties.Add("forcecmnt", doc.DocumentType.Options.ForceComment);
                                }
                                getDocumentResult.Document.BackingElement.Properties.Add("dtprops", revisionOptionElement);
                            }
                        }
                    }
                    else
                    {
                        // idate holds the document date as converted by
                        // BelviZaEmptyTime.ToEpochTime.
                        getDocumentResult.Document.BackingElement.Properties.Add("idate", BelviZaEmptyTime.ToEpochTime(doc.DocumentDate));
                        if (getDocOptionalProperties.GetDocumentStatus)
                        {
                            getDocumentResult.Document.BackingElement.Properties.Add("status", (long)doc.Status);
                        }
                        // Page add markers are also sent for rotation or QA listings, in the same
                        // "index:flags|" form as the rescan branch.
                        if (getDocOptionalProperties.GetPageRotationAndFlipValues || getDocOptionalProperties.GetDocumentsForQAReview)
                        {
                            StringBuilder bobAddPages = new StringBuilder();
                            int pageIndex = 0;
                            using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocuments))
                            {
                                foreach (DocumentPage page in doc.DefaultRenditionOfLatestRevision.Pages)
                                {
                                    if (page.AddPagesBefore && page.AddPagesAfter)
                                    {
                                        bobAddPages.AppendFormat("{0}:{1}|", pageIndex, (int)(PageResultActions.ScanPagesBefore | PageResultActions.ScanPagesAfter));
                                    }
                                    else if (page.AddPagesBefore)
                                    {
                                        bobAddPages.AppendFormat("{0}:{1}|", pageIndex, (int)PageResultActions.ScanPagesBefore);
                                    }
                                    else if (page.AddPagesAfter)
                                    {
                                        bobAddPages.AppendFormat("{0}:{1}|", pageIndex, (int)PageResultActions.ScanPagesAfter);
                                    }
                                    pageIndex++;
                                }
                            }
                            getDocumentResult.Document.BackingElement.Properties.Add("addPages", bobAddPages);
                        }
                        using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocuments, DocumentPrivilege.ViewDocumentText }))
                        {
                            getDocumentResult.Document.BackingElement.Properties.Add("filetype", doc.DefaultRenditionOfLatestRevision.FileTypeID);
                        }

                        if (getDocOptionalProperties.GetMedicalRecordDocChart)
                        {
                            getDocumentResult.Document.BackingElement.Properties.Add("docChart", MRMBatchIndexing.GetMedicalRecordDocumentChart(_session, doc.ID));
                        }
                    }
                    // itnum carries the document type ID in every included element.
                    getDocumentResult.Document.BackingElement.Properties.Add("itnum", doc.DocumentTypeID);
                    if (getDocOptionalProperties.GetPageRotationAndFlipValues || getDocOptionalProperties.GetDocumentsForQAReview)
                    {
                        StringBuilder rotationInfo = new StringBuilder();
                        StringBuilder flipInfo = new StringBuilder();
                        int pageIndex = 0;
                        using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocuments))
                        {
                            foreach (DocumentPage page in doc.DefaultRenditionOfLatestRevision.Pages)
                            {
                                // Each page appends "degrees:" and its flip value with a trailing
                                // colon. Example: two pages rotated 0 and 90 give rotationInfo
                                // "0:90:".
                                rotationInfo.AppendFormat("{0}:", GetRotation(page.Rotation));
                                flipInfo.AppendFormat("{0}:", (int)page.Flip);
                                pageIndex++;
                            }
                        }
                        getDocumentResult.Document.BackingElement.Properties.Add("rotationInfo", rotationInfo);
                        getDocumentResult.Document.BackingElement.Properties.Add("flipInfo", flipInfo);
                    }
                    
                    string needsRescanInfo = string.Empty;
                    using (doc.Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewDocuments, DocumentPrivilege.ViewDocumentText }))
                    {
                        // One 0 or 1 per page, joined by colons. Example: three pages where only
                        // the middle one needs rescanning give "0:1:0". A rendition with no pages
                        // gives an empty string, so rescanInfo is omitted.
                        needsRescanInfo = string.Join(":", doc.DefaultRenditionOfLatestRevision.Pages.Select(page => page.NeedsRescan ? 1 : 0));
                    }
                    if (StringUtils.IsNotNullOrEmpty(needsRescanInfo))
                    {
                        getDocumentResult.Document.BackingElement.Properties.Add("rescanInfo", needsRescanInfo);
                    }
                    // The ok flag is added whenever a QA review step with stats is cached for the
                    // session, whichever listing is being built, and is true when the document ID
                    // is in those stats.
                    if (CurrentQAReviewProcess != null && CurrentQAReviewProcess.DocumentsQAReviewStats != null)
                    {
                        getDocumentResult.Document.BackingElement.Properties.Add("ok", CurrentQAReviewProcess.DocumentsQAReviewStats.Contains(doc.ID));   
                    }
                }
            }
            return getDocumentResult;
        }
        
        /// <summary>
        /// Converts rotation flags to degrees by summing the 90 and 180 bits. Example: both set
        /// give 270, neither gives 0. Any other bits are ignored.
        /// </summary>
        private static int GetRotation(PageRotation pageRotation)
        {
            int retVal = 0;
            if ((pageRotation & PageRotation.Rotate90) == PageRotation.Rotate90)
            {
                retVal += 90;
            }
            if ((pageRotation & PageRotation.Rotate180) == PageRotation.Rotate180)
            {
                retVal += 180;
            }
            return retVal;
        }
        
        /// <summary>
        /// Builds the keyword structure of a document's type from its display keyword record types.
        /// The container must be a Core.Document, because its type, keyword records and keywords
        /// are read from the cast result. Single and Sik record types yield flat keyword elements.
        /// SingleKeywordRecord types yield one element per matching record, each holding a nested
        /// "keywords" list.
        /// </summary>
        private static ElementList getKeywordsWithStructure(Core.Session session, Keywords.IKeywordContainer container)
        {
            ElementList keywordRetVal = new ElementList("keywordRecord");
            ICascadingDataSetSupported casDataKeywordSupported = null;
            Core.Document doc = container as Core.Document;

            Keywords.IKeywordTypeContainer typeContainer;
            Core.DocumentType docType = doc.DocumentType;
            typeContainer = docType;
            Meldanix.Common.Core.Keywords.KeywordList keywordList = doc.KeywordRecords.Keywords;
            Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordList = doc.KeywordRecords;
            Meldanix.Common.Core.Keywords.KeywordRecordTypeList displayKeywords = KeywordDisplayUtility.GetDisplayKeywords(docType);
            casDataKeywordSupported = docType;

            foreach (Meldanix.Common.Core.Keywords.KeywordRecordType kwrt in displayKeywords)
            {
                // Each keyword value of a flat type becomes its own element, so a keyword type
                // with two values produces two elements. Sik members are marked with SIKGMember.
                if (kwrt.Type == Keywords.KeywordStorageType.SingleKeyword || kwrt.Type == Keywords.KeywordStorageType.Sik)
                {
                    foreach (Meldanix.Common.Core.Keywords.KeywordType kt in kwrt.KeywordTypes)
                    {
                        bool hasValue = false;
                        foreach (var kw in keywordList.GetKeywordsOfType(kt))
                        {
                            Element keywordElement = _keywordTypeSerializer.CreateElement(kt);
                            if (kwrt.Type == Keywords.KeywordStorageType.Sik)
                            {
                                keywordElement.SetProperty("SIKGMember", true);
                            }
                            addContextInformationToKeywordTypeElement(session, keywordElement, kt, typeContainer, casDataKeywordSupported, ContainerType.Workflow);
                            keywordElement.SetProperty("Value", kw.GetLocalizedString());
                            keywordElement.SetProperty("CurrencyFormat", kw.CurrencyFormatID);
                            keywordRetVal.Add(keywordElement);
                            hasValue = true;
                        }

                        // A keyword type with no value still produces one element with an empty
                        // Value, so the client can show an empty field.
                        if (!hasValue)
                        {
                            Element keywordElement = _keywordTypeSerializer.CreateElement(kt);
                            if (kwrt.Type == Keywords.KeywordStorageType.Sik)
                            {
                                keywordElement.SetProperty("SIKGMember", true);
                            }
                            addContextInformationToKeywordTypeElement(session, keywordElement, kt, typeContainer, casDataKeywordSupported, ContainerType.Workflow);
                            keywordElement.SetProperty("Value", string.Empty);
                            keywordRetVal.Add(keywordElement);
                        }
                    }
                }
                else if (kwrt.Type == Keywords.KeywordStorageType.SingleKeywordRecord)
                {
                    // Each record of this type becomes an element whose ID is the record's own ID.
                    // Its nested list holds the record's actual keywords with their values.
                    bool hasRecord = false;
                    foreach (Meldanix.Common.Core.Keywords.KeywordRecord kr in keywordRecordList)
                    {
                        if (kr.KeywordRecordTypeID == kwrt.ID)
                        {
                            hasRecord = true;
                            Element keywordElement = _keywordRecordTypeSerializer.CreateElement(kwrt);
                            keywordElement.SetProperty("ID", kr.ID);
                            ElementList values = new ElementList("Keywords");

                            foreach (Meldanix.Common.Core.Keywords.Keyword kw in kr.Keywords)
                            {
                                Meldanix.Common.Core.Keywords.KeywordType keywordType = kw.KeywordType;
                                Element kwElement = _keywordTypeSerializer.CreateElement(keywordType);
                                addContextInformationToKeywordTypeElement(session, kwElement, keywordType, typeContainer, casDataKeywordSupported, ContainerType.Workflow);
                                kwElement.SetProperty("Value", kw.GetLocalizedString());
                                kwElement.SetProperty("CurrencyFormat", kw.CurrencyFormatID);
                                values.Add(kwElement);
                            }
                            keywordElement.SetProperty("keywords", values);
                            keywordRetVal.Add(keywordElement);
                        }
                    }

                    // With no record of this type, a template element without an ID is sent. It
                    // lists the record type's keyword types with context information but no Value.
                    if (!hasRecord)
                    {
                        Element keywordElement = _keywordRecordTypeSerializer.CreateElement(kwrt);
                        ElementList values = new ElementList("Keywords");

                        foreach (Meldanix.Common.Core.Keywords.KeywordType kt in kwrt.KeywordTypes)
                        {
                            Element kwElement = _keywordTypeSerializer.CreateElement(kt);
                            addContextInformationToKeywordTypeElement(session, kwElement, kt, typeContainer, casDataKeywordSupported, ContainerType.Workflow);
                            values.Add(kwElement);
                        }

                        keywordElement.SetProperty("keywords", values);
                        keywordRetVal.Add(keywordElement);
                    }
                }
            }

            return keywordRetVal;
        }
        
        /// <summary>
        /// Forwards the supporter's cascading data set infos, or null when there is no supporter,
        /// to the overload that writes the properties.
        /// </summary>
        private static void addContextInformationToKeywordTypeElement(Meldanix.Core.Session session, Element targetElement, Meldanix.Common.Core.Keywords.KeywordType kt, Keywords.IKeywordTypeContainer typeId, ICascadingDataSetSupported supporter, ContainerType container)
        {
            addContextInformationToKeywordTypeElement(session, targetElement, kt, typeId, supporter?.CascadingDataSetInfos, container);
        }

        /// <summary>
        /// Adds the per-session properties the serializer cannot supply: required-for-retrieval and
        /// required-for-archival flags, hidden and read-only states from the container, the default
        /// value, and the cascading data set ID. The default value is computed against the
        /// container only when it is a Core.DocumentType, and against null otherwise.
        /// </summary>
        private static void addContextInformationToKeywordTypeElement(Core.Session session, Element targetElement, Meldanix.Common.Core.Keywords.KeywordType kt, Keywords.IKeywordTypeContainer typeId, IEnumerable<CascadingDataSetInfo> cdsInfo, ContainerType container)
        {
            targetElement.SetProperty("requiredForRetrieval", isRequiredForRetrieval(kt, typeId, container));
            targetElement.SetProperty("requiredForArchival", isRequiredForArchival(kt, typeId, container));
            targetElement.SetProperty("Hidden", typeId.IsHidden(session, kt));
            targetElement.SetProperty("ReadOnly", typeId.IsReadOnly(session, kt));
            Core.DocumentType docType = typeId as Core.DocumentType;
            targetElement.SetProperty("DefaultValue", kt.DefaultValue(session, docType));
            targetElement.SetProperty("CascadingDataSetID", cdsInfo.GetCascadingDataSetID(kt));
        }

        /// <summary>
        /// Both required checks cast the container to Core.DocumentType, which gives null for other
        /// containers, and ask the keyword type. The container kind is not consulted.
        /// </summary>
        private static bool isRequiredForRetrieval(Meldanix.Common.Core.Keywords.KeywordType kt, Keywords.IKeywordTypeContainer typeContainer, ContainerType container)
        {
            Core.DocumentType docType = typeContainer as Core.DocumentType;
            return kt.RequiredForRetrieval(docType);
        }

        private static bool isRequiredForArchival(Meldanix.Common.Core.Keywords.KeywordType kt, Keywords.IKeywordTypeContainer typeContainer, ContainerType container)
        {
            Core.DocumentType docType = typeContainer as Core.DocumentType;
            return kt.RequiredForArchival(docType);
        }
        
        /// <summary>
        /// True only for QA review listings of a Routed or InIPRReview batch whose scan queue does
        /// not have EnableAnnotateExported set in its fifth flag set. A batch without a scan queue
        /// gives false.
        /// </summary>
        private static bool ShouldExcludeAlreadyReviewedDocs(Core.Batch.BatchScan batch, GetDocumentOptionalProperties getDocOptionalProperties)
        {
            if (getDocOptionalProperties.GetDocumentsForQAReview && (batch.Status == BatchStatus.Routed || batch.Status == BatchStatus.InIPRReview) && batch.ScanQueue != null)
            {
                return !FlagUtility.IsFlagSet((ScanFlags5)batch.ScanQueue.RawScanFlags5, ScanFlags5.EnableAnnotateExported);
            }
            return false;
        }
        
        /// <summary>
        /// Returns the batch of the cached step for the given type, or null when the type is None,
        /// unmatched, or has no cached step. Unlike getCurrentProcessByType, this also covers
        /// document review.
        /// </summary>
        private Core.Batch.BatchScan getCurrentProcessBatch(ManualProcess processType = ManualProcess.None)
        {
            switch (processType)
            {
                case ManualProcess.Index:
                    if (CurrentIndexProcess != null)
                    {
                        return CurrentIndexProcess.Batch;
                    }
                    break;
                case ManualProcess.QAReview:
                    if (CurrentQAReviewProcess != null)
                    {
                        return CurrentQAReviewProcess.Batch;
                    }
                    break;
                case ManualProcess.Rescan:
                    if (CurrentRescanProcess != null)
                    {
                        return CurrentRescanProcess.Batch;
                    }
                    break;
                case ManualProcess.ImageQualityReview:
                    if (CurrentImageQualityReviewProcess != null)
                    {
                        return CurrentImageQualityReviewProcess.Batch;
                    }
                    break;
                case ManualProcess.DocumentSeparation:
                    if (CurrentDocumentSeparationProcess != null)
                    {
                        return CurrentDocumentSeparationProcess.Batch;
                    }
                    break;
                case ManualProcess.DocumentPreparation:
                    if (CurrentDocPrepProcess != null)
                    {
                        return CurrentDocPrepProcess.Batch;
                    }
                    break;
                case ManualProcess.DocumentReview:
                    if (CurrentDocumentReviewProcess != null)
                    {
                        return CurrentDocumentReviewProcess.Batch;
                    }
                    break;
            }
            return null;
        }
    }
}
