using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory to return concrete instances of BatchProcessDataAccess
    /// </summary>
    public class BatchProcessDataAccessAdapterFactory : Meldanix.Core.Data.IBatchProcessDataAccessFactory
    {
        /// <summary>
        /// Creates an instance of an BatchProcessDataAccessAdapter implementation
        /// </summary>
        /// <param name="session">The current session</param>
        /// <returns>An instance of IBatchProcessDataAccess</returns>
        public IBatchProcessDataAccess Create(Session session)
        {
            // The context uses the session's data source.
            return Create(session, BatchProcessContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// Creates an instance of an IBatchProcessDataAccess implementation
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="context">The database context, if any</param>
        /// <returns>An instance of IBatchProcessDataAccess</returns>
        public IBatchProcessDataAccess Create(Session session, IBatchProcessContext context)
        {
            return new BatchProcessDataAccessAdapter(session, context);
        }

        /// <summary>
        /// Creates an instance of an IBatchProcessDataAccess implementation
        /// </summary>
        /// <param name="DataSourceName">The name of the data source</param>
        /// <returns>An instance of IBatchProcessDataAccess</returns>
        public IBatchProcessDataAccess Create(string DataSourceName)
        {
            // Path without a session; adapters built this way convert with a null session.
            return Create(DataSourceName, BatchProcessContext.Create(DataSourceName));
        }

        /// <summary>
        /// Creates an instance of an IBatchProcessDataAccess implementation
        /// </summary>
        /// <param name="DataSourceName">The name of the data source</param>
        /// <param name="context">The database context, if any</param>
        /// <returns>An instance of IBatchProcessDataAccess</returns>
        public IBatchProcessDataAccess Create(string DataSourceName, Infrastructure.IBatchProcessContext context)
        {
            return new BatchProcessDataAccessAdapter(DataSourceName, context);
        }
    }

    /// <summary>
    /// Concrete implementation of BatchProcessDataAccess
    /// </summary>
    public class BatchProcessDataAccessAdapter : Meldanix.Core.Data.IBatchProcessDataAccess
    {
        string _dataSourceName;
        Session _session;
        IBatchProcessContext _context;

        /// <summary>
        /// TDD constructor.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="context">The BatchProcessContext to use</param>
        public BatchProcessDataAccessAdapter(Session session, IBatchProcessContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// TDD constructor.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="context">The BatchProcessContext to use</param>
        internal BatchProcessDataAccessAdapter(string dataSourceName, IBatchProcessContext context)
        {
            // Leaves the session null, so later conversions receive no session.
            _dataSourceName = dataSourceName;
            _context = context;
        }

        /// <summary>
        /// Generates a new batch id and reserves it in the parsedqueue
        /// </summary>
        /// <returns>The id of the batch created</returns>
        public long GenerateBatchNumber()
        {
            // The number comes from the context, which generates and reserves it.
            return _context.GenerateBatchNumber();
        }

        /// <summary>
        /// Gets all of the batch processors IDs
        /// </summary>
        /// <returns>A list of batch processors</returns>
        public DataObjectList<parsefiledesc> GetBatchProcessors()
        {
            // Rows are returned as the raw table type, wrapped in a data object list.
            return _context.GetBatchProcessors().ConvertTo<parsefiledesc, DataObjectList<parsefiledesc>>(_dataSourceName, _session);
        }

        /// <summary>
        /// Retrieves a batch from the parsedqueue
        /// </summary>
        /// <param name="batchID">The ID of the batch we are retrieving</param>
        /// <returns>A batch process object contains all the information from parsedqueue</returns>
        public Batch.BatchProcess GetBatchByID(long batchID)
        {
            parsedqueue row = _context.GetBatchByID(batchID);
            // A missing batch returns null instead of converting an empty row.
            if (row == null)
            {
                return null;
            }
            return row.ConvertTo<parsedqueue, Batch.BatchProcess>(_dataSourceName, _session);
        }

        /// <summary>
        /// Updates the parsedqueue in database with recent BatchProcess object info
        /// </summary>
        /// <param name="batchProcess">The batchprocess object we are working with, with updated information</param>
        /// <returns>The value returned by the update</returns>
        public long Update(Batch.BatchProcess batchProcess)
        {
            // The batch is mapped back to its table row; the context's return value is passed
            // through unchanged.
            return _context.UpdateParsedQueue(batchProcess.As<Batch.BatchProcess, parsedqueue>());
        }

        /// <summary>
        /// Inserts a new parsed queue into database from the information from BatchProcess
        /// </summary>
        /// <param name="batchProcess">The batchprocess object we are gettig the information from, which holds newly inserted row information</param>
        /// <returns>True if there are any successfully inserted rows, else false</returns>
        public bool Insert(Batch.BatchProcess batchProcess)
        {
            // True only when the context reports an inserted row.
            return _context.InsertParsedQueue(batchProcess.As<Batch.BatchProcess, parsedqueue>());
        }
    }
}
