namespace Meldanix.Core.Batch.Routing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Meldanix;
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Core.Data;
    using Meldanix.Data.Legacy;
    using FenteLor;
    using FailureOptions = Meldanix.FailureOptions;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Class that represents a 
    /// collection of BatchDocuments in the same step that come from the same
    /// original document.
    /// </summary>
    public class BatchDocumentSet :
        CoreDataObjectContainerSessionBased<documentset>,
        ILockable,
        ISessionBasedContainer<Document>
    {
        /// <summary>
        /// The session is kept so that StatusStep can load its step lazily; it is null only if a
        /// caller passes null, in which case StatusStep stays null for a set built from a data
        /// object.
        /// </summary>
        private Session _session;
        private BatchDocumentStep _statusStep;
        /// <summary>
        /// Initializes a new instance of the <see cref="BatchDocumentSet"/> class.
        /// </summary>
        /// <param name="session">The <see cref="Session"/> containing <see cref="BatchDocumentSet"/>.</param>
        /// <param name="documentSet">The <see cref="documentset"/> content object data.</param>
        public BatchDocumentSet(Session session, documentset documentSet)
            : base(documentSet)
        {
            _session = session;
        }

        /// <summary>
        /// Builds a set from loose values, taking the IDs from the step and batch so that they
        /// agree with the objects; a null step, batch or scan queue gives an ID of 0.
        /// </summary>
        internal BatchDocumentSet(
            Session session,
            long documentSetID,
            BatchDocumentStep statusStep,
            BatchScan batch,
            long scanProcessID)
        {
            _session = session;
            // StatusStepID has to be set before StatusStep, because its setter clears the cached
            // step and would throw away the step assigned on the next line.
            this.StatusStepID = statusStep?.ID ?? 0;
            this.StatusStep = statusStep;
            this.Batch = batch;
            // The ID is read from the Batch property just assigned, so a null batch leaves BatchID
            // at 0 instead of throwing.
            this.BatchID = this.Batch == null ? 0 : this.Batch.ID;
            this.ScanQueueID = batch == null || batch.ScanQueue == null ? 0 : batch.ScanQueue.ID;
            this.DocumentSetID = documentSetID;
            this.ScanProcessID = scanProcessID;
        }

        internal BatchDocumentSet(
            Session session,
            long documentSetID,
            BatchDocumentStep statusStep,
            BatchDocumentSubStatus subStatus,
            BatchScan batch,
            long scanProcessID) : this(session, documentSetID, statusStep, batch, scanProcessID)
        {
            // The chained constructor runs first, so the substatus is the only value this overload
            // adds.
            this.DocumentSetSubStatus = subStatus;
        }

        /// <summary>
        /// Gets or sets the ID of the status
        /// step that this set of documents is currently in.
        /// </summary>
        public long StatusStepID
        {
            get
            {
                return dataObject.statusstepnum;
            }

            // Changing the step ID clears the cached step, so the next read of StatusStep reloads
            // the step that matches the new ID.
            set
            {
                dataObject.statusstepnum = value;
                _statusStep = null;
            }
        }

        /// <summary>
        /// Gets the <see cref="BatchDocumentStep"/> that this set of documents are currently in.
        /// </summary>
        public BatchDocumentStep StatusStep
        {
            get
            {
                // The step is loaded only when it is not cached, the ID is positive and a session
                // is present; otherwise null is returned and nothing is queried.
                if (_statusStep == null && this.StatusStepID > 0 && _session != null)
                {
                    _statusStep = BatchDocumentStep.FromID(_session, this.StatusStepID, true);
                }

                return _statusStep;
            }

            // This setter does not change StatusStepID, so a caller that assigns a step with a
            // different ID leaves the cached step and the stored ID out of step.
            set
            {
                _statusStep = value;
            }
        }

        /// <summary>
        /// Gets the unique id for the document set.
        /// </summary>
        public long DocumentSetID
        {
            get
            {
                return dataObject.documentsetnum;
            }

            private set
            {
                dataObject.documentsetnum = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the batch that these documents belong to.
        /// </summary>
        public long BatchID
        {
            get
            {
                return dataObject.batchnum;
            }

            internal set
            {
                dataObject.batchnum = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="BatchScan"/> that these documents belong to.
        /// </summary>
        public BatchScan Batch { get; private set; }

        /// <summary>
        /// Gets the ID for the <see cref="ScanQueue"/> that these documents belong to.
        /// </summary>
        public long ScanQueueID
        {
            get
            {
                return dataObject.queuenum;
            }

            private set
            {
                dataObject.queuenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the substatus for the set of documents.
        /// </summary>
        public BatchDocumentSubStatus DocumentSetSubStatus { get; set; }

        /// <summary>
        /// Gets or sets the number of documents contained in the set.
        /// </summary>
        public long DocumentCount { get; set; }

        /// <summary>
        /// Gets or sets the ID of the Scan Process that this 
        /// document set has had its status step set to.
        /// </summary>
        public long ScanProcessID { get; set; }

        /// <summary>
        /// Add the batch that this document set belongs to so
        /// that it can quickly access the batch if it needs it.
        /// </summary>
        /// <param name="batch">a batch that this doc set belongs to.</param>
        internal void AddBatchToDocumentSet(BatchScan batch)
        {
            this.Batch = batch;
        }

        /// <summary>
        /// Retrieves all batch documents in the current document set 
        /// and ensures that if any of them are of the current status.
        /// </summary>
        /// <param name="session">The session to apply.</param>
        /// <param name="status">The <see cref="DocumentStatus"/>.</param>
        /// <returns>True or false.</returns>
        public bool IsAnyDocumentStatus(Session session, DocumentStatus status)
        {
            var da = new BatchDocumentDataAccess(session);
            // The set ID is passed as a string because that is the form the data access call
            // takes.
            return da.AnyDocumentOfStatus((long)status, DocumentSetID.ToString());
        }

        /// <summary>
        /// Retrieves all batch documents in the current document set 
        /// and sets their document status to the value provided to 
        /// this method.
        /// </summary>
        /// <param name="session">The session to apply.</param>
        /// <param name="status">The <see cref="DocumentStatus"/></param>
        public void UpdateDocumentStatus(Session session, DocumentStatus status)
        {
            // The documents are read before the security override is entered, so this read still
            // runs under the session's normal query checks.
            var bdList = this.GetDocuments(session);

            // Inside this block the session's document query security checks are overridden, so
            // every document in the set is updated whatever the current user's access.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                foreach (var bd in bdList)
                {
                    var document = Document.FromID(session, bd.DocumentID);
                    // A document ID that no longer loads is skipped, not treated as an error.
                    if (document != null)
                    {
                        // Only MarkedForRescan sets the rescan flag; every other status clears it.
                        if (status == DocumentStatus.MarkedForRescan)
                        {
                            document.MarkDocumentForRescan(this.ScanQueueID, true, false);
                        }
                        else
                        {
                            document.MarkDocumentForRescan(this.ScanQueueID, false, false);
                        }

                        // The status is assigned after the rescan call, so the value given here is
                        // the one that is saved.
                        document.Status = status;
                        document.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the scan process ID related to this document set.
        /// </summary>
        /// <param name="session">The session to apply.</param>
        /// <returns>The scan process id.</returns>
        public long GetScanProcessID(Session session)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetScanProcessIDByDocSetID(this.DocumentSetID);
        }

        /// <summary>
        /// Returns all the batch documents that are part of this document set.
        /// </summary>
        /// <param name="session">The session to apply.</param>
        /// <returns>Returns a <see cref="BatchDocumentList"/>.</returns>
        public BatchDocumentList GetDocuments(Session session)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetDocumentsBySetID(DocumentSetID);
        }

        /// <summary>
        /// Returns the number of batch documents that are part of this document set.
        /// </summary>
        /// <param name="session">The session to apply.</param>
        /// <returns>Long.</returns>
        public long GetDocumentCount(Session session)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetDocSetDocumentCount(DocumentSetID);
        }

        /// <summary>
        /// Adds a Batch Document into the specified set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="document">The document.</param>
        public void AddDocument(Session session, BatchDocument document)
        {
            UpdateOrAddDocument(session, document, BatchDocumentSubStatus.None);
        }

        /// <summary>
        /// Update status and substatus of a batch document before added to a set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="document">The document.</param>
        /// <param name="substatus">The substatus.</param>
        public void UpdateOrAddDocument(Session session, BatchDocument document, BatchDocumentSubStatus substatus)
        {
            // The set ID is stamped on the document first, so it is part of the state that
            // MoveToStep and Save write.
            document.DocumentSetID = this.DocumentSetID;

            // The document is moved only when its step differs from the set's step, which avoids a
            // redundant step change.
            if (document.StatusStepID != this.StatusStepID)
            {
                BatchDocumentStep step = BatchDocumentStep.FromID(session, this.StatusStepID, true);
                document.MoveToStep(session, step, substatus);
            }

            // The document is saved even when it was not moved, so the new set ID is always
            // written.
            document.Save(session);
        }

        /// <summary>
        /// Add new batch document.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="document">BatchDocument</param>
        /// <param name="substatus">BatchDocumentSubStatus value</param>
        public void AddNewBatchDocument(Session session, BatchDocument document, BatchDocumentSubStatus substatus)
        {
            document.DocumentSetID = this.DocumentSetID;

            if (document.StatusStepID != this.StatusStepID)
            {
                BatchDocumentStep step = BatchDocumentStep.FromID(session, this.StatusStepID, true);
                document.MoveToStep(session, step, substatus, true);
            }
        }

        /// <summary>
        /// Adds a range of batch documents into the set and 
        /// updates the given step accordingly.
        /// </summary>
        /// <param name="session">The <see cref="Session"/>.</param>
        /// <param name="documents">The <see cref="BatchDocument"/>s to move.</param>
        /// <param name="step">The <see cref="BatchDocumentStep"/> to move to.</param>
        public void AddDocumentRange(Session session, IEnumerable<BatchDocument> documents, BatchDocumentStep step)
        {
            // A null step makes this a no-op: the documents are neither changed in memory nor
            // updated in the database.
            if (step != null)
            {
                // The in-memory objects are updated to match the bulk update below; the ad hoc
                // target is cleared to 0 on each.
                foreach (BatchDocument doc in documents)
                {
                    doc.DocumentSetID = this.DocumentSetID;
                    doc.StatusStepID = step.ID;
                    doc.AdHocTargetId = 0;
                }

                // This is a lazy query, so documents is enumerated a second time here; a sequence
                // that yields new objects on every pass would not carry the changes made above.
                var documentIDs = documents.Select(doc => doc.DocumentID);
                var da = new BatchDocumentDataAccess(session);
                // One bulk database call sets the set and step for every ID, instead of saving
                // each document on its own.
                da.BulkUpdateDocumentSet(documentIDs, this.DocumentSetID, step.ID, 0);
            }
        }

        /// <summary>
        /// Moves this document set to the specified step and also moves all
        /// the documents in the document set to that same step. Does
        /// not perform action rules.
        /// </summary>
        /// <param name="session">The user <see cref="Session"/>.</param>
        /// <param name="targetStep">The step being moved to.</param>
        /// <param name="subStatus">The substatus that should be set on each document.</param>
        internal void MoveToStep(Session session, BatchDocumentStep targetStep, BatchDocumentSubStatus subStatus = BatchDocumentSubStatus.None)
        {
            // Each document is moved one at a time before the set's own step is changed and saved.
            var docs = GetDocuments(session);

            foreach (BatchDocument doc in docs)
            {
                doc.MoveToStep(session, targetStep, subStatus);
            }

            // Assigning the ID clears the cached StatusStep, so the next read reloads it as
            // targetStep's step.
            this.StatusStepID = targetStep.ID;
            Save(session);
        }

        /// <summary>
        /// Updates the database with the most recent values of
        /// this data object.
        /// </summary>
        /// <param name="session">Session to update the content data object.</param>
        internal void Save(Session session)
        {
            var da = new BatchDocumentDataAccess(session);
            da.SaveDocumentSet(this);
        }

        /// <summary>
        /// Retrieves the specified document set.
        /// </summary>
        /// <param name="session">The session to apply.</param>
        /// <param name="documentSetID">Document Set num.</param>
        /// <returns>The specified doc set, or null if doc set does not exist.</returns>
        public static BatchDocumentSet FromID(Session session, long documentSetID)
        {
            var da = new BatchDocumentDataAccess(session);
            documentset docSetContent = da.GetDocumentSetByID(documentSetID);
            if (docSetContent == null)
            {
                return null;
            }

            // The data object from the database is wrapped as it is; BatchID and StatusStepID come
            // from it, and Batch is left unset.
            return new BatchDocumentSet(session, docSetContent);
        }

        /// <summary>
        /// Get all document sets related to a BatchDocumentAction.
        /// ex. Scan, Validate.
        /// </summary>
        /// <param name="session">The application Session object.</param>
        /// <param name="action">The action to retrieve.</param>
        /// <param name="displayedScanQueues">The list of scan queues to search on.  Can be null.</param>
        /// <param name="includeInactiveProcesses">If true, include processes that can't be executed.</param>
        /// <param name="getDocumentCounts">True if we also need to get the document counts.</param>
        /// <returns>The list of batch document sets.</returns>
        public static BatchDocumentSetList GetBatchDocSetsByAction(
            Session session,
            BatchDocumentAction action,
            ScanQueueList displayedScanQueues,
            bool includeInactiveProcesses,
            bool getDocumentCounts)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetBatchDocSetsByAction(action, displayedScanQueues, includeInactiveProcesses, getDocumentCounts);
        }

        /// <summary>
        /// Get all document sets for a status step ID.
        /// </summary>
        /// <param name="session">The application Session object.</param>
        /// <param name="statusStepID">The status step ID to retrieve.</param>
        /// <param name="displayedScanQueues">The list of scan queues to search on.  Can be null.</param>
        /// <param name="getDocumentCounts">True if we also need to get the document counts.</param>
        /// <returns>The list of batch document sets.</returns>
        public static BatchDocumentSetList GetBatchDocSetsByStatusStepID(
            Session session,
            long statusStepID,
            ScanQueueList displayedScanQueues,
            bool getDocumentCounts)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetBatchDocSetsByStatusStepID(statusStepID, displayedScanQueues, getDocumentCounts);
        }

        /// <summary>
        /// Gets all Document Sets with the given status step and sub status.
        /// </summary>
        /// <param name="session">The application <see cref="Session"/> object.</param>
        /// <param name="statusStepID">The source <see cref="BatchDocumentStep"/> ID to retrieve.</param>
        /// <param name="subStatus">The <see cref="BatchDocumentSubStatus"/> to retrieve</param>
        /// <param name="displayedScanQueues">The list of scan queues to search on.  Can be null.</param>
        /// <param name="getDocumentCounts">True if we also need to get the document counts.</param>
        /// <returns>The list of batch document sets.</returns>
        public static BatchDocumentSetList GetBatchDocSetsByStatusStepIDAndSubStatus(
            Session session,
            long statusStepID,
            long subStatus,
            ScanQueueList displayedScanQueues,
            bool getDocumentCounts)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetBatchDocSetsByStatusStepIDAndSubStatus(statusStepID, subStatus, displayedScanQueues, getDocumentCounts);
        }

        /// <summary>
        /// Returns the next document set available that is not locked.
        /// Uses the currently selected document set to determine where
        /// to start searching for the next document set.  
        /// </summary>
        /// <param name="session">Session of the user.</param>
        /// <param name="displayedScanQueues">Set of queues being viewed.</param>
        /// <param name="action">Action of the document set we are currently looking at.</param>
        /// <param name="batchNum">Batch number of the currently selected document set.</param>
        /// <param name="docSetID">Document Set num of the currently selected document set.</param>
        /// <param name="statusStep">Status step num of the currently selected document set.</param>
        /// <param name="subStatus">Substatus of the currently selected document stel.</param>
        /// <returns>Next unlocked document set.  Returns null if none found.</returns>
        public static BatchDocumentSet GetNextUnlockedDocSet(Session session, ScanQueueList displayedScanQueues, long action,
                                                             long batchNum, long docSetID, long statusStep, long subStatus)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetNextUnlockedDocSet(displayedScanQueues, action, batchNum, docSetID , statusStep, subStatus);
        }

        /// <summary>
        /// Retrieves all the scanned documents in the Batch Document Set with the given ID.
        /// </summary>
        /// <param name="session">The Session the document set resides within.</param>
        /// <param name="batchDocumentSetID">The ID of the Document Set.</param>
        /// <returns>All Scanned Documents in the Document Set.</returns>
        public static DocumentList GetBatchDocumentsByBatchDocumentSetID(Session session, long batchDocumentSetID)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetDocumentsByBatchDocumentSet(batchDocumentSetID);
        }

        /// <summary>
        /// Gets all Document Sets with the given batch id.
        /// </summary>
        /// <param name="session">The application <see cref="Session"/> object.</param>
        /// <param name="batchID">The source <see cref="BatchScan"/> ID to retrieve.</param>
        /// <param name="getDocumentCounts">True if we also need to get the document counts.</param>
        /// <returns>The list of batch document sets.</returns>
        public static BatchDocumentSetList GetBatchDocSetsByBatchId(
            Session session,
            long batchID,
            bool getDocumentCounts = false)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetBatchDocSetsByBatchID(batchID, getDocumentCounts);
        }

        /// <summary>
        /// Gets the <see cref="BatchDocumentSet" /> awaiting commit with the given batch id.
        /// </summary>
        /// <param name="session">The application <see cref="Session" /> object.</param>
        /// <param name="batchID">The source <see cref="BatchScan" /> ID to retrieve.</param>
        /// <returns>The batch document set awaiting commit.</returns>
        public static BatchDocumentSet GetBatchDocSetAwaitingCommitByBatchId(
           Session session,
           long batchID)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetBatchDocumentSetAwaitingCommitByBatchID(batchID);
        }

        /// <summary>
        /// Returns the <see cref="BatchDocumentSet"/> from session, step id, and batch id.
        /// </summary>
        /// <param name="session"> Session </param>
        /// <param name="statusStepID">The status step id.</param>
        /// <param name="batchID">The batch ID.</param>
        /// <returns>The <see cref="BatchDocumentSet"/>.</returns>
        public static BatchDocumentSet FromStatusStepIDAndBatchID(Session session, long statusStepID, long batchID)
        {
            var da = new BatchDocumentDataAccess(session);

            // An existing set for this step and batch is returned first, so a second set is
            // created only when none exists.
            var docSet = da.GetBatchDocumentSetByStatusStepIDAndBatchID(statusStepID, batchID);
            if (docSet != null)
            {
                return docSet;
            }

            // With no set found, one is created only when there are batch documents in that step
            // and batch and the batch resolves to a scan queue ID above 0.
            var batchDocs = da.GetBatchDocumentsByStatusStepIDAndBatchID(statusStepID, batchID);
            if ((batchDocs != null) && (batchDocs.Count > 0))
            {
                long scanQueueId = ScanQueue.GetScanQueueIDFromBatchID(session.DataSourceName, batchID);
                if (scanQueueId > 0)
                {
                    return BatchDocumentSet.Create(session, statusStepID, batchID, scanQueueId, batchDocs);
                }
            }

            // Null means no set exists and there were no documents to build one from, or the scan
            // queue could not be resolved.
            return null;
        }

        /// <summary>
        /// Creates a <see cref="BatchDocumentSet"/> from status step id, batch id, and and scan queue id.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="statusStepID">The status step id.</param>
        /// <param name="batchID">Document set's associated batch ID.</param>
        /// <param name="scanQueueID">The scan queue id.</param>
        /// <param name="documents">Optional documents to be added to the set.</param>
        /// <returns>The <see cref="BatchDocumentSet"/></returns>
        public static BatchDocumentSet Create(Session session, long statusStepID, long batchID, long scanQueueID, IEnumerable<BatchDocument> documents = null)
        {
            var da = new BatchDocumentDataAccess(session);
            // The data access layer creates and stores the new set row; the documents are attached
            // only after that.
            BatchDocumentSet newSet = da.GenerateBatchDocumentSet(batchID, scanQueueID, statusStepID);
            // With no documents given, an empty sequence is passed so that AddDocumentRange has
            // nothing to do; a set whose step cannot be loaded gets no documents either, since the
            // step is null.
            newSet.AddDocumentRange(session, documents ?? Enumerable.Empty<BatchDocument>(), newSet.StatusStep);
            return newSet;
        }

        /// <summary>
        /// Adds the new content object document to an existing BatchDocumentSet along with
        /// the batch status, step, and substatus of the existing document in the set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="newDocumentID">New document ID.</param>
        /// <param name="existingSetDocumentID">Existing set document ID.</param>
        /// <param name="subStatus">The sub status for new document.</param>
        public static void AddCoreDocumentToDocumentSet(
            Session session,
            long newDocumentID,
            long existingSetDocumentID,
            BatchDocumentSubStatus subStatus)
        {
            AddCoreDocumentToDocumentSet(session, Document.FromID(session, newDocumentID), Document.FromID(session, existingSetDocumentID), subStatus);
        }

        /// <summary>
        /// Adds the new content object document to an existing BatchDocumentSet along with
        /// the batch status, step, and substatus of the existing document in the set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="newDocument">New content object document.</param>
        /// <param name="existingSetDocumentID">Existing set document ID.</param>
        /// <param name="subStatus">The sub status for new document.</param>
        public static void AddCoreDocumentToDocumentSet(
            Session session,
            Document newDocument,
            long existingSetDocumentID,
            BatchDocumentSubStatus subStatus)
        {
            AddCoreDocumentToDocumentSet(session, newDocument, Document.FromID(session, existingSetDocumentID), subStatus);
        }

        /// <summary>
        /// Adds the new content object document to an existing BatchDocumentSet along with
        /// the batch status, step, and substatus of the existing document in the set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="newDocumentID">New document ID.</param>
        /// <param name="existingSetDocument">Existing set document.</param>
        /// <param name="subStatus">The sub status for new document.</param>
        public static void AddCoreDocumentToDocumentSet(
            Session session,
            long newDocumentID,
            Document existingSetDocument,
            BatchDocumentSubStatus subStatus)
        {
            AddCoreDocumentToDocumentSet(session, Document.FromID(session, newDocumentID), existingSetDocument, subStatus);
        }

        /// <summary>
        /// Adds the new content object document to an existing BatchDocumentSet along with
        /// the batch status, step, and substatus of the existing document in the set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="newDocument">New content object document.</param>
        /// <param name="existingSetDocument">Existing content object document.</param>
        public static void AddCoreDocumentToDocumentSet(
            Session session,
            Document newDocument,
            Document existingSetDocument)
        {
            // This overload copies the existing batch document's own substatus to the new
            // document.
            Guard.VerifyArgumentNotNull(existingSetDocument, "existingSetDocument");
            var existingBatchDoc = BatchDocument.FromID(session, existingSetDocument.ID);

            // If the existing document has no batch document, the call does nothing and raises no
            // error.
            if (existingBatchDoc != null)
            {
                AddCoreDocumentToDocumentSet(session, newDocument, existingBatchDoc, existingBatchDoc.BatchDocSubStatus);
            }
        }

        /// <summary>
        /// Adds the new content object document to an existing BatchDocumentSet along with
        /// the batch status, step, and substatus of the existing document in the set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="newDocument">New content object document.</param>
        /// <param name="existingSetDocument">Existing content object document.</param>
        /// <param name="subStatus">The sub status for new document.</param>
        public static void AddCoreDocumentToDocumentSet(
            Session session,
            Document newDocument,
            Document existingSetDocument,
            BatchDocumentSubStatus subStatus)
        {
            Guard.VerifyArgumentNotNull(existingSetDocument, "existingSetDocument");
            var existingBatchDoc = BatchDocument.FromID(session, existingSetDocument.ID);

            if (existingBatchDoc != null)
            {
                AddCoreDocumentToDocumentSet(session, newDocument, existingBatchDoc, subStatus);
            }
        }

        /// <summary>
        /// All the public overloads end here; every one needs a non-null new document and existing
        /// batch document.
        /// </summary>
        private static void AddCoreDocumentToDocumentSet(
            Session session,
            Document newDocument,
            BatchDocument original,
            BatchDocumentSubStatus subStatus)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(newDocument, "newDocument");
            Guard.VerifyArgumentNotNull(original, "original");

            // An existing document that belongs to no set (set ID 0) gives the new document
            // nothing to join, so nothing is added.
            bool containsDocumentSet = original.DocumentSetID > 0;
            if (containsDocumentSet)
            {
                BatchDocumentSet docSet = BatchDocumentSet.FromID(session, original.DocumentSetID);
                if ((docSet != null) && (docSet.StatusStepID > 0))
                {
                    BatchDocumentStep step = BatchDocumentStep.FromID(session, docSet.StatusStepID, true);
                    // A step with no scan process link cannot give the new batch document its
                    // process, so the add is skipped.
                    if ((step != null) && (step.ScanProcessXScanQueueID > 0))
                    {
                        BatchDocument newBatchDoc = new BatchDocument(newDocument.ID, step.ScanProcessXScanQueueID);
                        docSet.UpdateOrAddDocument(session, newBatchDoc, subStatus);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the new content object document to an existing BatchDocumentSet along with
        /// the batch status, step, and substatus of the existing document in the set.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="newDocuments">New content objects.</param>
        /// <param name="documentSet">Document set.</param>
        /// <param name="subStatus">The sub status for the new documents.</param>
        public static void AddCoreDocumentsToDocumentSet(
            Session session,
            IEnumerable<Document> newDocuments,
            BatchDocumentSet documentSet,
            BatchDocumentSubStatus subStatus)
        {
            Guard.VerifyArgumentNotNull(newDocuments, "newDocuments");
            Guard.VerifyArgumentNotNull(documentSet, "documentSet");
            // StatusStep is read only after the ID check, so the lazy load is never tried for a
            // set with no step.
            if ((documentSet.StatusStepID > 0) && (documentSet.StatusStep.ScanProcessXScanQueueID > 0))
            {
                var scanProcess = ScanQueueProcess.FromID(session, documentSet.StatusStep.ScanProcessXScanQueueID);
                if (scanProcess != null)
                {
                    var batchDocs = ScanProcessManager.CreateBatchDocumentFromCoreDocuments(session, scanProcess, newDocuments);
                    // The substatus is set on each new batch document before the range is added,
                    // so it is in place when the set assigns its step.
                    batchDocs.SafeForEach(batchDoc => batchDoc.BatchDocSubStatus = subStatus);
                    documentSet.AddDocumentRange(session, batchDocs, documentSet.StatusStep);
                }
            }
        }

        /// <summary>
        /// Update sub status for the batch documents that match the given batch document ids.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <param name="subStatus">New substatus for the batch documents.</param>
        /// <param name="batchDocumentIDs">All batch document ids to be updated.</param>
        public static void UpdateSubStatuses(
            Session session,
            BatchDocumentSubStatus subStatus,
            IEnumerable<long> batchDocumentIDs)
        {
            Guard.VerifyArgumentNotNull(batchDocumentIDs);
            // An empty ID list is rejected here, so at least one ID always reaches the data access
            // layer.
            Guard.VerifyArgumentGreaterThanZero(batchDocumentIDs.Count(), "batchDocumentIDs");

            BatchDocumentDataAccess da = new BatchDocumentDataAccess(session);
            da.UpdateBatchDocumentSubStatusForDocuments(subStatus, batchDocumentIDs);
        }

        #region Brainware Bulk Import
        /// <summary>
        /// Gets the batch document set IDs from set IDs that are completed in brainware step.
        /// </summary>
        /// <param name="session">The session to execute this operation in.</param>
        public static IEnumerable<long> GetDocSetIDsCompletedInBrainwareStep(Session session)
        {
            BatchDocumentDataAccess da = new BatchDocumentDataAccess(session);
            return da.GetDocSetIDsOfCompletedDocSetsInBrainware();
        }

        /// <summary>
        /// Checks for batch documents awaiting within the provided core document IDs.
        /// Returns a dictionary with the batch document ID as the key and a <see cref="Tuple{ScanQueueID, StatusStepID}"/>
        /// pair as the value.
        /// </summary>
        /// <param name="session">The session to execute this operation in.</param>
        /// <param name="docIDs">Core document IDs to confirm.</param>
        public static Dictionary<long, Tuple<long, long>> GetAwaitingBatchDocumentScanQueueAndStatusStepIDsFromList(
            Session session,
            IEnumerable<long> docIDs)
        {
            BatchDocumentDataAccess da = new BatchDocumentDataAccess(session);
            return da.GetAwaitingBatchDocumentScanQueueAndStatusStepIDsFromList(docIDs);
        }
        #endregion

        /// <summary>
        /// Get all document sets and batches for a status step.
        /// </summary>
        /// <param name="session">The application Session object.</param>
        /// <param name="statusStepID">The status step ID to retrieve.</param>
        /// <returns>The list of batch document sets.</returns>
        public static BatchDocumentSetList GetDocSetsAndBatchesByStatusStepID(Session session, long statusStepID)
        {
            var da = new BatchDocumentDataAccess(session);
            return da.GetDocumentSetsAndBatchesByStatusStepID(statusStepID);
        }

        /// <summary>
        /// Gets the ID of this <see cref="ILockable"/> for use with locking.
        /// </summary>
        public long LockKeyID
        {
            get
            {
                return this.DocumentSetID;
            }
        }

        /// <summary>
        /// Gets the Lock type for this <see cref="ILockable"/>.
        /// </summary>
        public LockType LockType
        {
            get
            {
                return LockType.BatchDocumentSet;
            }
        }

        /// <summary>
        /// Gets the lock time of this <see cref="ILockable"/>.
        /// </summary>
        public DateTime LockTime
        {
            // This returns the current time on every read, not the time the lock was taken.
            get
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Returns a flag indicating if the <see cref="ILockable"/> is already locked.
        /// If so the lock is returned as a <see cref="LockableItem"/>.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="currentLock">The current lock.</param>
        /// <returns>True if Locked.</returns>
        public bool IsLocked(Session session, out LockableItem currentLock)
        {
            var lockManager = new LockManager(session);
            var lockable = new LockableItem(session, this);
            return lockManager.IsLocked(lockable, out currentLock);
        }

        /// <summary>
        /// Applies the lock to this <see cref="ILockable"/>.
        /// </summary>
        /// <param name="session">The <see cref="Session"/>.</param>
        /// <param name="reacquireLock">if reacquiring a lock we do not want to 
        /// override a record history coin toss.</param>
        public void Lock(Session session, bool reacquireLock = false)
        {
            // Lock throws when the lock cannot be taken; TryLock uses the same path but returns
            // false instead.
            var failureOption = FailureOptions.ThrowException;
            LockableItem crntLock;
            this.tryLock(session, failureOption, out crntLock, reacquireLock);
        }

        /// <summary>
        /// Returns a flag indicating if the lock was successful.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="lockableItem">The current lock.</param>
        /// <returns>True if the lock was successful.</returns>
        public bool TryLock(Session session, out LockableItem lockableItem)
        {
            var failureOption = FailureOptions.NoException;
            return this.tryLock(session, failureOption, out lockableItem);
        }

        /// <summary>
        /// Remove the lock of this <see cref="ILockable"/>.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="options">The available options.</param>
        /// <returns>True if the lock was successfully removed.</returns>
        private bool tryUnlock(Session session, FailureOptions options)
        {
            var lockManager = new LockManager(session);
            var lockable = new LockableItem(session, this);
            if (lockManager.TryUnlock(lockable))
            {
                return true;
            }

            // Whether this throws or just logs and returns depends on options; with NoException,
            // false is returned.
            CommonCoreGuard.ThrowOptionalApplicationException("Could not unlock document set #(" + this.DocumentSetID + ").", options);
            return false;
        }

        /// <summary>
        /// Applies a lock to this <see cref="ILockable"/>.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="options">The available options.</param>
        /// <param name="current">The current lock.</param>
        /// <param name="reacquireLock">if we are reacquiring a lock that we already have,
        /// we do not want to give a record history coin toss.</param>
        /// <returns>True if the feature was successfully locked.</returns>
        private bool tryLock(Session session, FailureOptions options, out LockableItem current, bool reacquireLock = false)
        {
            var lockManager = new LockManager(session);
            var lockable = new LockableItem(session, this);
            // reacquireLock is passed through so that taking back a lock the caller already holds
            // does not repeat the record history coin toss.
            var success = lockManager.TryLock(lockable, reacquireLock, out current);
            if (!success)
            {
                if (options == FailureOptions.ThrowException)
                {
                    throw new Exception("Batch Document Set Lock Error");
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Remove the lock of this <see cref="ILockable"/>.
        /// </summary>
        /// <param name="session">The session.</param>
        public void Unlock(Session session)
        {
            var options = FailureOptions.ThrowException;
            this.tryUnlock(session, options);
        }

        /// <summary>
        /// Remove the lock of this <see cref="ILockable"/>.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>True if the lock was successfully removed.</returns>
        public bool TryUnlock(Session session)
        {
            var options = FailureOptions.NoException;
            return this.tryUnlock(session, options);
        }

        IEnumerable<Document> ISessionBasedContainer<Document>.Get(Session session)
        {
            // The batch documents are mapped to core documents lazily, one load per item as the
            // result is enumerated; a document that fails to load may show up as null.
            return this.GetDocuments(session).Select(batchDoc => Document.FromID(session, batchDoc.DocumentID));
        }

        void ISessionBasedContainer<Document>.Add(Session session, Document item)
        {
            var batchDoc = BatchDocument.FromID(session, item.ID);
            if (batchDoc == null)
            {
                // The item's own batch is tried first and this set's batch is the fallback; if
                // neither loads, the call on the result throws.
                long scanProcessID = (BatchScan.FromID(session, item.BatchID) ?? BatchScan.FromID(session, this.BatchID)).GetScanProcessID();
                // A scan process ID of 0 means the batch gave none, so the process link of the
                // set's current step is used instead.
                if (scanProcessID == 0)
                {
                    var step = BatchDocumentStep.FromID(session, this.StatusStepID, true);
                    if (step != null)
                    {
                        scanProcessID = step.ScanProcessXScanQueueID;
                    }
                }

                batchDoc = new BatchDocument(item.ID, scanProcessID);
            }

            AddDocument(session, batchDoc);
        }

        void ISessionBasedContainer<Document>.Remove(Session session, Document item)
        {
            var batchDoc = BatchDocument.FromID(session, item.ID);
            // An item is removed only when it belongs to this set; clearing the set ID to 0
            // detaches it but keeps the batch document.
            if (batchDoc != null && batchDoc.DocumentSetID == this.DocumentSetID)
            {
                batchDoc.DocumentSetID = 0;
                batchDoc.Save(session);
            }
        }

        /// <summary>
        /// A change-detection value for a listed document set, built like
        /// <see cref="BatchDocumentStep.GetHashCode(BatchDocumentStep, string)"/>: each shown field
        /// followed by "|", hashed with SHA-256 and the four 8-byte pieces XORed together.
        /// </summary>
        public static long GetHashCode(BatchDocumentSet docSet, long scanProcessXScanQueueID, bool getDocCounts, string lockedBy)
        {
            var key = new System.Text.StringBuilder();
            key.Append(docSet.DocumentSetID + "|");
            key.Append(docSet.BatchID + "|");
            key.Append((docSet.Batch != null ? docSet.Batch.Name : string.Empty) + "|");
            key.Append((docSet.Batch?.ScanQueue != null ? docSet.Batch.ScanQueue.ID.ToString() : string.Empty) + "|");
            key.Append(docSet.StatusStepID + "|");
            key.Append((long)docSet.DocumentSetSubStatus + "|");
            key.Append(scanProcessXScanQueueID + "|");
            key.Append((getDocCounts ? docSet.DocumentCount.ToString() : string.Empty) + "|");
            key.Append(lockedBy + "|");
            byte[] input = System.Text.Encoding.UTF8.GetBytes(key.ToString());
            var sha256 = new System.Security.Cryptography.SHA256Cng();
            return sha256.ComputeHash(input).Slice(8).Select(slice => BitConverter.ToInt64(slice.ToArray(), 0)).Aggregate((sum, index) => sum ^ index);
        }

        ISessionBasedContainer<Document> ISessionBasedContainer<Document>.CreateNewContainer(Session session)
        {
            // The new container copies this set's step, batch and queue but contains no documents.
            return BatchDocumentSet.Create(session, StatusStepID, BatchID, ScanQueueID);
        }
    }
}
