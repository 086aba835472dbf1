using System;

using Meldanix.Core.Batch;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for the provider in charge of creating <see cref="IScanBarcodeFieldDataAccess"/> object
    /// </summary>
    public class ScanBarcodeFieldDataAccessRegistry
    {
        /// <summary>
        /// The singleton-instance of the registry.
        /// </summary>
        public static ScanBarcodeFieldDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// While no factory has been set, GetService returns a new default factory on every call.
        /// </summary>
        private IScanBarcodeFieldDataAccessFactory _factory;

        private ScanBarcodeFieldDataAccessRegistry()
        {
        }

        /// <summary>
        /// Initializes the registry with the specified factory
        /// </summary>
        public void InitializeFactory(IScanBarcodeFieldDataAccessFactory factory)
        {
            // Passing null puts the registry back on the default factory.
            _factory = factory;
        }

        internal IScanBarcodeFieldDataAccessFactory GetService()
        {
            return _factory ?? new ScanBarcodeFieldDataAccessFactory();
        }

        /// <summary>
        /// The lazily created registry instance.
        /// </summary>
        public static Lazy<ScanBarcodeFieldDataAccessRegistry> _instance =
            new Lazy<ScanBarcodeFieldDataAccessRegistry>(() => new ScanBarcodeFieldDataAccessRegistry());
    }

    /// <summary>
    /// Defines the factory object for creating <see cref="IScanBarcodeFieldDataAccess"/> object
    /// </summary>
    internal class ScanBarcodeFieldDataAccessFactory : IScanBarcodeFieldDataAccessFactory
    {
        /// <summary>
        /// Creates a <see cref="IScanBarcodeFieldDataAccess"/> object
        /// </summary>
        public IScanBarcodeFieldDataAccess Create(string dataSourceName)
        {
            return new ScanBarcodeFieldDataAccess(dataSourceName);
        }

        /// <summary>
        /// Creates a <see cref="IScanBarcodeFieldDataAccess"/> object
        /// </summary>
        public IScanBarcodeFieldDataAccess Create(Session session)
        {
            return new ScanBarcodeFieldDataAccess(session);
        }
    }

    /// <summary>
    /// Defines the operations for the ScanBarcodeFieldDataAccess data object
    /// </summary>
    public class ScanBarcodeFieldDataAccess : DataAccessBase, IScanBarcodeFieldDataAccess
    {
        private Session _session;
        private String _datasourceName;

        /// <summary>
        /// Creates a new instance of ScanBarcodeFieldDataAccess with the specified datasource name
        /// </summary>
        /// <param name="datasourceName">The datasource this data access object access</param>
        internal ScanBarcodeFieldDataAccess(String datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Creates a ScanBarcodeFieldDataAccess from a session.
        /// </summary>
        /// <param name="session">The session</param>
        internal ScanBarcodeFieldDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
            _datasourceName = session.DataSourceName;
        }

        /// <summary>
        /// Retrieve the barcode fields.
        /// </summary>
        public ScanBarCodeFieldList GetScanBarcodeFields()
        {
            return NewDataOperation().SelectList<ScanBarCodeFieldList>();
        }

        /// <summary>
        /// Retrieve the barcode fields by scanner configuration id.
        /// </summary>
        public ScanBarCodeFieldList GetScanBarcodeFieldsByScanBarCodeProcessID(String datasourceName, Int64 scanBarcodeID)
        {
            // Each field is built with the datasource name passed in by the caller, not the one
            // given to this data access object.
            ScanBarCodeFieldList list = new ScanBarCodeFieldList();

            foreach (AggregateDataObject ads in _getScanBarCodeFieldsByScanBarcodeProcessID.ExecuteList(NewDataOperation(), scanBarcodeID))
            {
                ScanBarCodeField scanBarcodeField = new ScanBarCodeField(datasourceName, ads.GetDataObject<scanfield>(null));
                if (scanBarcodeField != null) list.Add(scanBarcodeField);
            }
            return list;
        }
        /// <summary>
        /// The external data flag column is joined to the scan file number, so it serves as the
        /// barcode process key for this lookup; a field is returned only when its document type is
        /// configured for that process.
        /// </summary>
        private static IQuery _getScanBarCodeFieldsByScanBarcodeProcessID =
            Select.From<scanfield>()
                .InnerJoin<scanxitmtyp>()
                    .On
                    .Column(scanfield.Columns.EXTERNALDATAFLAG).Equals.Column(scanxitmtyp.Columns.SCANFILENUM)
                    .And
                    .Column(scanfield.Columns.ITEMTYPENUM).Equals.Column(scanxitmtyp.Columns.ITEMTYPENUM)
                .Where
                    .Column(scanfield.Columns.EXTERNALDATAFLAG).Equals.Value
                .EndQuery;
    }
}
