using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using FenteLor;
using Meldanix.Core.Data;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// A class to hold a scan barcode document type. This is a mapping between a document
    /// type and a scan barcode type
    /// </summary>
    public class ScanBarCodeDocumentType: CoreDataObjectContainerDataSourceBased<scanxitmtyp>,
        IDataIndexedById
    {
        /// <summary>
        /// Do not use. Only here for class settings
        /// </summary> 
        [System.Obsolete("Do not use.", true)]
        public ScanBarCodeDocumentType()
        { }


        /// <summary>
        /// A delegate function to build the list of scan barcode document types
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        private static ScanBarCodeDocumentTypeList datasourceLoader(string datasourceName)
        {
            // Loader handed to the cached collection; runs only when the cache has no list for the
            // data source.
            return ScanBarCodeDocumentTypeDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanBarCodeDocumentTypes();
        }

        /// <summary>
        /// delegate for loading the list of scan barcode document types
        /// </summary>
        static DatasourceLoader<ScanBarCodeDocumentTypeList> _loadDatasource = new DatasourceLoader<ScanBarCodeDocumentTypeList>(datasourceLoader);

        /// <summary>
        /// Get the list of scan barcode document types
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static ScanBarCodeDocumentTypeList GetScanBarCodeDocumentTypes(string datasourceName)
        {
            // Cached under ScanBarCodeDocumentTypeList per data source, so callers share one list
            // instance.
            return Meldanix.Core.CoreUtility.GetDatasourceCollection(datasourceName, _loadDatasource, CacheKey.ScanBarCodeDocumentTypeList);
        }

        #region IScanBarCodeDocumentType Members

        /// <summary>
        /// Gets an identifier for a scan barcode document type
        /// </summary>
        /// <value>The identifier.</value>
        public long ID
        {
            // The ID is the document type number, so it matches DocumentType IDs and
            // ScanBarCodeField.DocumentTypeID.
            get { return dataObject.itemtypenum; }
            internal set { dataObject.itemtypenum = value; }
        }

        /// <summary>
        /// Gets the document type that this barcode type maps to
        /// </summary>
        /// <value>The document type.</value>
        public DocumentType DocumentType
        {
            // Looked up on each access from the cached document type list; Find may give no match
            // if the type is gone.
            get { return Meldanix.Core.DocumentType.GetDocumentTypes(DataSourceName).Find(ID); }
        }

        /// <summary>
        /// Gets a list of barcodes used to identify the document type of this scan barcode doc type
        /// </summary>
        /// <value>The scan bar code fields.</value>
        public ScanBarCodeFieldList ScanBarCodeFields
        {
            // Built fresh on each access by filtering the whole cached field list.
            get
            {
                ScanBarCodeFieldList fieldList = ScanBarCodeField.GetScanBarcodeFields(DataSourceName);

                ScanBarCodeFieldList myscanfieldlist = new ScanBarCodeFieldList();
                foreach (ScanBarCodeField thisscanfield in fieldList)
                {
                    if (thisscanfield.DocumentTypeID == ID)
                    {
                        // A field with process ID 0 applies to every process; otherwise it must
                        // match this mapping's process.
                        if ((thisscanfield.ScanBarcodeProcessID == 0 || thisscanfield.ScanBarcodeProcessID == this.ScanBarCodeProcessID))
                        {
                            myscanfieldlist.Add(thisscanfield);
                        }
                    }
                }
                return myscanfieldlist;
            }
        }


        /// <summary>
        /// Gets the scan barcode process ID.
        /// </summary>
        /// <value>The scanfilenum.</value>
        public long ScanBarCodeProcessID
        {
            // Read from the same column as ScanBarCodeProcess.ID.
            get { return this.dataObject.scanfilenum; }
        }

        /// <summary>
        /// Gets the scan barcode process that this barcode document type is defined for.
        /// </summary>
        /// <value>The scan bar code process.</value>
        public ScanBarCodeProcess ScanBarCodeProcess
        {
            get { return ScanBarCodeProcess.GetScanBarCodeProcesses(this.DataSourceName).Find(this.ScanBarCodeProcessID); }
        }

        #endregion
    }
}
