using System;

using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the factory in charge of creating <see cref="IScanImageProcessDataAccess"/> objects
    /// </summary>
    public class ScanImageProcessDataAccessRegistry
    {
        /// <summary>
        /// The singleton-instance of the registry.
        /// </summary>
        public static ScanImageProcessDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// While no factory has been set, GetService returns a new default factory on every call.
        /// </summary>
        private IScanImageProcessDataAccessFactory _factory;

        private ScanImageProcessDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the registry with the specified factory
        /// </summary>
        public void InitializeFactory(IScanImageProcessDataAccessFactory factory)
        {
            // Passing null puts the registry back on the default factory.
            _factory = factory;
        }

        internal IScanImageProcessDataAccessFactory GetService()
        {
            return _factory ?? new ScanImageProcessDataAccessFactory();
        }

        private static Lazy<ScanImageProcessDataAccessRegistry> _instance =
            new Lazy<ScanImageProcessDataAccessRegistry>(() => new ScanImageProcessDataAccessRegistry());
    }

    /// <summary>
    /// Defines the <see cref="ScanImageProcessDataAccessFactory"/> object
    /// </summary>
    internal class ScanImageProcessDataAccessFactory : IScanImageProcessDataAccessFactory
    {
        #region IScanImageProcessDataAccessFactory Members
        /// <summary>
        /// Creates a new instance of the type with the given session
        /// </summary>
        public IScanImageProcessDataAccess Create(Session session)
        {
            return new ScanImageProcessDataAccess(session);
        }

        /// <summary>
        /// Creates a new instance of the type with the given dataSourceName
        /// </summary>
        public IScanImageProcessDataAccess Create(String datasourceName)
        {
            return new ScanImageProcessDataAccess(datasourceName);
        }
        #endregion
    }

    /// <summary>
    /// Defines the operations for the ScanImageProcessDataAccess data object
    /// </summary>
    public class ScanImageProcessDataAccess : DataAccessBase, IScanImageProcessDataAccess
    {
        private Session _session;
        private String _datasourceName;
        /// <summary>
        /// Links are read only where the image process number is greater than this value, so rows
        /// with process number 0 or below are skipped.
        /// </summary>
        private const Int64 FILTER_VALUE = (Int64)0;

        /// <summary>
        /// Creates a new instance of ScanImageProcessDataAccess with the specified datasource name
        /// </summary>
        /// <param name="datasourceName">The datasource this data access object access</param>
        internal ScanImageProcessDataAccess(String datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Creates a new instance of ScanImageProcessDataAccess with the specified session
        /// </summary>
        /// <param name="session">The session associated with this database connection</param>
        internal ScanImageProcessDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        #region IScanImageProcessDataAccess Members

        /// <summary>
        /// Retrieve all Scan Image Processes from the database
        /// </summary>
        public ScanImageProcessList GetScanImageProcesses()
        {
            return NewDataOperation().SelectList<ScanImageProcessList>();
        }

        /// <summary>
        /// Retrieve the scan image processes scan queues
        /// </summary>
        public ScanImageProcessXScanQueueList GetScanImageProcessesXScanQueues()
        {
            // FILTER_VALUE binds to the single GreaterThan placeholder.
            return _getScanImageProcessXScanQueuesQuery.ExecuteListAs<ScanImageProcessXScanQueueList>
            (
                NewDataOperation(),
                FILTER_VALUE
            );
        }
        private static IQuery _getScanImageProcessXScanQueuesQuery =
            Select.From<scanimageprocxscanqueue>()
                .Where.Column(scanimageprocxscanqueue.Columns.IMAGEPROCNUM).GreaterThan.Value
                .EndQuery;

        /// <summary>
        /// Retrieve the scan image processes for the passed in scan queue
        /// </summary>
        public ScanImageProcessList GetScanImageProcessesForScanQueue(ScanQueue sq)
        {
            // Each call reloads the full list of links for this datasource and then filters it
            // down to the given queue.
            return ScanImageProcessXScanQueue.GetScanImageProcessXScanQueues(_datasourceName).GetScanImageProcessesForScanQueue(sq);
        }
        #endregion
    }
}
