/*
 * Wraps one pending-commit row, maps its columns to typed properties and offers static lookups
 * that read such rows through BatchScanDataAccess. GetAllPendingCommitBatches first finds scan
 * batches in SubmitPendingCommit status within the given queues, then loads the pending-commit
 * rows for their IDs. Both list lookups return null rather than an empty list when there is
 * nothing to look up.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Data;

namespace Meldanix.Core.Batch
{
    public class PendingCommitBatch : CoreDataObjectContainerSessionBased<FenteLor.pendingcommit>
    {
        public long PendingCommitID
        {
            get
            {
                return dataObject.pendcommitnum;
            }
            set
            {
                dataObject.pendcommitnum = value;
            }

        }

        public Int64 BatchID
        {
            get 
            { 
                return dataObject.batchnum; 
            } 
            set 
            { 
                dataObject.batchnum = value; 
            } 
        }

        /// <summary>
        /// Stored as an int; the cast maps the number to a PendingCommitBatchType member.
        /// </summary>
        public PendingCommitBatchType BatchType
        {
            get 
            { 
                return ( PendingCommitBatchType )dataObject.batchtype; 
            } 
            set 
            { 
                dataObject.batchtype = ( int )value; 
            } 
        }

        public Int64 UserID
        {
            get 
            { 
                return dataObject.usernum; 
            } 
            set 
            { 
                dataObject.usernum = value; 
            } 
        }

        public Int64 RegisterID
        {
            get 
            { 
                return dataObject.registernum; 
            } 
            set 
            { 
                dataObject.registernum = value; 
            } 
        }

        public DateTime RequestDate
        {
            get 
            { 
                return dataObject.requestdate; 
            } 
            set 
            { 
                dataObject.requestdate = value; 
            } 
        }

        public DateTime CompletedDate
        {
            get 
            { 
                return dataObject.completeddate; 
            } 
            set 
            { 
                dataObject.completeddate = value; 
            } 
        }

        /// <summary>
        /// The stored value is cast to int first and then to PendingCommitStatus.
        /// </summary>
        public PendingCommitStatus Status
        {
            get 
            { 
                return ( PendingCommitStatus )( int )dataObject.status; 
            } 
            set 
            { 
                dataObject.status = ( int )value; 
            } 
        }

        public string CommitDisposition
        {
            get { return dataObject.commitdisposition; }
            set { dataObject.commitdisposition = value; }
        }

        /// <summary>
        /// Writes through InsertOrUpdatePendingCommit using the session the caller passes in.
        /// </summary>
        public void Save( Session session )
        {
            BatchScanDataAccess db = new BatchScanDataAccess( session );
            db.InsertOrUpdatePendingCommit( this );
        }        
        
        public static PendingCommitBatch FromID( Session session, long id )
        {
            BatchScanDataAccess db = new BatchScanDataAccess( session );
            return db.GetPendingCommitBatch( id );
        }       

        public static PendingCommitBatchList GetAllPendingCommitBatches(Session session, ScanQueueList scanQueues)
        {
            // First step: the scan batches in SubmitPendingCommit status within the given queues;
            // their IDs select the pending-commit rows.
            BatchScanList pendingCommitScanBatches = BatchScan.GetScanBatchesByStatus( session, ( Int64 )BatchStatus.SubmitPendingCommit, scanQueues );

            if( pendingCommitScanBatches.Count > 0 )
            {
                BatchScanDataAccess db = new BatchScanDataAccess( session );

                return db.GetPendingCommitBatches( pendingCommitScanBatches.Select( bs => bs.ID ) );
            }

            // No matching scan batches yields null, not an empty list.
            return null;
        }

        /// <summary>
        /// Gets all individual pending commit batches by a given list of batch IDs.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="batchIDs">The IDs of the batches to retrieve.</param>
        /// <returns>A list of pending commit batches.</returns>
        public static PendingCommitBatchList GetPendingCommitBatchesByIDs( Session session, IEnumerable<long> batchIDs )
        {
            PendingCommitBatchList pendingCommitBatches = null;

            // Count() enumerates batchIDs here and the data access gets the same sequence, so a
            // lazy sequence is evaluated again; an empty sequence returns null.
            if( batchIDs.Count() > 0 )
            {
                BatchScanDataAccess db = new BatchScanDataAccess( session );

                pendingCommitBatches = db.GetPendingCommitBatches( batchIDs );
            }

            return pendingCommitBatches;
        }
    }
}
