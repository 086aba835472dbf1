using Meldanix.Data.Legacy;
using Meldanix.Core.Batch;
using FenteLor;


namespace Meldanix.Core.Data
{
    /// <summary>
    /// Implementation of the BatchProcess data access.    This object should
    /// only be instantiated via the methods in <see cref="Meldanix.Core.Data.BatchProcessDataAccessRegistry"/>.
    /// </summary>
    public class BatchProcessDataAccess : DataAccessBase, IBatchProcessDataAccess
    {
        /// <summary>
        /// Null when built from a data source name alone.
        /// </summary>
        private Session _session;
        private string _datasourceName;

        /// <summary>
        /// BatchProcessDataAccess Constructor using a data source name.
        /// </summary>
        /// <param name="datasourceName"></param>
        public BatchProcessDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// BatchProcessDataAccess Constructor
        /// </summary>
        public BatchProcessDataAccess(Session session)
            : base(session.DataSourceName)
        {
            // session must not be null, because its DataSourceName is read in the base call first.
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        /// <summary>
        /// Generate a new batch number
        /// </summary>
        public long GenerateBatchNumber()
        {
            // The number comes from the legacy batch key sequence of this object's data source.
            return FenteLor.KeyGenerator.GenerateLegacyKey(DataSourceName, LegacyKeys.Batch);
        }

        /// <summary>
        /// Retrieve the list of available batch processors
        /// </summary>
        /// <returns>A DataObjectList(parsefiledesc) list of available batch processors</returns>
        public DataObjectList<parsefiledesc> GetBatchProcessors()
        {
            //Execute the DAL method and return results
            return NewDataOperation().SelectList<DataObjectList<parsefiledesc>>();
        }

        /// <summary>
        /// Retrieve batch from DB
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="batchID">The id of the batch to obtain</param>
        /// <returns>the batch process object</returns>
        [System.Obsolete("This method has been deprecated. Refer to GetBatchByID")]
        internal BatchProcess GetBatchByID(Session session, long batchID)
        {
            // The session argument is not used. The query runs against this object's data source,
            // exactly as GetBatchByID(long) does.
            WhereClause clause = new WhereClause();
            clause.Add(FenteLor.archivedqueue.Columns.BATCHNUM, batchID);

            return NewDataOperation().Select<BatchProcess>(clause);
        }

        /// <summary>
        /// Retrieve batch from DB
        /// </summary>
        /// <param name="batchID">The id of the batch to obtain</param>
        /// <returns>the batch process object</returns>
        public BatchProcess GetBatchByID(long batchID)
        {
            // Filters on BATCHNUM alone. Unlike the log reads, batchID is passed on without a
            // range check.
            WhereClause clause = new WhereClause();
            clause.Add(archivedqueue.Columns.BATCHNUM, batchID);

            return NewDataOperation().Select<BatchProcess>(clause);
        }

        /// <summary>
        /// Attach the batch process to a new session.
        /// </summary>
        /// <param name="obj">The object state</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Hands each loaded object this instance's session, which is null after the
            // data-source-name constructor.
            obj.SessionObject = _session;
        }

        /// <summary>
        /// Updates an existing batch process
        /// This shouldn't be used for normal DIP processing because it doesn't acquire locks.
        /// </summary>
        /// <param name="batchProcess">The batch process</param>
        /// <returns>The id of the batch process.</returns>
        public long Update(BatchProcess batchProcess)
        {
            // The base qualifier is needed. Without it the call binds to this method and recurses
            // until the stack overflows.
            return base.Update(batchProcess);
        }

        /// <summary>
        /// Inserts a new batch process
        /// </summary>
        /// <param name="batchProcess">The batch process to create</param>        
        public bool Insert(BatchProcess batchProcess)
        {
            // The base qualifier is needed. Without it the call binds to this method and recurses.
            return base.Insert(batchProcess);
        }
    }
}
