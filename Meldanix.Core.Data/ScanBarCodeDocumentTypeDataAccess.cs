using System;

using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the factory in charge of creating <see cref="IScanBarCodeDocumentTypeDataAccess"/> objects
    /// </summary>
    public class ScanBarCodeDocumentTypeDataAccessRegistry
    {
        /// <summary>
        /// The singleton-instance of the registry.
        /// </summary>
        public static ScanBarCodeDocumentTypeDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// While no factory has been set, GetService returns a new default factory on every call.
        /// </summary>
        private IScanBarCodeDocumentTypeDataAccessFactory _factory;

        private ScanBarCodeDocumentTypeDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the registry with the specified factory
        /// </summary>
        public void InitializeFactory(IScanBarCodeDocumentTypeDataAccessFactory factory)
        {
            // Passing null puts the registry back on the default factory.
            _factory = factory;
        }

        internal IScanBarCodeDocumentTypeDataAccessFactory GetService()
        {
            return _factory ?? new ScanBarCodeDocumentTypeDataAccessFactory();
        }

        /// <summary>
        /// Lazy creates the single instance on first use and is thread-safe by default.
        /// </summary>
        private static Lazy<ScanBarCodeDocumentTypeDataAccessRegistry> _instance =
            new Lazy<ScanBarCodeDocumentTypeDataAccessRegistry>(() => new ScanBarCodeDocumentTypeDataAccessRegistry());
    }

    /// <summary>
    /// Defines the <see cref="ScanBarCodeDocumentTypeDataAccessFactory"/> object
    /// </summary>
    internal class ScanBarCodeDocumentTypeDataAccessFactory : IScanBarCodeDocumentTypeDataAccessFactory
    {
        /// <summary>
        /// Creates a new instance of the type with the specified datasource
        /// </summary>
        public IScanBarCodeDocumentTypeDataAccess Create(String datasourceName)
        {
            return new ScanBarCodeDocumentTypeDataAccess(datasourceName);
        }
    }

    /// <summary>
    /// Defines the operations for the ScanBarCodeDocumentType data object
    /// </summary>
    public class ScanBarCodeDocumentTypeDataAccess : DataAccessBase, IScanBarCodeDocumentTypeDataAccess
    {
        /// <summary>
        /// The session field is only set by the session constructor and is not read in the methods
        /// shown.
        /// </summary>
        private Session _session;
        private String _datasourceName;
        /// <summary>
        /// Creates a new instance of ScanBarCodeDocumentTypeDataAccess with the specified datasource name
        /// </summary>
        /// <param name="datasourceName">The datasource this data access object access</param>
        public ScanBarCodeDocumentTypeDataAccess(String datasourceName) : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Creates a new instance of ScanBarCodeDocumentType with the specified session.
        /// </summary>
        internal ScanBarCodeDocumentTypeDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        /// <summary>
        /// Retrieve the scan bar code - document types
        /// </summary>
        public ScanBarCodeDocumentTypeList GetScanBarCodeDocumentTypes()
        {
            OrderClause orderClause = new OrderClause();
            orderClause.Add(scanxitmtyp.Columns.SCANFILENUM);
            // A null where clause selects every row; ordering by scan file number groups the rows
            // by barcode process.
            return NewDataOperation().SelectList<ScanBarCodeDocumentTypeList>(null, orderClause);
        }

        /// <summary>
        /// Retrieve the scan bar code - document types
        /// </summary>
        public ScanBarCodeDocumentTypeList GetScanBarCodeDocumentTypesForScanBarCodeProcess(Int64 id)
        {
            // Document types whose process ID is 0 apply to every process and are always included,
            // alongside those that match id.
            ScanBarCodeDocumentTypeList scanBarCodeDocTypes = new ScanBarCodeDocumentTypeList();
            foreach (ScanBarCodeDocumentType scanBarCodeDocType in GetScanBarCodeDocumentTypes())
            {
                if (scanBarCodeDocType.ScanBarCodeProcessID == 0 ||
                    scanBarCodeDocType.ScanBarCodeProcessID == id)
                {
                    scanBarCodeDocTypes.Add(scanBarCodeDocType);
                }
            }
            return scanBarCodeDocTypes;
        }
    }
}
