using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Results for CommittedBatchScan objects. Similar to a ResultsBase object, but secured.
    /// </summary>
    /// 
    /// <remarks>
    /// Although interfaces are available for use in this class,
    /// you are only allowed to use the interface properties or methods
    /// listed. For instance, you may use ICommittedBatchScanResults.BatchType
    /// but are unable to cast one CommittedBatchScanResults as 
    /// an IUnCommittedBatchResults interface. Any attempt to call methods
    /// or properties on an interface not listed as being part
    /// of the interface will fail.
    /// </remarks>
    public class CommittedBatchScanResults : DataObjectResults<CommittedBatchScan>, ICommittedBatchResults
    {
        /// <summary>
        /// The error flag makes any compiled call to this constructor fail, so instances can only
        /// be made through other constructors of the base type.
        /// </summary>
        [Obsolete("Do not use.", true)]
        public CommittedBatchScanResults() { }

        /// <summary>
        /// This function will throw an Exception if you attempt to add the wrong type of object to a Results object.
        /// </summary>
        /// <param name="obj">The object that is about to be added to the Results.</param>
        /// <returns>True if valid object of the correct type and false otherwise.</returns>
        protected override bool allowInsert(CommittedBatchScan obj)
        {
            // The queue lookup uses the queues this session can get, so a queue missing from that
            // list means the user is not permitted to see it.
            ScanQueue scanQueue = ScanQueue.GetScanQueues(_session).Find(obj.ScanQueue.ID);
            // Inserts are refused only when Secure is on and the queue was not found; with Secure
            // off every batch is accepted.
            return !(_secure && scanQueue == null);
        }

        #region ISessionState Members

        public object SessionObject
        {
            get { return _session; }
            // An object that is not a Session gets stored as null here and does not throw.
            set { _session = value as Session; }
        }

        /// <summary>
        /// Accesses the IBatchScanResults.Session property.
        /// </summary>
        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        private Session _session;

        #endregion

        /// <summary>
        /// Retrieves the current committed batch.
        /// </summary>
        /// <value>The current committed batch.</value>
        public CommittedBatchScan CurrentBatch
        {
            // This gives the base type's current item typed as a committed batch.
            get { return Current; }
        }

        /// <summary>
        /// Retrieves the batch type of the current batch scan results.
        /// </summary>
        /// <value>The batch type.</value>
        public Common.Core.BatchType BatchType
        {
            get { return Common.Core.BatchType.CommittedBatchScan; }
        }

        /// <summary>
        /// Determines whether the permissions on a queue apply 
        /// when retrieving batches from the database.
        /// </summary>
        /// <value>True if permissions apply and false otherwise.</value>
        public bool Secure
        {
            get
            {
                return _secure;
            }
            set { _secure = value; }
        }

        /// <summary>
        /// Queue permissions apply unless a caller turns them off.
        /// </summary>
        private bool _secure = true;
    }
}
