/*
 * Wraps one scanfield data row as a barcode field definition, exposing its columns as properties
 * (only ID and Name have setters, both internal) for both the scanning configuration interfaces
 * and the barcode recognition interface. Full field lists come from a per-datasource collection
 * that CoreUtility builds with the static loader delegate, while the process-filtered list is
 * fetched straight from the data access service. Explicit IBarCodeField members convert the raw
 * long columns into the recognition library's enum and char types. Related objects are looked up
 * by the stored IDs against the same datasource each time their property is read.
 */
using System;
using Meldanix.Common.Core.Keywords;

using Meldanix.BarCodes.Recognition;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using BarCodeDateFormatting = Meldanix.BarCodes.Recognition.DateFormatting;
using BarCodeDocKeyBarcode = Meldanix.BarCodes.Recognition.DocKeyBarcode;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// A class to hold a scan barcode field definition.
    /// </summary>
    public class ScanBarCodeField : CoreDataObjectContainerDataSourceBased<scanfield>,
        IDataIndexed, IDataIndexedById, IDataIndexedByName, IScanBarcodeField, IBarCodeField
    {
        /// <summary>
        /// Do not use. Only here for class settings
        /// </summary>
        [System.Obsolete("Do not use.", true)]
        public ScanBarCodeField()
        { }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <param name="field"></param>
        public ScanBarCodeField(string datasourceName, scanfield field)
        {
            // DataSourceName must be set here, because the DocumentType, ScanBarCodeProcess and
            // KeywordType lookups all pass it to choose which datasource to query.
            this.DataSourceName = datasourceName;
            this.dataObject = field;
        }

        /// <summary>
        /// delegate for loading the list of scan barcode fields
        /// </summary>
        static DatasourceLoader<ScanBarCodeFieldList> _datasourceLoader = new DatasourceLoader<ScanBarCodeFieldList>(loadDatasource);

        /// <summary>
        /// method used to build the datasource (cached list) of documents
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns></returns>
        private static ScanBarCodeFieldList loadDatasource(string dataSourceName)
        {
            // Loads every scan field row for the datasource; it only runs through
            // _datasourceLoader, which GetScanBarcodeFields hands to CoreUtility together with
            // CacheKey.ScanBarCodeFieldList.
            return ScanBarcodeFieldDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetScanBarcodeFields();
        }

        /// <summary>
        /// Gets the scan barcode fields.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        /// <returns></returns>
        public static ScanBarCodeFieldList GetScanBarcodeFields(string datasourceName)
        {
            // Returns the shared collection for this datasource;
            // ScanBarCodeDocumentType.ScanBarCodeFields filters this whole list in memory by
            // document type and barcode process instead of running a query.
            return CoreUtility.GetDatasourceCollection<ScanBarCodeFieldList>(datasourceName, _datasourceLoader, CacheKey.ScanBarCodeFieldList);
        }

        /// <summary>
        /// Gets the scan barcode fields by scan barcode processes.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="scanBarcodeProcessID">The scan barcode process ID.</param>
        /// <returns></returns>
        public static ScanBarCodeFieldList GetScanBarcodeFieldsByScanBarCodeProcessID(string dataSourceName, long scanBarcodeProcessID)
        {
            // Unlike GetScanBarcodeFields, this bypasses the shared collection and asks the data
            // access service for rows matching the process ID.
            return Meldanix.Core.Data.ScanBarcodeFieldDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetScanBarcodeFieldsByScanBarCodeProcessID(dataSourceName, scanBarcodeProcessID);
        }

        #region IScanBarCodeField Members

        public long ID
        {
            get { return dataObject.scanfieldnum; }
            internal set { dataObject.scanfieldnum = value; }
        }

        public string Name
        {
            get { return dataObject.scanfieldname; }
            internal set { dataObject.scanfieldname = value; }
        }

        public long BarcodeType
        {
            get { return dataObject.barcodetype; }
        }

        public long CurrencyMask
        {
            get { return dataObject.currmask; }
        }

        public string CurrencySymbol
        {
            get { return dataObject.currsymbol; }
        }

        public long DateFormat
        {
            get { return dataObject.dateformat; }
        }

        /// <summary>
        /// The stored number is cast straight to the recognition date format enum with no range
        /// check, so a value with no named member still passes through as an unnamed enum value.
        /// </summary>
        BarCodeDateFormatting IBarCodeField.DateFormat
        {
            get
            {
                return (BarCodeDateFormatting)this.DateFormat;
            }
        }

        public string DataMatch
        {
            get { return dataObject.datamatch; }
        }

        public long DateSeparator
        {
            get { return dataObject.dateseparator; }
        }

        /// <summary>
        /// Converting long to char keeps only the low 16 bits; for example a stored 45 becomes '-'.
        /// </summary>
        char IBarCodeField.DateSeparator
        {
            get
            {
                return (char)this.DateSeparator;
            }
        }

        public long DecimalPlaces
        {
            get { return dataObject.decplaces; }
        }

        public string DecimalSymbol
        {
            get { return dataObject.decsymbol; }
        }

        public long DeltaX
        {
            get { return dataObject.deltax; }
        }

        public long DeltaY
        {
            get { return dataObject.deltay; }
        }

        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }

        public DocumentType DocumentType
        {
            get
            {
                return Meldanix.Core.DocumentType.GetDocumentTypes(DataSourceName).Find(DocumentTypeID);
            }
        }

        public long DocumentTypeRevisionID
        {
            get { return dataObject.itrevnum; }
        }

        public long Expect
        {
            get { return dataObject.expect; }
        }

        /// <summary>
        /// The process ID comes from the externaldataflag column;
        /// ScanBarCodeDocumentType.ScanBarCodeFields accepts a field whose value here is 0 for any
        /// process, or one equal to its own process ID.
        /// </summary>
        public long ScanBarcodeProcessID
        {
            get { return dataObject.externaldataflag; }
        }

        public IScanBarCodeProcess ScanBarCodeProcess
        {
            // Searches the process collection of the same datasource by ScanBarcodeProcessID on
            // every read; the result is returned through the IScanBarCodeProcess interface.
            get { return Meldanix.Core.Batch.ScanBarCodeProcess.GetScanBarCodeProcesses(DataSourceName).Find(ScanBarcodeProcessID); }
        }

        public string ExternalDataForm
        {
            get { return dataObject.externaldataform; }
        }

        public long GroupDigits
        {
            get { return dataObject.grpdigits; }
        }

        public string GroupSymbol
        {
            get { return dataObject.grpsymbol; }
        }

        /// <summary>
        /// KeyTypeFlag is cast without validation, and the explicit IsUnique below depends on this
        /// cast comparing equal to BarCodeKeyType.Unique.
        /// </summary>
        public BarCodeKeyType BarCodeKeyType
        {
            get
            {
                return (BarCodeKeyType)KeyTypeFlag;
            }
        }

        bool IBarCodeField.IsUnique
        {
            get
            {
                return this.BarCodeKeyType == BarCodeKeyType.Unique;
            }
        }

        public long KeyTypeFlag
        {
            get { return dataObject.keytypeflag; }
        }

        public long KeyTypeID
        {
            get { return dataObject.keytypenum; }
        }

        public KeywordType KeywordType
        {
            get
            {
                // Unlike the document type and process properties, the keyword type is fetched
                // through KeywordType.FromID rather than by searching a list obtained in this
                // class.
                return KeywordType.FromID(DataSourceName, KeyTypeID);
            }
        }

        public long KeysetID
        {
            get { return dataObject.keysetnum; }
        }

        public long KeywordFlag
        {
            get { return dataObject.keywordflag; }
        }

        /// <summary>
        /// Same unchecked cast pattern as the date format: the raw keyword flag becomes the
        /// recognition library's doc key barcode enum for IBarCodeField callers.
        /// </summary>
        BarCodeDocKeyBarcode IBarCodeField.KeywordFlag
        {
            get
            {
                return (BarCodeDocKeyBarcode)this.KeywordFlag;
            }
        }

        public long MinOccurrences
        {
            get { return dataObject.minoccurrences; }
        }

        public long Resolution
        {
            get { return dataObject.resolution; }
        }

        public long TopX
        {
            get { return dataObject.topx; }
        }

        public long TopY
        {
            get { return dataObject.topy; }
        }

        public long UnityOperationID
        {
            get { return dataObject.unityopernum; }
        }

        #endregion
    }
}
