using Meldanix.Common;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning.Data;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Meldanix.Common.Core;
using System.Threading;
using Meldanix.Core.Security;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Object used for separation, manual validation, and manual indexing processes
    /// </summary>
    public abstract class ManualProcessBase : IManualProcess, IDisposable
    {
        /// <summary>
        /// Internal core document list
        /// </summary>
        protected DocumentList CoreDocuments;

        /// <summary>
        /// Return the internal document list.  Type returned varies for different implementations
        /// </summary>
        /// <returns></returns>
        public abstract DocumentList GetProcessDocuments();

        /// <summary>
        /// Determines if this process is valid for the given action
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        public abstract bool IsValidStatus(BatchDocumentAction action);

        /// <summary>
        /// Base Process constructor
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="batch">Batch to be validated</param>
        /// <param name="statusStepID">Status step of the current process, reading data changes based on 
        /// if this is a custom process or a legacy process</param>
        public ManualProcessBase(Session session, BatchScan batch, long statusStepID)
        {
            // Order matters: RetrieveDocumentInformation at the end needs the session, batch,
            // override lists and StatusStep to be set first.
            _session = session;
            this.Batch = batch;
            _scanQueueID = batch.ScanQueue.ID;
            // Both override lists must exist before RetrieveDocumentInformation adds process and
            // document overrides to them.
            _grantedProcessLevelClearanceSet = _session.Security.CreateOverrideList();
            _grantedDocumentLevelClearanceSet = _session.Security.CreateOverrideList();

            // If a statusStepID is not provided, it is a legacy process - (separation, manual IP, or manual validation)
            if (statusStepID > 0)
            {
                var statusStepDataAccess = StatusStepDataAccessRegistry.Instance.GetService().Create(_session);
                StatusStep = statusStepDataAccess.GetBatchDocumentStep(statusStepID);
            }

            RetrieveDocumentInformation();
        }

        /// <summary>
        /// Checks if the batch is locked properly to do the manual process, and if so updates the Batch.
        /// </summary>
        /// <returns></returns>
        public virtual bool Lock()
        {
            // A custom process locks only its document set; the batch lock and the unlock flag are
            // left alone.
            if(IsCustomProcess)
            {
                LockableItem itemLocked = null;
                return BatchDocumentSet != null && BatchDocumentSet.TryLock(_session, out itemLocked);
            }

            // Set before the lock attempt, so cleanup tries to unlock the batch even when this
            // lock fails.
            TryUnlockBatch = true;
            BatchLockStatus batchLockResult;

            return this.Batch.TryLock(LockType.CaptureWay, out batchLockResult);
        }

        /// <summary>
        /// Updates document status based on if the document has issues (DocStatus = Validation, Indexing)
        /// </summary>
        public virtual bool UpdateDocumentStatus(ICaptureCoreDocument document, long statusID)
        {
            // Document status is recalculated from the current status combined with the requested
            // status.
            Guard.VerifyArgumentNotNull(document, "document");

            var status = DocumentStatus.Indexed;

            try
            {
                // A cast to an enum never throws for a number outside its range; such a value
                // simply reaches the switch and falls to default.
                status = (DocumentStatus)statusID;
            }
            catch
            {
                DiagnosticsLogger.WriteErrorMessage("Unable to parse enum value to update document status");
                throw;
            }

            bool didSave = false;

            // if it has issues and is going to be valid, change to rescanned validated
            if (document.Status == DocumentStatus.Validation || document.Status == DocumentStatus.Indexing
                || document.Status == DocumentStatus.Rescanning || document.Status == DocumentStatus.RescannedForIndexing)
            {
                // A document that still had problems becomes the matching Rescanned status once it
                // is valid.
                if (status == DocumentStatus.Validated)
                    status = DocumentStatus.RescannedValidated;
                else if (status == DocumentStatus.Indexed)
                    status = DocumentStatus.RescannedIndexed;
                else if (status == DocumentStatus.RescannedForIndexing)
                    status = DocumentStatus.RescannedProcessed;
            }
            // if already rescanned validated and going to be valid, change back to validation
            else if (document.Status == DocumentStatus.New || document.Status == DocumentStatus.Indexed
                || document.Status == DocumentStatus.RescannedIndexed || document.Status == DocumentStatus.RescannedProcessed)
            {
                // A document that is already clean maps a request for Validation or Indexing to
                // the completed status.
                if (status == DocumentStatus.Validation)
                    status = DocumentStatus.Validated;
                else if (status == DocumentStatus.Indexing)
                    status = DocumentStatus.Indexed;
                else if (status == DocumentStatus.RescannedForIndexing)
                    status = DocumentStatus.RescannedProcessed;
            }

            // When the status is unchanged nothing is saved and false comes back.
            if (document.Status != status)
            {
                switch (status)
                {
                    case DocumentStatus.Introduced:
                    case DocumentStatus.Validated:
                    case DocumentStatus.Validation:
                    case DocumentStatus.Indexing:
                    case DocumentStatus.Indexed:
                    case DocumentStatus.RescannedValidated:
                    case DocumentStatus.RescannedValidation:
                    case DocumentStatus.RescannedIndexed:
                    case DocumentStatus.RescannedIndexing:
                    case DocumentStatus.RescannedIndexingForValidation:
                        // Rescanned results are saved through MarkDocumentForRescan, so Status is
                        // not set here. Without a BatchDocumentSet the stored scan queue ID is used.
                        if ((DocumentStatus)status == DocumentStatus.RescannedValidated || (DocumentStatus)status == DocumentStatus.RescannedIndexed)
                        {
                            document.MarkDocumentForRescan(BatchDocumentSet != null ? BatchDocumentSet.ScanQueueID : _scanQueueID, true);    //remove devices - third param is flag for removePages and we don't want that during Manual Validation
                            didSave = true;
                            break;
                        }

                        //rescanned status handled above skip to new or indexed. if changing from rescanned to indexed mark pages as revalidation
                        //complete, make unchecked pages as checked(reindex complete) if changing from indexed to index.
                        document.UpdatePageRescanMarks(false);  //remove devices - false is flag for removePages and we don't want that during Manual Validation

                        document.Status = status;
                        document.Save();
                        didSave = true;

                        break;
                    default:
                        break;
                }
            }

            return didSave;
        }

        /// <summary>
        /// Assigns Doc to the Node the user has determined is the target for the process based on the information provided in the object. 
        /// If the Node is a drop-out, the document is marked for rescan.
        /// </summary>
        /// <returns></returns>
        public virtual bool UpdateDocumentTarget(ICaptureCoreDocument capCoreDoc, long targetNodeID)
        {
            Guard.VerifyArgumentNotNull(capCoreDoc, "ICaptureCoreDocument");
            var updated = false;

            // Documents that are not yet saved (ID 0 or less) cannot carry a target; false is
            // returned.
            if (capCoreDoc.ID > 0)
            {
                BatchDocument batchDoc = BatchDocument.FromID(_session, capCoreDoc.ID);

                // Only documents in this process's own set can be retargeted, and BatchDocumentSet
                // must not be null.
                if (batchDoc != null && batchDoc.DocumentSetID == BatchDocumentSet.DocumentSetID)
                {
                    batchDoc.AdHocTargetId = targetNodeID;
                    batchDoc.Save(_session);

                    // If node is a drop-out, mark document for re-indexing so that it (and any future steps in this scan process)
                    //   will be indexed by the original indexing process
                    BatchDocumentStep targetNode = BatchDocumentStep.FromID(_session, targetNodeID, true);
                    if (targetNode != null && targetNode.Action == BatchDocumentAction.DropOut)
                    {
                        capCoreDoc.MarkDocumentForRescan(BatchDocumentSet.ScanQueueID, true, false);
                    }
                    else
                    {
                        capCoreDoc.UpdatePageRescanMarks(false);  //remove devices - false is flag for removePages and we don't want that during Manual Validation
                    }

                    // We're returning true because we've applied a change to the adhoc target node
                    updated = true;
                }
            }
            return updated;
        }

        /// <summary>
        /// Will close the batch properly based on the information stored in the "nextStatus" field.
        /// </summary>
        /// <returns></returns>
        public virtual BatchStatus CloseAndTransition(bool transition)
        {
            // When transition is false the batch is closed with false and no routing happens.
            if(!transition)
            {
                this.Batch.Close(false, false);
            }
            else if (BatchDocumentSet != null)
            {
                // Custom process: routing the document set moves its documents forward, in place
                // of closing the batch.
                DocumentRouter.RouteDocumentSet(_session, BatchDocumentSet, false, true);
            }
            else
            {
                this.Batch.Close(true, false);
            }

            // The status is read before cleanup, because TearDown sets Batch to null.
            var batchStatus = this.Batch.Status;

            new ProcessCleaner().CleanUp(this);

            return batchStatus;
        }

        /// <summary>
        /// Reconciles the batch documents returned from the UpdateResults with the batch documents from
        /// the set. Adds documents that were in the results and not in the set. Deletes document from set/batch,
        /// that are not on the results or batch. Usually not need for indexing since nowhere deletes docs in 
        /// validation except in DSP, but indexing can have documents added in it.
        /// Updated documentResultSet is the list of DocumentResults returned from the UpdateResults for the AP call
        /// </summary>
        public void ReconcileDocSetWithBatch(IEnumerable<long> updatedDocIDsInSet)
        {
            if (BatchDocumentSet == null)
                return;
            // The batch is loaded once so the loops below do not query it again for each document.
            var batchDocs = Batch.Documents.ToList<Document>();
            var setDocs = BatchDocumentSet.GetDocuments(_session);

            // IDs in the results but missing from the set are added only when the batch still
            // holds that document.
            foreach (var docID in updatedDocIDsInSet)
            {
                if (!setDocs.Any(c => c.DocumentID == docID))
                {
                    var doc = batchDocs.FirstOrDefault(d => docID == d.ID);
                    if (doc != null)
                        BatchDocumentSet.AddDocument(_session, new BatchDocument(doc.ID, StatusStep.ScanProcessXScanQueueID));
                }
            }
            foreach (var batchDoc in setDocs)
            {
                // A set entry is deleted only when neither the results nor the batch have it.
                if (!updatedDocIDsInSet.Any(u => u == batchDoc.DocumentID) &&
                    batchDocs.FirstOrDefault(d => d.ID == batchDoc.DocumentID) == null)
                {
                    BatchDocument.DeleteByID(_session, batchDoc.DocumentID);
                }
            }
        }

        /// <summary>
        /// Returns a BatchDocument in the set for this process and batch given a DocID
        /// </summary>
        /// <param name="docID">DocID for BatchDocument to get from this process</param>
        /// <returns></returns>
        public BatchDocument GetBatchDocumentInSet(long docID)
        {
            var bds = BatchDocumentSet;
            if (bds == null)
                return null;

            var docs = bds.GetDocuments(_session);
            if (docs == null)
                return null;

            return docs.FirstOrDefault(doc => doc.DocumentID == docID);
        }

        /// <summary>
        /// Determines whether the capture process of this custom process contains the given action
        /// </summary>
        /// <param name="action">Action to look for</param>
        /// <returns></returns>
        public bool DoesCaptureProcessContainAction(BatchDocumentAction action)
        {
            return IsCustomProcess && BatchDataUtilities.DoesCaptureProcessContainAction(_session, this.Batch.GetScanProcessID(), action);
        }

        /// <summary>
        /// Takes the two overrides objects for the session clearances under this process and resets them.
        /// </summary>
        public void ResetDocumentLevelClearanceList()
        {
            // The old list is disposed before it is replaced so its overrides end; otherwise the
            // granted privileges would stay on the session.
            _grantedDocumentLevelClearanceSet?.Dispose();

            _grantedDocumentLevelClearanceSet = _session.Security.CreateOverrideList();
        }

        /// <summary>
        /// Takes the two overrides objects for the session clearances under this process and resets them.
        /// </summary>
        public void ResetProcessLevelClearanceList()
        {
            _grantedProcessLevelClearanceSet?.Dispose();

            _grantedProcessLevelClearanceSet = _session.Security.CreateOverrideList();
        }

        /// <summary>
        /// Resets all clearance lists
        /// </summary>
        public void ResetAllClearanceLists()
        {
            ResetDocumentLevelClearanceList();
            ResetProcessLevelClearanceList();
        }

        /// <summary>
        /// Boolean if this batch process is custom. False if not or batch has been destroyed.
        /// </summary>
        public bool IsCustomProcess => StatusStep != null && StatusStep.ID > 0;

        /// <summary>
        /// Reports whether this class has been disposed or not
        /// </summary>
        protected bool _isDisposed = false;

        /// <summary>
        /// Protected variable for the scan queue ID.
        /// </summary>
        protected long _scanQueueID;

        /// <summary>
        /// Protected member variable that stores this session
        /// </summary>
        protected Session _session;

        /// <summary>
        /// Member variable that stores whether the batch should be
        /// unlocked when the process is finished.
        /// </summary>
        private bool _tryUnlockBatch;
        
        /// <summary>
        /// Holds the current BatchDocumentSet for the Document in Batch and Status given
        /// </summary>
        private BatchDocumentSet _batchDocumentSet;

        /// <summary>
        /// Stores the list of evaluator for routing the current Document Set, in order
        /// </summary>
        private EvaluatorList _evaluatorList;

        /// <summary>
        /// The batch containing the documents being processed
        /// </summary>
        public BatchScan Batch { get; private set; }

        /// <summary>
        /// Whether the batch should be unlocked when the process is finished
        /// </summary>
        public bool TryUnlockBatch
        {
            get
            {
                return _tryUnlockBatch;
            }
            set
            {
                _tryUnlockBatch = value;
            }
        }

        /// <summary>
        /// Holds the current BatchDocumentSet for the Document in Batch and Status given
        /// </summary>
        public BatchDocumentSet BatchDocumentSet
        {
            get
            {
                return _batchDocumentSet;
            }
            set
            {
                _batchDocumentSet = value;
            }
        }

        /// <summary>
        /// List of evaluators used for routing and gathering information on the step.
        /// Will always return null on legacy process'
        /// </summary>
        public EvaluatorList EvaluatorList
        {
            get
            {
                return _evaluatorList;
            }
        }

        /// <summary>
        /// Holds a list of session override objects
        /// </summary>
        internal IDisposableList _grantedDocumentLevelClearanceSet;

        /// <summary>
        /// Holds a list of session override objects
        /// </summary>
        internal IDisposableList _grantedProcessLevelClearanceSet;

        /// <summary>
        /// List of granted security clearance document overrides for this process
        /// </summary>
        public IDisposableList GrantedDocumentLevelClearanceList { get { return _grantedDocumentLevelClearanceSet; } }

        /// <summary>
        /// List of granted sercurity clearance process overrides for this process
        /// </summary>
        public IDisposableList GrantedProcessLevelClearanceList { get { return _grantedProcessLevelClearanceSet; } }

        /// <summary>
        /// This is the batch document step (the validation or index step that this validation or index process represents)
        /// </summary>
        public BatchDocumentStep StatusStep { get; private set; }

        /// <summary>
        /// Retrieves the documents for either batch for legacy, or set of documents based on a custom step. The documents held
        /// in CoreDocuments, or DocStack is unchangable. If it is a pass through search, validation or index, new documents will
        /// not be added to the process. Future steps will need to create a new set of documents. Custom processes such as adhoc
        /// would update the document's process do the desired step which would cause a new process to have those documents.
        /// </summary>
        public void RetrieveDocumentInformation()
        {
            CoreDocuments = new DocumentList();
            //we're versioning, if there is as status step that has been sent in, we're custom. if it is the custom step we'll have that to reference, if not we
            //are not custom and do not care what the custom step is, and we'll just use the batch documents.
            if (StatusStep != null)
            {
                // Null when the step has no documents for this batch. Then no overrides are
                // granted and CoreDocuments stays empty.
                this.BatchDocumentSet = Meldanix.Core.Batch.Routing.BatchDocumentSet.FromStatusStepIDAndBatchID(_session, StatusStep.ID, this.Batch.ID);                

                //if the idset is -1 then its a legacy process. if there is no id set, maybe it was already validated on and the custom step is index only. so skip checks and add nothing.
                if (BatchDocumentSet != null)
                {
                    // Lost or deleted documents are reconciled before the set is read, so
                    // overrides and sub-statuses cover only current members.
                    ScanProcessManager.ReconcileLostAndDeletedDocuments(_session, this.StatusStep.ScanProcessXScanQueueID, BatchDocumentSet.BatchID, BatchDocumentSet);
                    // Scanning privileges are granted once per process. The override stays active
                    // until the list is disposed in TearDown.
                    IDisposable levelOverride = _session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.ScanningPrivileges);
                    this.GrantedProcessLevelClearanceList.Add(levelOverride);

                    var setDocs = BatchDocumentSet.GetDocuments(_session);
                    foreach (BatchDocument bdoc in setDocs)
                    {
                        // Each set document gets a modify override, even when Document.FromID
                        // later returns null for it.
                        levelOverride = _session.Security.OverrideDocumentPrivilegeChecks(bdoc.DocumentID, DocumentPrivilege.ModifyDocument);
                        GrantedDocumentLevelClearanceList.Add(levelOverride);

                        var doc = Document.FromID(_session, bdoc.DocumentID);
                        if (doc != null)
                            CoreDocuments.Add(doc);

                        // Marks each set document as taken by this process.
                        bdoc.BatchDocSubStatus = BatchDocumentSubStatus.InProcess;
                        bdoc.Save(_session);
                    }
                }
                
                var statusEvaluatorDataAccess = StatusEvaluatorDataAccessRegistry.Instance.GetService().Create(_session);
                //for a step with multiple evaluators, how to determine just start of one.
                _evaluatorList = statusEvaluatorDataAccess.GetEvaluatorsBySourceStepInOrder(this.StatusStep.ID);
            }
            else
            {
                //default
                using (DocumentResults documentResults = this.Batch.Documents)
                {
                    foreach (var document in documentResults)
                    {
                        CoreDocuments.Add(document);
                    }
                }
            }
        }

        /// <summary>
        /// Real dispose.  If you need to dispose this object, call this or Dispose() since the dispose pattern is used.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Only a Dispose from code does cleanup; the _isDisposed flag makes a second
                    // call do nothing.
                    new ProcessCleaner().CleanUp(this);
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Dispose, calls the virtual Dispose(true);
        /// Closes the batch, unlocks the batch and batch document set (if set), and clears the security overrides. Also will not get rid of 
        /// Batch, Document, nor BatchDocumentSet.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Standard to break up what happens in the Dispose function. Sets the batch and batch document set to null. Also finishes cleaning
        /// up the security overrides.
        /// </summary>
        public virtual void ClearSecurityClearanceAndBatch()
        {
            new ProcessCleaner().TearDown(this);
        }

        /// <summary>
        /// Helper Inner class to handle cleaning up unmanaged resources
        /// </summary>
        protected class ProcessCleaner
        {
            internal void CleanUp(ManualProcessBase processBase)
            {
                if (processBase.Batch != null)
                {
                    processBase.Batch.Save();

                    // Non-custom scan queues always release the capture lock. Custom ones release
                    // it only when Lock took the batch-level lock.
                    if (processBase.TryUnlockBatch || !processBase.Batch.ScanQueue.CustomScanProcess)
                    {
                        processBase.Batch.TryUnlock(LockType.CaptureWay);
                        processBase.TryUnlockBatch = false;
                    }

                    // BM: 16123 If all the documents in a batch have been removed, Lock/PurgeIfEmpty ensures the batch will be deleted.
                    processBase.Batch.PurgeIfEmpty(false);
                }

                if (processBase.BatchDocumentSet != null)
                {
                    processBase.BatchDocumentSet.TryUnlock(processBase._session);
                }

                //No matter what type of exit, we want to clear the batch and the clearance lists.
                TearDown(processBase);
            }

            internal void TearDown(ManualProcessBase processBase)
            {
                // Disposing the lists ends every privilege override granted for this process. The
                // lists are not recreated, so the Reset methods fail once TearDown has run.
                processBase._grantedProcessLevelClearanceSet.Dispose();
                processBase._grantedDocumentLevelClearanceSet.Dispose();
                // Batch is cleared last, so anything after teardown sees null and CleanUp skips
                // the batch block.
                processBase.Batch = null;

                if (processBase.CoreDocuments != null)
                {
                    processBase.CoreDocuments.Clear();
                }

                processBase.BatchDocumentSet = null;
            }
        }
    }
}
