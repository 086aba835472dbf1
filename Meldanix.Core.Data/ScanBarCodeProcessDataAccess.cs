using System;

using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the factory in charge of creating <see cref="IScanBarCodeProcessDataAccess"/> objects
    /// </summary>
    public class ScanBarCodeProcessDataAccessRegistry
    {
        /// <summary>
        /// The singleton-instance of the registry.
        /// </summary>
        public static ScanBarCodeProcessDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// While no factory has been set, GetService returns a new default factory on every call.
        /// </summary>
        private IScanBarCodeProcessDataAccessFactory _factory;

        private ScanBarCodeProcessDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the registry with the specified factory
        /// </summary>
        public void InitializeFactory(IScanBarCodeProcessDataAccessFactory factory)
        {
            // Passing null puts the registry back on the default factory.
            _factory = factory;
        }

        internal IScanBarCodeProcessDataAccessFactory GetService()
        {
            return _factory ?? new ScanBarCodeProcessDataAccessFactory();
        }

        private static Lazy<ScanBarCodeProcessDataAccessRegistry> _instance =
            new Lazy<ScanBarCodeProcessDataAccessRegistry>(() => new ScanBarCodeProcessDataAccessRegistry());
    }

    /// <summary>
    /// Defines the factory object for creating <see cref="IScanBarCodeProcessDataAccess"/> objects
    /// </summary>
    internal class ScanBarCodeProcessDataAccessFactory : IScanBarCodeProcessDataAccessFactory
    {
        /// <summary>
        /// Creates a new instance of the type with the given session
        /// </summary>
        public IScanBarCodeProcessDataAccess Create(Session session)
        {
            return new ScanBarCodeProcessDataAccess(session);
        }

        /// <summary>
        /// Creates a new instance of the type with the given dataSourceName
        /// </summary>
        public IScanBarCodeProcessDataAccess Create(string dataSourceName)
        {
            return new ScanBarCodeProcessDataAccess(dataSourceName);
        }
    }

    /// <summary>
    /// Defines the operations for the ScanBarCodeProcess data object
    /// </summary>
    public class ScanBarCodeProcessDataAccess : DataAccessBase, IScanBarCodeProcessDataAccess
    {
        /// <summary>
        /// The datasource name is set only when the session constructor is used; the string
        /// constructor leaves both fields null.
        /// </summary>
        private Session _session;
        private String _datasourceName;

        /// <summary>
        /// Creates a new instance of ScanBarCodeProcessDataAccess with the specified datasource name
        /// </summary>
        /// <param name="dataSourceName">The datasource this data access object access</param>
        internal ScanBarCodeProcessDataAccess(String dataSourceName) : base(dataSourceName)
        { }

        /// <summary>
        /// Creates a new instance of ScanBarCodeProcessDataAccess with the specified session
        /// </summary>
        /// <param name="session">The session</param>
        internal ScanBarCodeProcessDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        /// <summary>
        /// Retrieve the scan bar codes
        /// </summary>
        public ScanBarcodeProcessList GetScanBarCodeProcesses()
        {
            return NewDataOperation().SelectList<ScanBarcodeProcessList>();
        }

        /// <summary>
        /// Gets the ScanBarCodeProcess with the specified id
        /// </summary>
        /// <param name="scanBarCodeID">The ID of the ScanBarCodeProcess</param>
        public ScanBarCodeProcess GetScanBarCodeProcess(Int64 scanBarCodeID)
        {
            //Do the select
            WhereClause clause = new WhereClause();
            // Filters by scan file number, which is the ID column of a barcode process.
            clause.Add(scanfiledesc.Columns.SCANFILENUM, scanBarCodeID);
            return NewDataOperation().Select<ScanBarCodeProcess>(clause);
        }
    }
}
