/*
 * Wraps an itemdataxstatus row that ties a document to a scan process, a routing step, a
 * sub-status, an ad hoc target and a document set, and exposes it as a lockable item keyed by
 * document ID. Step changes go through MoveToStep, which rejects steps from another scan process
 * and clears the ad hoc target before persisting the row. Each lookup, save, create and delete
 * builds a fresh BatchDocumentDataAccess from the session. Transition history is read from the
 * transition log data access for the session's data source.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Batch
{
    public class BatchDocument : CoreDataObjectContainerSessionBased<itemdataxstatus>, ILockable
    {
        /// <summary>
        /// Maps to itemnum and also serves as LockKeyID and as the key for history lookups and
        /// deletes.
        /// </summary>
        public long DocumentID
        {
            get { return dataObject.itemnum; }
            private set { dataObject.itemnum = value; }
        }

        public long ScanProcessID
        {
            get { return dataObject.scanprocessxsqnum; }
            private set { dataObject.scanprocessxsqnum = value; }
        }

        public long StatusStepID
        {
            get { return dataObject.statusstepnum; }
            internal set { dataObject.statusstepnum = value; }
        }

        /// <summary>
        /// Stored in the batchstatus column; MoveToStep resets it to 0 on every move.
        /// </summary>
        public long AdHocTargetId
        {
            get { return dataObject.batchstatus; }
            set { dataObject.batchstatus = value; }
        }

        /// <summary>
        /// Stored as an int: the setter converts the enum with Convert.ToInt32 and the getter casts
        /// the stored number back.
        /// </summary>
        public BatchDocumentSubStatus BatchDocSubStatus
        {
            set { dataObject.substatus = Convert.ToInt32(value); }
            get { return (BatchDocumentSubStatus)dataObject.substatus; }
        }

        public long DocumentSetID
        {
            get { return dataObject.documentsetnum; }
            internal set { dataObject.documentsetnum = value; }
        }

        /// <summary>
        /// Retrieves the item number from the ITEMDATAXSTATUS table
        /// </summary>
        public long LockKeyID
        {
            get { return DocumentID; }
        }

        /// <summary>
        /// Retrieves the lock type for a Batch Document
        /// </summary>
        public LockType LockType
        {
            get { return LockType.BatchDoc; }
        }

        /// <summary>
        /// Retrieves the current date/time as this is not stored in the database
        /// </summary>
        public DateTime LockTime
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// Only the document and scan process IDs are set here; step, sub-status, ad hoc target and
        /// document set are not assigned.
        /// </summary>
        public BatchDocument(long documentID, long scanProcessID)
        {
            DocumentID = documentID;
            ScanProcessID = scanProcessID;
        }

        /// <summary>
        /// Wraps an already loaded row without changing any of its fields.
        /// </summary>
        internal BatchDocument(itemdataxstatus dataObject) : base(dataObject)
        {
        }

        [Obsolete("For serialization only.")]
        public BatchDocument()
        {
        }

        /// <summary>
        /// Moves a document to a specified step. Checks that the destination step is valid in the current 
        /// routing (scan process). 
        /// Throws an InvalidOperationException if the step is invalid.
        /// </summary>
        public void MoveToStep(Session session, BatchDocumentStep batchDocumentStep, BatchDocumentSubStatus subStatus, bool createBatchDoc = false)
        {
            // Example: a step whose ScanProcessXScanQueueID is 7 is rejected for a document with
            // ScanProcessID 5, before any field changes, so nothing is saved.
            if (batchDocumentStep.ScanProcessXScanQueueID != ScanProcessID)
            {
                throw new InvalidOperationException("Cannot move to document to step outside of the current Scan Process");
            }

            StatusStepID = batchDocumentStep.ID;
            BatchDocSubStatus = subStatus;

            AdHocTargetId = 0;

            // True inserts a new row through CreateBatchDocument; false goes through Save, which
            // calls UpdateOrCreateBatchDocument.
            if (createBatchDoc)
            {
                CreateBatchDocument(session);
            }
            else
            {
                Save(session);
            }
        }

        public IList<DocumentTransitionLogEntry> GetTransitionHistory(Session session)
        {
            // Uses the registry's current factory to create the log data access for the session's
            // data source, then filters by this DocumentID.
            return TransitionLogDataAccessRegistry.Instance.GetService().Create(session.DataSourceName).GetDocumentLogEntriesByDocument(DocumentID);
        }

        public void Save(Session session)
        {
            Data.BatchDocumentDataAccess dataAccess = new Data.BatchDocumentDataAccess(session);
            dataAccess.UpdateOrCreateBatchDocument(this);
        }

        public void CreateBatchDocument(Session session)
        {
            Data.BatchDocumentDataAccess dataAccess = new Data.BatchDocumentDataAccess(session);
            dataAccess.CreateBatchDocument(this);
        }

        public static BatchDocument FromID(Session session, long documentID)
        {
            Data.BatchDocumentDataAccess dataAccess = new Data.BatchDocumentDataAccess(session);
            return dataAccess.GetBatchDocument(documentID);
        }

        internal static void DeleteByID(Session session, long documentID)
        {
            // The document is loaded first and removed only if found, so an unknown ID does
            // nothing; the delete uses the loaded object's DocumentID.
            BatchDocument bdoc = FromID(session, documentID);

            if (bdoc != null)
            {
                Data.BatchDocumentDataAccess dataAccess = new Data.BatchDocumentDataAccess(session);
                dataAccess.RemoveBatchDocumentByID(bdoc.DocumentID);
            }

            return;
        }
    }
}
