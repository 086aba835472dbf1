namespace Meldanix.Core.DataAccessAdapter
{
    using System.Transactions;
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Common;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.Legacy.Extensions;
    using FenteLor;
    using Guard = Meldanix.Common.Guard;

    /// <summary>
    /// Factory to return concrete instances of IBatchLogHistoryDataAccess
    /// </summary>
    public class BatchLogHistoryDataAccessAdapterFactory : Meldanix.Core.Data.IBatchLogHistoryDataAccessFactory
    {
        /// <summary>
        /// Creates an instance of an IBatchLogHistoryDataAccess implementation using an implicit tdd context and the default data source for the session
        /// </summary>
        /// <param name="session">The current session</param>
        /// <returns>An instance of IBatchLogHistoryDataAccess</returns>
        public IBatchLogHistoryDataAccess Create(Session session)
        {
            // The context is created for the session's data source.
            return Create(session, BatchLogHistoryContext.Create(session.DataSourceName));
        }

        /// <summary>
        /// TDD entry point for BatchLogHistoryDataAccessAdapter
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="context">The data model</param>
        /// <returns>An instance of IBatchLogHistoryDataAccess</returns>
        public IBatchLogHistoryDataAccess Create(Session session, IBatchLogHistoryContext context)
        {
            return new BatchLogHistoryDataAccessAdapter(session, context);
        }
    }

    /// <summary>
    /// Concrete implementation of BatchLogHistory data access.
    /// </summary>
    internal class BatchLogHistoryDataAccessAdapter : IBatchLogHistoryDataAccess
    {
        string _dataSourceName;
        Session _session;
        IBatchLogHistoryContext _context;

        /// <summary>
        /// TDD constructor
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="context">The batch log history context</param>
        internal BatchLogHistoryDataAccessAdapter(Session session, IBatchLogHistoryContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        /// <summary>
        /// Returns a list of Processing Logs in a specified Batch
        /// </summary>
        /// <param name="batchID">the ID of the item to return the processing log history for</param>
        /// <returns>list of Processing Logs</returns>
        public ProcessingLogHistoryResults ExecuteProcessingLog(long batchID)
        {
            // Batch ids must be positive; zero or a negative id fails before any query.
            Guard.VerifyArgumentGreaterThanZero(batchID, "batchID");

            var processingQuery = _context.GetProcessingLogs(batchID);

            // The session is passed to the conversion along with the data source name.
            return processingQuery.ConvertTo<processinglog, ProcessingLogHistoryResults>(_dataSourceName, _session);
        }



        /// <summary>
        /// Returns a list of Scanning Logs in a specified Batch
        /// </summary>
        /// <param name="batchID">the ID of the item to return the scanning log history for</param>
        /// <returns>list of Scanning Logs</returns>
        public ScanningLogHistoryResults ExecuteScanningLog(long batchID)
        {
            // Same positive-id check as the processing log.
            Guard.VerifyArgumentGreaterThanZero(batchID, "batchID");

            var scanningQuery = _context.GetScanningLog(batchID);

            // Scanning log rows are converted with the session, like processing logs.
            return scanningQuery.ConvertTo<scanninglog, ScanningLogHistoryResults>(_dataSourceName, _session);
        }
    }
}
