using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Scanning.DocumentImagingLayout;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Public.Generic;
using FenteLor;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Canvas.Services.BatchScanningIndexing;

/// <summary>
/// <para type="description">Service class for processing QA Review requests from the Canvas client</para>
/// </summary>
[ServiceClass(typeof(CanvasProvider), @"Core\QAReviewProcess")]
class QAReviewProcessService : ServiceClassBase
{
    /// <summary>
    /// This web method ends the Image Quality process.  Images will be resorted and then re-presented to the user.
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="transition">Indicates if the batch should be transitioned after the image process has completed</param>
    /// <param name="rescanInfo">A set of documents with page sets that may be marked for rescan loadpages</param>
    /// <returns>The status that the batch is transitioned to if transition is set to true.</returns>
    [ServiceMethod("StopQAImageQualityReview")]
    [ServiceParameter("batchnum", false, ServiceParameterDirection.In)]
    [ServiceParameter("rescanInfo", true, ServiceParameterDirection.In)]
    [ServiceParameter("transition", false, ServiceParameterDirection.In)]
    [ServiceParameter("documentCount", false, ServiceParameterDirection.In)]
    [ServiceParameter("pageCount", false, ServiceParameterDirection.In)]
    [ServiceParameter("autoScrollState", false, ServiceParameterDirection.In)]
    [ServiceParameter("autoScrollDelay", false, ServiceParameterDirection.In)]
    [ServiceParameter("batchStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void EndQAImageQualityReview()
    {
        var transition = GetRequestProperty("transition", false);
        var rescanInfo = GetRequestElementList("rescanInfo");
        var docCount = GetRequestProperty("documentCount", (long)0);
        var pageCount = GetRequestProperty("pageCount", (long) 0);

        var processHelper = new ProcessServiceHelper(Session);
        processHelper.StopProcess(ManualProcess.ImageQualityReview, rescanInfo, docCount, pageCount);
        // The returned status reflects a transition only when "transition" is true.
        SoaResponse.AddParameter("batchStatus", processHelper.CloseAndTransitionProcess(ManualProcess.ImageQualityReview, transition));
        // Auto-scroll preferences are saved after the close and transition, with defaults of state
        // 0 and delay 5.
        long autoScrollState = Convert.ToInt64(GetRequestProperty("autoScrollState", (long) 0));
        long autoScrollDelay = Convert.ToInt64(GetRequestProperty("autoScrollDelay", (long) 5));

        SaveQAProcessAutoScrollDetails(autoScrollState, autoScrollDelay);
    }

    /// <summary>
    /// This web method gets the documents for the Image Quality process.  
    /// Each document will have the flag indicating if they have pages marked for rescan.
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="statusStepID">The stepID of the action that was invoked to start the QA Image Quality process.</param>
    /// <param name="rescan">Indicates if the Image Quality Process is the QA Image Quality or Rescan Resolution process.</param>
    [ServiceMethod("GetDocumentsForQAImageQualityProcess")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
    [ServiceParameter("rescan", false, ServiceParameterDirection.In)]
    [ServiceParameter("isLocked", false, ServiceParameterDirection.Out)]
    [ServiceParameter("documents", false, ServiceParameterDirection.Out)]
    [ServiceParameter("autoScrollState", false, ServiceParameterDirection.Out)]
    [ServiceParameter("autoScrollDelay", false, ServiceParameterDirection.Out)]
    [ServiceParameter("qaRescanIncomplete", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void GetDocumentsForQAImageQualityProcess()
    {
        long batchID = GetRequestProperty("batchnum", (long)0);

        BatchScan? batch = BatchScan.FromID(Session, batchID);
        if (batch != null)
        {
            GetDocumentOptionalProperties getDocumentsOptionalParams = new GetDocumentOptionalProperties();

            getDocumentsOptionalParams.GetImagesOnly = true;
            getDocumentsOptionalParams.OverrideSecurityOnAllDocuments = true;
            getDocumentsOptionalParams.GetPageCount = true;
            getDocumentsOptionalParams.GetRescanInfo = true;
            getDocumentsOptionalParams.GetSystemDocuments = false;
            long documentStatusStepID = GetRequestProperty("statusStepID", (long)0);
            bool rescan = GetRequestProperty("rescan", false);

            ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
            GetDocumentsResult result = processHelper.GetDocumentsByBatch(
                getDocumentsOptionalParams,
                rescan ? ManualProcess.Rescan : ManualProcess.ImageQualityReview,
                (long)0,
                -1);

            SoaResponse.AddParameter("documents", result.DocumentList);
            // Auto-scroll values are returned only for QaImageQuality, and "qaRescanIncomplete"
            // only for QaRescanResolution. Other statuses get the documents alone, with no audit
            // entry.
            if (batch.Status == BatchStatus.QaImageQuality)
            {
                SoaResponse.AddParameter("autoScrollState", QAReviewProcess.GetAutoScrollState(Session));
                SoaResponse.AddParameter("autoScrollDelay", QAReviewProcess.GetAutoScrollDelay(Session));
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.QaImgQualPlaced_bt);
            }
            else if (batch.Status == BatchStatus.QaRescanResolution)
            {
                SoaResponse.AddParameter("qaRescanIncomplete", batch.QaRescanIncomplete);
                ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.QaRescanResOpen_bt);
            }
        }
    }

    /// <summary>
    /// Toggles flag of whether a page is marked for rescan for the specified document
    /// </summary>
    /// <param name="docID">The ID for the document to toggle the rescan info on.</param>
    /// <param name="pageID">The ID for the page to toggle the rescan info on.</param>
    [ServiceMethod("TogglePageRescanInfo")]
    [ServiceParameter("docID", true, ServiceParameterDirection.In)]
    [ServiceParameter("pageID", true, ServiceParameterDirection.In)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void TogglePageRescanInfo()
    {
        long docID = GetRequestProperty("docID", (long)0);
        // The default of -1 rejects a missing page, while page 0 is accepted as valid.
        long pageID = GetRequestProperty("pageID", (long)-1);

        if (docID > 0 && pageID >= 0)
        {        
            ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
            if (processHelper.CurrentRescanProcess != null)
            {
                processHelper.CurrentRescanProcess.ToggleRescanInformation(docID, pageID);
            }
        }
    }


    /// <summary>
    /// Indicates that the user is beginning and operation for the specified document.  Prepares the document to be operated on
    /// and saves off any rescan information to be used later to log info.
    /// </summary>
    /// <param name="docID">The ID for the document that the user is beginning an operation on.</param>
    [ServiceMethod("InitializeOperationsForQARescan")]
    [ServiceParameter("docID", true, ServiceParameterDirection.In)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void InitializeOperationsForQARescan()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
        RescanProcess rescanProcess = processHelper.CurrentRescanProcess;
        if (rescanProcess != null)
        {
            long docID = GetRequestProperty("docID", (long)0);
            // Preprepare current rescan document only if it's actually in the rescan process
            if (docID > 0 && rescanProcess.IsDocumentInRescanProcess(docID))
            {
                rescanProcess.SetDocumentForLogging(docID);
            }
        }
    }


    /// <summary>
    /// Indicates that the user is cancelling an operation on the specified document.  Resets the document
    /// to a stable state and removes the saved off rescan information that was to be used later for logging info.
    /// </summary>
    /// <param name="docID">The ID for the document that the user is cancelling an operation on.</param>
    [ServiceMethod("CancelOperationsForQARescan")]
    [ServiceParameter("docID", true, ServiceParameterDirection.In)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void CancelOperationsForQARescan()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
        RescanProcess rescanProcess = processHelper.CurrentRescanProcess;
        if (rescanProcess != null)
        {
            long docID = GetRequestProperty("docID", (long)0);
            // Reset current rescan document only if it's actually in the rescan process
            if (docID > 0 && rescanProcess.IsDocumentInRescanProcess(docID))
            {
                rescanProcess.ResetDocumentForLogging(docID);
            }
        }
    }


    /// <summary>
    /// This web method ends the QA Review process after the Image Quality Review has been completed.  Checks for if any pages are left marked for rescan and transitions 
    /// the batch appropriately.  Transitions Batch to Indexing if no pages are marked for rescan otherwise returns the batch to the Indexing Manual Review
    /// Otherwise the QA Review process is 
    /// exited and the batch transitioned to Completed if there are no incomplete indexing exceptions and to Exceptions if there are indexing exceptions.
    /// The batch process screen will remain visible during exception indexing and the final transition to completed will be made after the exceptions are resolved, 
    /// if there are any.
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="transition">True if the batch should be transitioned afterwards, false otherwise.</param>
    /// <param name="anyrescan">Flag indicating if any pages are marked for rescan.  If this is true then the rescanPageCount must be 1</param>
    /// <param name="rescannedPageCount">The number of pages marked for rescan</param>
    /// <param name="modifiedDocs">The modified documents to save off as the rescan info</param>
    /// <returns>The status that the batch is transitioned to if transition is set to true.</returns>
    [ServiceMethod("StopQARescan")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("transition", false, ServiceParameterDirection.In)]
    [ServiceParameter("anyrescan", false, ServiceParameterDirection.In)]
    [ServiceParameter("rescannedPageCount", false, ServiceParameterDirection.In)]
    [ServiceParameter("modifiedDocs", false, ServiceParameterDirection.In)]
    [ServiceParameter("batchStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void StopQARescan()
    {
        // Batch query security is overridden so the lookup still finds the batch after QA has
        // changed its state or ownership. If the lookup failed, the guard below would silently
        // skip the stop.
        using (Session.Security.OverrideBatchQuerySecurityChecks())
        {
            BatchScan batch = BatchScan.FromID(Session, GetRequestProperty("batchnum", (long)0));

            ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
        
            // Make sure the current rescan process is set and that we're not trying to stop 
            // a rescan process on a batch that has already been transitioned and unlocked.
            if (processHelper.CurrentRescanProcess != null && processHelper.CurrentRescanProcess.Batch != null && batch != null && processHelper.CurrentRescanProcess.Batch.ID == batch.ID)
            {
                long rescanPageCount = GetRequestProperty("rescannedPageCount", (long)0);
                if (GetRequestProperty("anyrescan", false))
                {
                    // A positive "anyrescan" flag overrides the supplied count with 1. Downstream
                    // only needs to know whether any page is still marked, not how many, so the
                    // client's count is discarded in that case.
                    rescanPageCount = 1;
                }

                bool transition = GetRequestProperty("transition", false);
                List<long> docIdList = GetDocIdListFromElementList(GetRequestElementList("modifiedDocs"));
                
                // The process is stopped before it is closed and transitioned. The close step
                // relies on the stopped state, so reversing the two calls would transition a
                // still-running process.
                processHelper.StopProcess(ManualProcess.Rescan, null, (long)0, (long)0);
                SoaResponse.AddParameter("batchStatus", processHelper.CloseAndTransitionProcess(ManualProcess.Rescan, transition, false, rescanPageCount, docIdList, false));
            }
        }
    }

    /// <summary>
    /// This web method attempts to end the rescan process and transition the batch appropriately.  Transitions Batch to Indexing if no pages are marked for rescan
    /// otherwise returns the batch to QA Review.  This is the final phase in the QA Review stage
    /// after Rescan and no indexing exceptions have been completed.  The QA Review process is exited and the batch 
    /// transitioned to Completed if there are no incomplete indexing exceptions or Exceptions if there are indexing exceptions.  The batch process screen will remain
    /// visible during exception indexing and the final transition to completed will be made after the exceptions are resolved, if there are any.  
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="rescannedPageCount">The number of pages marked for rescan</param>
    /// <param name="markedPages">The pages marked for rescan</param>
    /// <param name="modifiedDocs">The modified documents to save off as the rescan info</param>
    /// <returns>The status that the batch is transitioned to.</returns>    
    [ServiceMethod("UnmarkPagesForRescanAndTransitionBatch")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("rescannedPageCount", false, ServiceParameterDirection.In)]
    [ServiceParameter("markedPages", true, ServiceParameterDirection.In)]
    [ServiceParameter("modifiedDocs", false, ServiceParameterDirection.In)]
    [ServiceParameter("batchStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void UnmarkPagesForRescanAndTransitionBatch()
    {
        long batchID = Convert.ToInt64(GetRequestProperty("batchnum", (long)0));

        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
        // Make sure the current rescan process is set (or not).
        if (processHelper.CurrentRescanProcess != null)
        {
            // Rescan marks are cleared before the process is closed, so the transition below sees
            // the pages as unmarked. If the batch no longer exists, the marks are still removed
            // but no batch status is returned.
            processHelper.CurrentRescanProcess.RemoveRescanMarkOnPages(GetRequestElementList("markedPages"), batchID);

            long rescanPageCount = GetRequestProperty("rescannedPageCount", (long)0);

            // make sure batch has not already been transitioned out of QaRescan state
            using (Session.Security.OverrideBatchQuerySecurityChecks())
            {
                // A null result means the batch has already left the rescan state or is gone. In
                // that case no "batchStatus" is added to the response.
                if (BatchScan.FromID(Session, batchID) != null)
                {
                    List<long> docIdList = GetDocIdListFromElementList(GetRequestElementList("modifiedDocs"));
                    processHelper.StopProcess(ManualProcess.Rescan, null, (long)0, (long)0);
                    // The transition flag is always true here, unlike StopQARescan, where the
                    // client chooses it.
                    SoaResponse.AddParameter("batchStatus", processHelper.CloseAndTransitionProcess(ManualProcess.Rescan, true, false, rescanPageCount, docIdList, false));
                }
            }
        }
    }

    /// <summary>
    /// This web method is invoked if there are some documents that need to be routed to rescan resolution.  This will create a new batch in rescan resolution with those 
    /// select documets and move the current batch to the rescan resolution status.
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="docIDs">The documents IDs to route to the rescan resolution batch</param>
    /// <returns>The status that the batch is transitioned to.</returns>    
    [ServiceMethod("MarkQARescanDocumentForManagerResolution")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("docIDs", true, ServiceParameterDirection.In)]
    [ServiceParameter("batchStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void MarkQARescanDocumentForManagerResolution()
    {
        long batchID = GetRequestProperty("batchnum", (long)0);

        BatchScan? batch = BatchScan.FromID(Session, batchID);
        if (batch != null)
        {
            List<long> docIDList = new List<long>();

            string docIDsStr = GetRequestProperty("docIDs", string.Empty);

            // The ID list accepts comma-separated values; an empty string yields an empty list.
            // long.TryParse accepts surrounding whitespace and skips anything else, so "12,
            // 7,x,,9" becomes [12, 7, 9].
            if (docIDsStr != string.Empty)
            {
                string[] docIDs = docIDsStr.Split(',');

                foreach (string docID in docIDs)
                {
                    long docIDLong = -1;
                    if (long.TryParse(docID, out docIDLong))
                    {
                        docIDList.Add(docIDLong);
                    }
                }
            }

            // The order is: move the selected documents out, attempt the status change, then
            // release the exclusive lock. The lock is held until both changes are made.
            batch.MoveFromQARescanToManagerResolution(docIDList);
            
            // This is only an attempt, so the status sent back below may still be the original one
            // if the change is refused.
            ScanProcessManager.TryTransitionBatchToStatus(Session, batch, BatchStatus.Rescan);

            batch.TryUnlock(LockType.Exclusive);

            SoaResponse.AddParameter("batchStatus", batch.Status);
        }
    }

    /// <summary>
    /// This web method is invoked if there are some documents that need to be routed to QA Review.  This will create a new batch in QA Review.  <br />
    /// If all documents are to be sent back to QA then it will simply be transitioned  back to QA Review.
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="docIDs">The documents IDs to route to the rescan resolution batch</param>
    /// <returns>The status that the batch is transitioned to.</returns>    
    [ServiceMethod("MoveRescanBatchToQAReview")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("docIDs", true, ServiceParameterDirection.In)]
    [ServiceParameter("batchStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void MoveRescanBatchToQAReview()
    {
        long batchID = GetRequestProperty("batchnum", (long)0);

        BatchScan? batch = BatchScan.FromID(Session, batchID);
        if (batch != null)
        {
            List<long> docIDList = new List<long>();

            string docIDsStr = GetRequestProperty("docIDs", string.Empty);

            if (docIDsStr != string.Empty)
            {
                string[] docIDs = docIDsStr.Split(',');

                foreach (string docID in docIDs)
                {
                    long docIDLong = -1;
                    if (long.TryParse(docID, out docIDLong))
                    {
                        docIDList.Add(docIDLong);
                    }
                }
            }

            batch.MoveFromQARescanToQAReview(docIDList);

            // The batch is forced back to QA Review rather than attempted, so the returned status
            // is QualityAssuranceReview whenever a batch was found.
            ScanProcessManager.ForceBatchToStatus(Session, batch, BatchStatus.QualityAssuranceReview);

            // The exclusive lock is released only after the status change, so no other user can
            // pick up the batch halfway through.
            batch.TryUnlock(LockType.Exclusive);

            SoaResponse.AddParameter("batchStatus", batch.Status);
        }
    }

    /// <summary>
    /// Checks if the list of documents are allowed to be operated on.
    /// Used before the client submits requests to operate on each of the documents, such as Doc Sep, QA or Rescan.  The client relies on
    /// a SOAEngineServerException to trap for this condition and remove them.  Checking as a batch saves extra calls to the server
    /// and its handling is a bit cleaner.
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="docIDs">The documents IDs to check</param>
    /// <param name="review">False if we're checking for a rescan operation, true otherwise.</param>
    /// <param name="success">True if all the documents are in valid state for these operations, false otherwise</param>    
    [ServiceMethod("CheckTransitionDocumentStatuses")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("docIDs", true, ServiceParameterDirection.In)]
    [ServiceParameter("review", true, ServiceParameterDirection.In)]
    [ServiceParameter("success", true, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void CheckTransitionDocumentStatuses()
    {
        long batchID = GetRequestProperty("batchnum", (long)0);
        
        // Success stays true when the batch ID is not positive or the batch is not found. Only a
        // found batch can report a failure.
        bool success = true;
        // "review" defaults to true, so a request that omits it is checked as a review operation
        // rather than a rescan.
        bool review = GetRequestProperty("review", true);

        if (batchID > 0)
        {
            BatchScan? batch = BatchScan.FromID(Session, batchID);
            if (batch != null)
            {
                List<long> docIDList = new List<long>();

                string docIDsStr = GetRequestProperty("docIDs", string.Empty);

                if (docIDsStr != string.Empty)
                {
                    string[] docIDs = docIDsStr.Split(',');

                    foreach (string docID in docIDs)
                    {
                        long docIDLong = -1;
                        if (long.TryParse(docID, out docIDLong))
                        {
                            docIDList.Add(docIDLong);
                        }
                    }
                }

                success = batch.CheckDocumentStatusesForQARescan(review, docIDList);
            }
        }

        SoaResponse.AddParameter("success", success);
    }


#region QA Review

    /// <summary>
    /// Updates flag of whether a document has the addpage control flag
    /// </summary>
    /// <param name="docID">The ID for the document to toggle the rescan info on.</param>
    /// <param name="updates">The list of updates to add or remove from the itemdata</param>
    /// <param name="addPages">Indicates the append target which will be added to the itemdata</param>
    [ServiceMethod("UpdateAddPageFlag")]
    [ServiceParameter("docID", true, ServiceParameterDirection.In)]
    [ServiceParameter("updates", true, ServiceParameterDirection.In)]
    [ServiceParameter("addPages", false, ServiceParameterDirection.In)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void UpdateAddPageFlag()
    {
        long docID = GetRequestProperty("docID", (long)0);

        if (docID > 0)
        {
            string updates = GetRequestProperty("updates", string.Empty);
            long addPageID = GetRequestProperty("addPages", (long)0);
            // Updates are separated by '|'. An empty "updates" value produces a single empty
            // entry, not an empty array.
            string[] updateStrs = updates.Split('|');

            ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
            if (processHelper.CurrentQAReviewProcess != null)
            {
                // With an active QA process the flags go through that process. Otherwise the
                // document's own batch is loaded and the static setter is used.
                processHelper.CurrentQAReviewProcess.TrySetDocumentAddPageFlags(Session, docID, updateStrs, addPageID, processHelper.CurrentRescanProcess == null);
            }
            else
            {
                var document = Document.FromID(Session, docID);
                if (document != null && document.BatchID > 0)
                {
                    var batch = BatchScan.FromID(Session, document.BatchID);
                    if(batch != null)
                        QAReviewProcess.SetDocumentAddPageFlags(Session, batch, document, updateStrs, addPageID, processHelper?.CurrentRescanProcess == null);
                }
            }
        }
    }


    /// <summary>
    /// Gets the documents for the specified batch id in the summary order: 
    ///     "Documents in review first, then summary order by document id"
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="statusStepID">The step ID of the transition that initiated the process.</param>
    [ServiceMethod("GetDocumentsForQAReview")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
    [ServiceParameter("documents", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void GetDocumentsForQAReview()
    {
        long batchID = GetRequestProperty("batchnum", (long)0);

        BatchScan? batch = BatchScan.FromID(Session, batchID);
        if (batch != null)
        {
            GetDocumentOptionalProperties getDocumentsOptionalParams = new GetDocumentOptionalProperties();
            getDocumentsOptionalParams.GetImagesOnly = false;
            getDocumentsOptionalParams.OverrideSecurityOnAllDocuments = true;
            getDocumentsOptionalParams.GetDocumentsForQAReview = true;
            getDocumentsOptionalParams.GetMedicalRecordDocChart = false;
            getDocumentsOptionalParams.GetPageCount = true;
            getDocumentsOptionalParams.GetDocumentStatus = true;
            getDocumentsOptionalParams.SupressRevisionInfo = true;
            getDocumentsOptionalParams.GetSystemDocuments = false;
            // Re-index documents are requested only while the batch is in one of the two QA
            // re-indexing statuses.
            getDocumentsOptionalParams.GetQaReIndexDocuments = batch.Status == BatchStatus.QaReIndexing || batch.Status == BatchStatus.QaReIndexExceptionsInProgress;

            ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
            // A QA process is started here if none exists, so the document fetch below has a
            // process to scope it. An existing process is reused, and its step ID is kept.
            if (processHelper.CurrentQAReviewProcess == null)
            {
                long documentStatusStepID = GetRequestProperty("statusStepID", (long)0);
                processHelper.StartProcess(ManualProcess.QAReview, batch, documentStatusStepID);
            }

            GetDocumentsResult result = processHelper.GetDocumentsByBatch(
                getDocumentsOptionalParams,
                ManualProcess.QAReview,
                (long)0,
                -1);

            SoaResponse.AddParameter("documents", result.DocumentList);
        }
    }


    /// <summary>
    /// This web method starts the QA Review process
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="statusStepID">The ID of the process link that was selected in order to start the QA Review.</param>
    /// <param name="isLocked">Returns true if the task was successfully launched/locked, false otherwise</param>    
    [ServiceMethod("StartQAReview")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
    [ServiceParameter("batchStatusOfQaRequest", false, ServiceParameterDirection.In)]
    [ServiceParameter("isLocked", false, ServiceParameterDirection.Out)]
    [ServiceParameter("autoScrollState", false, ServiceParameterDirection.Out)]
    [ServiceParameter("autoScrollDelay", false, ServiceParameterDirection.Out)]
    [ServiceParameter("indexerNotAllowedReview", false, ServiceParameterDirection.Out)]
    [ServiceParameter("isValidStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void StartQAReview()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
        //
        // Stop any pending/outstanding QA review process.
        //
        processHelper.StopProcess(ManualProcess.QAReview, null, (long)0, (long)0);

        processHelper.CloseAndTransitionProcess(ManualProcess.QAReview, false, false, 0, null);

        long batchID = GetRequestProperty("batchnum", (long)0);
        BatchScan? batch = BatchScan.FromID(Session, batchID);
        if (batch != null)
        {
            //Check if the current user is the indexer (or scanner) on any of the documents in the batch.
            if (QAReviewProcess.IsCurrentUserAllowedToQAReviewTheSpecifiedBatch(batch, Session))
            {
                // When the client omits "batchStatusOfQaRequest", BatchStatus.Unassigned is
                // passed.
                var batchStatusOfQaRequest = (BatchStatus)Convert.ToInt64(GetRequestProperty("batchStatusOfQaRequest", Convert.ToInt64(BatchStatus.Unassigned)));
                bool isLocked = processHelper.StartProcess(ManualProcess.QAReview, batch, GetRequestProperty("statusStepID", (long)0), batchStatusOfQaRequest);

                //If the current user has already started a QA process, the start process call would exit without changing the state of the action manager.
                //Add these parameters to the SOA response even in this case.
                if (!isLocked && processHelper.CurrentQAReviewProcess != null && processHelper.CurrentQAReviewProcess.IsQAReview())
                {
                    SoaResponse.AddParameter("autoScrollState", processHelper.CurrentQAReviewProcess.GetQAProcessAutoScrollState());
                    SoaResponse.AddParameter("autoScrollDelay", processHelper.CurrentQAReviewProcess.GetQAProcessAutoScrollDelay());
                }
                
                SoaResponse.AddParameter("isLocked", isLocked);
                if (processHelper.CurrentQAReviewProcess != null)
                {
                    SoaResponse.AddParameter("isValidStatus", processHelper.CurrentQAReviewProcess.IsValidStatus(BatchDocumentAction.QAReview));
                }
                if (batch.Status == BatchStatus.Rescan)
                {
                    // The audit action depends on the batch status at open time. Rescan, QA
                    // re-indexing and everything else each log a different entry.
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.QaOpen_bt);
                }
                else if (batch.Status == BatchStatus.QaReIndexing)
                {
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.QaReindexOpen_bt);
                }
                else
                {
                    ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.QaIrQaOpen_bt);
                }
            }
            else
                SoaResponse.AddParameter("indexerNotAllowedReview", true);           
        }
    }


    /// <summary>
    /// This web method starts the Image Quality Review process
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="statusStepID">The ID of the process link that was selected in order to start the Image Quality Review.</param>
    /// <param name="evals">An element list of rows defining the indexers on the batch</param>
    /// <param name="isLocked">Returns true if the task was successfully launched/locked, false otherwise</param>
    [ServiceMethod("StartImageQualityReview")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
    [ServiceParameter("evals", false, ServiceParameterDirection.Out)]
    [ServiceParameter("isLocked", false, ServiceParameterDirection.Out)]
    [ServiceParameter("isValidStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void StartImageQualityReview()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
        
        //
        // Stop any pending/outstanding image quality process.
        //
        processHelper.StopProcess(ManualProcess.ImageQualityReview, null, (long)0, (long)0);

        processHelper.CloseAndTransitionProcess(ManualProcess.ImageQualityReview, false, false, 0, null);
        
        long documentStatusStepID = GetRequestProperty("statusStepID", (long)0);
        bool isLocked = processHelper.StartProcess(ManualProcess.ImageQualityReview, GetRequestProperty("batchnum", (long)0), documentStatusStepID);
        SoaResponse.AddParameter("isLocked", isLocked);
        if (processHelper.CurrentImageQualityReviewProcess != null)
        {
            SoaResponse.AddParameter("isValidStatus", processHelper.CurrentImageQualityReviewProcess.IsValidStatus(BatchDocumentAction.ImageQualityReview));
        }

        // Evaluators can only be listed for a known step, so "evals" is omitted when no positive
        // step ID is supplied.
        if (documentStatusStepID > 0)
        {
            SoaResponse.AddParameter("evals", processHelper.GetEvaluators(ManualProcess.ImageQualityReview, documentStatusStepID));
        }
    }
    
    /// <summary>
    /// This web method starts the rescan process
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="statusStepID">The ID of the process link that was selected in order to start the rescan resolution.</param>
    /// <param name="evals">An element list of rows defining the indexers on the batch</param>
    /// <param name="isLocked">Returns true if the task was successfully launched/locked, false otherwise</param>
    /// <param name="isValidStatus">Returns true is the batch is in an appropriate state to perform an operation. False otherwise.</param>
    [ServiceMethod("StartRescan")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
    [ServiceParameter("evals", false, ServiceParameterDirection.Out)]
    [ServiceParameter("isLocked", false, ServiceParameterDirection.Out)]
    [ServiceParameter("isValidStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void StartRescan()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);

        //
        // Stop any pending/outstanding rescan process.
        //
        processHelper.StopProcess(ManualProcess.Rescan, null, (long)0, (long)0);

        processHelper.CloseAndTransitionProcess(ManualProcess.Rescan, false, false, 0, null);

        long documentStatusStepID = GetRequestProperty("statusStepID", (long)0);
        bool isLocked = processHelper.StartProcess(ManualProcess.Rescan, GetRequestProperty("batchnum", (long)0), documentStatusStepID);
        SoaResponse.AddParameter("isLocked", isLocked);
        if (processHelper.CurrentRescanProcess != null)
        {
            SoaResponse.AddParameter("isValidStatus", processHelper.CurrentRescanProcess.IsValidStatus(BatchDocumentAction.Rescan));
        }

        if (documentStatusStepID > 0)
        {
            SoaResponse.AddParameter("evals", processHelper.GetEvaluators(ManualProcess.Rescan, documentStatusStepID));
        }
    }

    /// <summary>
    /// This web method performs the change requested during QA Review
    /// </summary>
    /// <param name="batchnum">The batch ID</param>
    /// <param name="statusStepID">Null in most cases, the ID of the process link selected to begin the process. 
    /// Not necessary unless the task was not already locked (i.e., not started).</param>
    /// <param name="behaviors">The request behaviors element to service. A generic element that uses a nameset to identify the properties requried for each operation.</param>
    [ServiceMethod("QAReviewOperation")]
    [ServiceParameter("batchnum", true, ServiceParameterDirection.In)]
    [ServiceParameter("statusStepID", false, ServiceParameterDirection.In)]
    [ServiceParameter("inum", true, ServiceParameterDirection.In)]
    [ServiceParameter("behaviors", true, ServiceParameterDirection.In)]
    [ServiceParameter("kList", false, ServiceParameterDirection.In)]
    [ServiceParameter("ufKwds", false, ServiceParameterDirection.In)]
    [ServiceParameter("AIkList", false, ServiceParameterDirection.In)]
    [ServiceParameter("IAIkList", false, ServiceParameterDirection.In)]
    [ServiceParameter("newdoc", false, ServiceParameterDirection.Out)]
    [ServiceParameter("appendTarget", false, ServiceParameterDirection.Out)]
    [ServiceParameter("isLocked", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void QAReviewOperation()
    {
        //
        // Get the document ID.
        //
        long batchID = GetRequestProperty("batchnum", (long)0);

        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);
        //
        // If the process has not yet been started, start it.  (This is new since 5.0, since now the client keeps track of a "selected document" instead of 
        // increasing the cursor as the document changes.
        //
        if (processHelper.CurrentQAReviewProcess == null)
        {
            long documentStatusStepID = GetRequestProperty("statusStepID", (long)0);
            // If the process had to be started here, the request returns right after reporting
            // "isLocked". The requested behavior is not performed on this call.
            if (processHelper.StartProcess(ManualProcess.QAReview, batchID, documentStatusStepID))
            {
                SoaResponse.AddParameter("isLocked", true);
                return;
            }
        }
        else if (!processHelper.CurrentQAReviewProcess.CheckBatchID(batchID))
        {
            throw new InvalidOperationException("The batch ID is different from that of the current QA process.");
        }

        //
        // Set the current QA document.
        //
        long inum = GetRequestProperty("inum", (long)0);

        // A zero "inum" or a document that is missing from the cache is rejected before any change
        // is made.
        if (inum == 0 || ItemCacher.GetDocument(Session, inum) == null)
            throw new InvalidOperationException(Strings.GetString("STR_RC_DOCUMENTDOESNOTEXIST"));

        //
        // Get the behaviors the client is requesting we preform.
        //
        Element behaviors = GetRequestElement("behaviors");
        if (behaviors == null)
        {
            throw new ArgumentNullException("behaviors", "The 'behaviors' element can not be null for the QAReviewOperation request");
        }

        // The current document ID must be set first, because CurrentDocument is resolved from it.
        processHelper.CurrentQAReviewProcess.CurrentDocId = inum;
        Document? currentDocument = processHelper.CurrentQAReviewProcess.CurrentDocument;
        if (currentDocument == null)
        {
            throw new InvalidOperationException("Document with specified ID not found in current QA Review Process");
        }

        // A missing "action" yields -1, which matches no case and so falls through to the default
        // branch.
        BatchIndexingAction action = (BatchIndexingAction)GetPropertyFromElement(behaviors, "action", (long)-1);
        Document? targetDoc = null;
        using(Session.Security.OverrideDocumentQuerySecurityChecks())
        {
            targetDoc = Document.FromID(Session, Convert.ToInt64(GetPropertyFromElement(behaviors, "targetDoc", (long) 0)));
        }

        long dtID = Convert.ToInt64(GetPropertyFromElement(behaviors, "dtID", (long)0));

        // Keywords are built only when "dtID" names a known document type. Otherwise
        // keywordRecordList stays null for every action.
        DocumentType? docType = DocumentType.GetDocumentTypes(Session).Find(dtID);
        KeywordRecordList? keywordRecordList = null;
        if (docType != null)
        {
            // "kList" takes precedence. The form keywords in "ufKwds" are used only when no
            // "kList" was sent.
            ElementList? kList = GetRequestElementList("kList");
            if (kList == null)
            {
                Element? ufKwds = GetRequestElement("ufKwds");
                if (ufKwds != null)
                {
                    kList = BatchProcessService.getUnityFormKeywordsAlongWithExtraKeywords(Session, docType, currentDocument, ufKwds);
                }
            }

            if(kList != null)
            {
                keywordRecordList = BatchProcessService.getKeywordRecordListFromElementList(Session, docType, kList);
            }
        }

        //
        // Set up a 2-way arrow as the default replacement document array.
        //
        Dictionary<long, long> replacementDocuments = new Dictionary<long, long>();
        replacementDocuments.Add(currentDocument.ID, -1);
        processHelper.RemoveCustomActions(ManualProcess.QAReview, replacementDocuments);

        switch ((long)action)
        {
            //
            // Index document.
            //
            case (long)BatchIndexingAction.Index:
            case (long)BatchIndexingAction.ReIndex:
                if (docType != null && User.AccessPermissions(Session, ClientPrivilege.CanvasIndexerAccessPrivilege))
                {
                    long datecreated = Convert.ToInt64(GetPropertyFromElement(behaviors, "ddate", (long)-1));
                    // "ddate" is epoch-based. The sentinel -1, which is also the default, means
                    // the current local time is used.
                    DateTime creationDate = (datecreated != -1 ? Utility.EpochToDateTime(datecreated) : DateTime.Now);

                    //Save off a clone of the document EXi values before the QA index operation
                    KeywordRecordList? cloneOfOriginalEXiRecordCollection = currentDocument.KeywordRecords.Clone() as KeywordRecordList;

                    processHelper.CurrentQAReviewProcess.IndexDocument(docType, creationDate, keywordRecordList);

                    //Check if any AI / IAI fields need updating based on the changes made by
                    //the QA index operaiton
                    BatchProcessService.TryUpdateAI_IAIKeywords(Session, batchID, currentDocument.ID, cloneOfOriginalEXiRecordCollection, keywordRecordList);

                    SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                }
                break;
            //
            // Append pages to document.
            //
            case (long)BatchIndexingAction.Append:
                {
                    // The target's batch ID is captured before the append, so a move of the target
                    // into this batch can be detected afterwards.
                    long oldBatchid = targetDoc.BatchID;

                    currentDocument.KeywordRecords.Clone();

                    processHelper.CurrentQAReviewProcess.AppendPages(targetDoc, keywordRecordList, GetPropertyFromElement(behaviors, "apndTB", false), GetPropertyFromElement(behaviors, "keywordMatch", false));

                    SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));

                    // The append target is returned only when the queue brings targets into the
                    // batch and the target's batch actually changed.
                    if (processHelper.CurrentQAReviewProcess.Batch.ScanQueue.BringAppendTargetToBatch && oldBatchid != targetDoc.BatchID)
                    {
                        SoaResponse.AddParameter("appendTarget", BatchProcessService.GetDocumentAsElement(targetDoc));
                    }
                        
                    break;
                }
            //
            // Remove page.
            //
            case (long)BatchIndexingAction.DeletePage:
                using (Session.Security.OverrideDocumentTypeOverwriteConfiguration())
                {
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.CreateRevision, DocumentPrivilege.OverwriteData, }))
                    {
                        if (currentDocument.DefaultRenditionOfLatestRevision.Pages != null)
                        {
                            // Reading the page count under these overrides forces the revision
                            // restore to finish before a page is deleted.
                            int count = currentDocument.DefaultRenditionOfLatestRevision.Pages.Count; // Call to finish revision restore
                        }
                    }

                    long pageId = Convert.ToInt64(GetPropertyFromElement(behaviors, "pageId", (long)-1));
                    // A missing "pageId" yields -1, and nothing is deleted or returned.
                    if (pageId > -1)
                    {
                        SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(processHelper.CurrentQAReviewProcess.DeletePage(pageId)));
                    }
                }

                break;
            //
            // Delete document.
            //
            case (long)BatchIndexingAction.DeleteDocument:
                processHelper.CurrentQAReviewProcess.DeleteDocument();
                SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                break;
            //
            // Remove page as new document.
            //
            case (long)BatchIndexingAction.RemovePage:
                {
                    //
                    // Prep the document and page selection.
                    //
                    currentDocument.Refresh();
                    DocumentPageList pageList = new DocumentPageList();
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>(){ DocumentPrivilege.CreateRevision, DocumentPrivilege.OverwriteData }))
                    {
                        // Load up the pages list
                        pageList = currentDocument.DefaultRenditionOfLatestRevision.Pages;
                    }
                    PageRangeSet rangeSet = new PageRangeSet();
                    // The range runs from the chosen page index to the last page, which is
                    // zero-based. For example, with 5 pages and pageId 2, pages 2 to 4 become the
                    // new document.
                    rangeSet.AddRange(Convert.ToInt64(GetPropertyFromElement(behaviors, "pageId", (long)-1)), (long)(pageList.Count - 1));
                    currentDocument = processHelper.CurrentQAReviewProcess.CreateNewDocument(rangeSet);

                    // grab the underlying list so we can commit the changes at the very end when we stop the process
                    processHelper.CurrentQAReviewProcess.GrantedDocumentLevelClearanceList.Add(Session.Security.OverrideDocumentPrivilegeChecks(currentDocument.ID, DocumentPrivilege.ModifySystemManaged));

                    SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                }
                break;
            //
            // Index revision
            //
            case (long)BatchIndexingAction.Revision:
                {
                    Document? revisionDoc;
                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        revisionDoc = Document.FromID(Session, Convert.ToInt64(GetPropertyFromElement(behaviors, "targetDoc", (long) 0)));

                    }

                    if (revisionDoc != null)
                    {
                        processHelper.CurrentQAReviewProcess.IndexRevision(revisionDoc, keywordRecordList,
                            GetPropertyFromElement(behaviors, "revComments", string.Empty), false);
                        SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));

                        // The revision target is reloaded after indexing so the response reflects
                        // its updated state.
                        Document appendTarget = Document.FromID(Session, revisionDoc.ID);
                        SoaResponse.AddParameter("appendTarget", BatchProcessService.GetDocumentAsElement(appendTarget));
                    }
                    break;
                }
            //
            // Revision as new document + pages
            //
            case (long)BatchIndexingAction.RevisionNewDocumentAllPages:
                {
                    Document? revisionDoc;
                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                    {
                        revisionDoc = Document.FromID(Session, Convert.ToInt64(GetPropertyFromElement(behaviors, "targetDoc", (long)0)));
                    }

                    if (revisionDoc != null)
                    {
                        processHelper.CurrentQAReviewProcess.IndexRevision(revisionDoc, keywordRecordList,
                            GetPropertyFromElement(behaviors, "revComments", string.Empty), true);
                        SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));

                        Document appendTarget = Document.FromID(Session, revisionDoc.ID);
                        SoaResponse.AddParameter("appendTarget", BatchProcessService.GetDocumentAsElement(appendTarget));
                    }
                    break;
                }
            //
            // Mark document for rescan.
            //
            case (long)BatchIndexingAction.Rescan:
                {
                    int pageId = Convert.ToInt32(GetPropertyFromElement(behaviors, "pageId", (long)-1));
                    if (pageId > -1)
                    {
                        processHelper.CurrentQAReviewProcess.MarkPageForRescan(pageId);
                    }

                    SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                    break;
                }
            //
            // Mark document for rescan as a whole new document
            //
            case (long)BatchIndexingAction.RescanAsNewDocument:
                processHelper.CurrentQAReviewProcess.MarkDocumentForRescan();

                SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                break;
            //
            // Mark document for reindex(Rename EXi)
            //
            case (long)BatchIndexingAction.QaReIndex:
                processHelper.CurrentQAReviewProcess.MarkDocumentForReIndex();

                SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                break;
            //
            // Mark document to be moved to manager resolution
            //
            case (long)BatchIndexingAction.MarkDocumentForManagerResolution:
                processHelper.CurrentQAReviewProcess.MarkDocumentForManagerResolution();

                SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                break;
            //
            // Mark document as a new document for reindex
            //
            case (long)BatchIndexingAction.QaMoveDocToReIndex:
                processHelper.CurrentQAReviewProcess.MarkDocumentForRescanReIndex();

                SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(currentDocument));
                break;
            //
            // Undo last QA change.
            //
            case (long)BatchIndexingAction.UndoCurrentChanges:
                // The undo result is returned as the new document in place of the current one.
                Document? restoredDoc = processHelper.CurrentQAReviewProcess.UndoLastQAAction();

                SoaResponse.AddParameter("newdoc", BatchProcessService.GetDocumentAsElement(restoredDoc));
                break;
            //
            // Any other request needs no handling here.  Skip it.
            //
            default:
                break;
        }

        //
        // Release the document from the local cache unless the last QA change was undone.
        //
        if (action != BatchIndexingAction.UndoCurrentChanges)
        {
            ItemCacher.RemoveDocument(Session, inum);
        }
    }

    /// <summary>
    /// This method moves the QA Review process to the next stage in the batch, Rescan Resolution.  Checks for if any pages are left marked for rescan and transitions 
    /// the batch appropriately.  Transitions Batch to Indexing Manual Review if no pages are left marked for rescan
    /// otherwise to the QA Rescan Resolution.  Otherwise it moves it directly to batch completion.  The QA Review process is 
    /// exited and the batch transitioned to Completed if there are no incomplete indexing exceptions and to Exceptions if there are indexing exceptions.
    /// The batch process screen will remain visible during exception indexing and the final transition to completed will be made after the exceptions are resolved, 
    /// if there are any.
    /// </summary>
    /// <param name="transition">True if the batch should be transitioned afterwards, false otherwise.</param>
    /// <param name="reviewComplete">Indicates whether the review is completed or not.</param>
    /// <param name="resetBatch">True to reset the current batch, false otherwise</param>
    /// <param name="resetAll">True to reset all internal state variables, false otherwise</param>
    /// <param name="autoScrollState">The auto scroll state to be persisted on close</param>
    /// <param name="autoScrollDelay">The auto scroll delay to be persisted on close</param>
    /// <param name="docIDsInSet">CSV docIDs representing the doc set displayed in the client.</param> 
    /// <returns>The status that the batch is transitioned to</returns>
    [ServiceMethod("StopQAReview")]
    [ServiceParameter("transition", false, ServiceParameterDirection.In)]
    [ServiceParameter("reviewComplete", true, ServiceParameterDirection.In)]
    [ServiceParameter("resetBatch", false, ServiceParameterDirection.In)]
    [ServiceParameter("resetAll", false, ServiceParameterDirection.In)]
    [ServiceParameter("autoScrollState", false, ServiceParameterDirection.In)]
    [ServiceParameter("autoScrollDelay", false, ServiceParameterDirection.In)]
    [ServiceParameter("docIDsInSet", false, ServiceParameterDirection.In)]
    [ServiceParameter("batchStatus", false, ServiceParameterDirection.Out)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void StopQAReview()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);

        // Make sure we normally have a QA process.  If we're in the middle of indexing an exception doc, we won't have one anymore.
        if (processHelper.CurrentQAReviewProcess != null)
        {
            // Save off the scan leases upon closing, to flush out any page updates we made.
            if (processHelper.CurrentQAReviewProcess.Batch != null)
            {
                // Auto-scroll settings are saved only while the batch is in QA review or QA
                // re-indexing in progress.
                if (processHelper.CurrentQAReviewProcess.Batch.Status == BatchStatus.QualityAssuranceReview || processHelper.CurrentQAReviewProcess.Batch.Status == BatchStatus.QaReIndexingInProgress)
                {
                    //update autoscroll details only when the batch status is either QA or ReIndex
                    long autoScrollState = Convert.ToInt64(GetRequestProperty("autoScrollState", (long)0));
                    // The defaults are state 0 and delay 5, the same values used by
                    // EndQAImageQualityReview.
                    long autoScrollDelay = Convert.ToInt64(GetRequestProperty("autoScrollDelay", (long)5));

                    processHelper.CurrentQAReviewProcess.SaveAutoScrollDetailsIfChanged(autoScrollState, autoScrollDelay);
                }
            }
            bool resetAll = GetRequestProperty("resetAll", false);
            bool resetBatch = GetRequestProperty("resetBatch", false);
            bool transition = GetRequestProperty("transition", false);
            bool reviewComplete = GetRequestProperty("reviewComplete", false);
            // The process is stopped before reconciling and closing, so both of those steps work
            // on stopped state.
            processHelper.StopProcess(ManualProcess.QAReview, null, (long)0, (long)0, resetAll, resetBatch);

            // If we have a doc ids in the set sent from the client we need to reconcile the docs to handle the fact the archive task manager may have updated the documents in the queue.
            if (IsSpecified("docIDsInSet"))
            {
                string docIDsStr = GetRequestProperty("docIDsInSet", string.Empty);
                List<long> docIDList = new List<long>();

                if (!string.IsNullOrEmpty(docIDsStr))
                {
                    string[] docIDs = docIDsStr.Split(',');

                    foreach (string docID in docIDs)
                    {
                        long docIDLong;
                        if (long.TryParse(docID, out docIDLong))
                        {
                            docIDList.Add(docIDLong);
                        }
                    }
                }

                processHelper.CurrentQAReviewProcess.ReconcileDocSetWithBatch(docIDList);
            }

            SoaResponse.AddParameter("batchStatus", processHelper.CloseAndTransitionProcess(ManualProcess.QAReview, transition, false, 0, null, resetAll, reviewComplete));

            // When "resetBatch" is set, the process object is kept in the session, presumably so
            // the same batch can be reused. Otherwise it is cleared.
            if (!resetBatch)
            {
                processHelper.CurrentQAReviewProcess = null;
            }
        }
    }

    /// <summary>
    /// Saves off the progress of the QA Review
    /// </summary>    
    /// <param name="docIDsInSet">CSV docIDs representing the doc set displayed in the client."</param>
    [ServiceMethod("SaveQAReviewProgress")]
    [ServiceParameter("docIDsInSet", false, ServiceParameterDirection.In)]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void SaveQAReviewProgress()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);

        // Make sure we normally have a QA process.  If we're in the middle of indexing an exception doc, we won't have one anymore.
        if (processHelper.CurrentQAReviewProcess != null)
        {
            processHelper.CurrentQAReviewProcess.SaveQAReviewProgress(false, false, true);

            // If we have a doc ids in the set sent from the client we need to reconcile the docs to handle the fact the archive task manager may have updated the documents in the queue.
            if (IsSpecified("docIDsInSet"))
            {
                string docIDsStr = GetRequestProperty("docIDsInSet", string.Empty);
                List<long> docIDList = new List<long>();

                if (!string.IsNullOrEmpty(docIDsStr))
                {
                    string[] docIDs = docIDsStr.Split(',');

                    foreach (string docID in docIDs)
                    {
                        long docIDLong;
                        if (long.TryParse(docID, out docIDLong))
                        {
                            docIDList.Add(docIDLong);
                        }
                    }
                }

                processHelper.CurrentQAReviewProcess.ReconcileDocSetWithBatch(docIDList);
            }
        }
    }

    /// <summary>
    ///     Commits the changes made in the current QA Review process and updates its documents after document separation.
    /// </summary>
    [ServiceMethod("UpdateCurrentQAProcessDocuments")]
    [RequiredClientPrivilege(ClientPrivilege.CanvasIndexerAccessPrivilege)]
    void UpdateCurrentQAProcessDocuments()
    {
        ProcessServiceHelper processHelper = new ProcessServiceHelper(Session);

        // Make sure we normally have a QA process.  If we're in the middle of indexing an exception doc, we won't have one anymore.
        if (processHelper.CurrentQAReviewProcess != null)
        {
            // Changes are committed before the document list is refreshed, so the refresh sees the
            // committed state.
            processHelper.CurrentQAReviewProcess.CommitChangesMadeInCurrentQAReviewProcess();
            processHelper.CurrentQAReviewProcess.UpdateDocumentsForQAReviewAfterDocSep();
        }
    }

    void SaveQAProcessAutoScrollDetails(long autoScrollState, long autoScrollDelay)
    {
        // Both values are stored per data source and per user, so each user keeps their own
        // auto-scroll preference.
        DocumentImagingLayout.SaveSelectedLayoutByContext(Session.DataSourceName, Session.User.ID, LayoutContext.QaProcessAutoScrollState, autoScrollState);
        DocumentImagingLayout.SaveSelectedLayoutByContext(Session.DataSourceName, Session.User.ID, LayoutContext.QaProcessAutoScrollDelay, autoScrollDelay);
    }

    /// <summary>
    /// Each element's "id" is converted with Convert.ToInt64. A null input list yields an empty
    /// list.
    /// </summary>
    List<long> GetDocIdListFromElementList(ElementList documents)
    {
        var docIdList = new List<long>();
        if(documents != null)
        {
            foreach (var doc in documents)
            {
                docIdList.Add(Convert.ToInt64(doc.GetProperty("id")));
            }
        }

        return docIdList;
    }

#endregion
}
