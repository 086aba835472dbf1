/*
 * Declares paired operations that find and remove work item rows pointing at queues or documents
 * that no longer exist, plus a pair for documents with inconsistent status. Each Get method takes
 * life cycle IDs and returns the missing IDs referenced by one table. Its matching Delete removes
 * that table's rows that reference those IDs, so the array a Get returns is the input for the
 * Delete that follows it.
 */
using System;
using System.Collections.Generic;
using FenteLor;

namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Defines data access functions for fixing work item referential integrity.
    /// "Referential Integrity" means pointers in the database to other database objects remain valid.
    /// </summary>
    internal interface IWorkItemReferentialIntegrityDataAccess
    {
        #region Deleted Queue References

        long[] GetDeletedQueueIdsReferencedByItemLCRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Takes only queue IDs, with no life cycle IDs, unlike the document deletes below.
        /// </summary>
        void DeleteItemLC_Queue( IEnumerable<long> queueIds );

        long[] GetDeletedQueueIdsReferencedByWorkItemLCRows( IEnumerable<long> lifeCycleIds );

        void DeleteWorkItemLC_Queue( IEnumerable<long> queueIds );

        long[] GetDeletedQueueIdsReferencedByWorkItemLCUnavailRows( IEnumerable<long> lifeCycleIds );

        void DeleteWorkItemLCUnavail_Queue( IEnumerable<long> queueIds );

        #endregion

        #region Deleted Document References

        long[] GetDeletedDocumentIdsReferencedByItemLCRows( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// Both the life cycle IDs given to the lookup and the missing document IDs it returned are
        /// passed here.
        /// </summary>
        void DeleteItemLC_Document( IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds );

        long[] GetDeletedDocumentIdsReferencedByWorkItemLCRows( IEnumerable<long> lifeCycleIds );

        void DeleteWorkItemLC_Document( IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds );

        long[] GetDeletedDocumentIdsReferencedByWorkItemLCUnavailRows( IEnumerable<long> lifeCycleIds );

        void DeleteWorkItemLCUnavail_Document( IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds );

        long[] GetDeletedDocumentIdsReferencedByItemLCxUserRows( IEnumerable<long> lifeCycleIds );

        void DeleteItemLCxUser_Document( IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds );

        long[] GetDeletedDocumentIdsReferencedByWorkItemLCxAssignmentRows( IEnumerable<long> lifeCycleIds );

        void DeleteWorkItemLCxAssignment_Document( IEnumerable<long> lifeCycleIds, IEnumerable<long> docIds );

        #endregion

        #region Deleted Document With Inconsistent Status

        IEnumerable<Tuple<itemlc, long>> GetDocumentWithInconsistentStatus( IEnumerable<long> lifeCycleIds );

        /// <summary>
        /// newStatus is an ItemLC IsDoc value from WorkflowDocumentStatus, such as Active 0 or
        /// Deleted 16, applied to one document within the given life cycles.
        /// </summary>
        void UpdateDocumentStatus( IEnumerable<long> lifeCycleIds, long docId, long newStatus );

        #endregion
    }
}
