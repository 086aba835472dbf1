using System;


using Meldanix.Common.Core.Scanning;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// A class to hold a defined bar code process recognition.
    /// </summary>
    public class ScanBarCodeProcess : Meldanix.Data.Legacy.CoreDataObjectContainerDataSourceBased<FenteLor.scanfiledesc>, 
        IDataIndexed, IDataIndexedById, IDataIndexedByName, INameLocalized, IScanBarCodeProcess
    {
        /// <summary>
        /// Do not use. Only here for class settings
        /// </summary>
        [System.Obsolete("Do not use.", true)]
        public ScanBarCodeProcess()
        { }

        /// <summary>
        /// delegate for loading the list of scan barcode processes
        /// </summary>
        static DatasourceLoader<ScanBarcodeProcessList> _datasourceLoader = new DatasourceLoader<ScanBarcodeProcessList>(loadDatasource);

        /// <summary>
        /// method used to build the datasource (cached list) of scan barcode processes
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        private static ScanBarcodeProcessList loadDatasource(string datasourceName)
        {
            // Loader for the cached process list; runs only when the cache is empty for the data
            // source.
            return Meldanix.Core.Data.ScanBarCodeProcessDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanBarCodeProcesses();
            
        }

        /// <summary>
        /// Gets the scan barcode processes.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        /// <returns></returns>
        public static ScanBarcodeProcessList GetScanBarCodeProcesses(string datasourceName)
        {
            // Cached list; the FromID overloads below go to the data access service instead.
            return Meldanix.Core.CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.ScanBarCodeProcessList);
        }

        #region IScanBarCodeProcess Members

        /// <summary>
        /// Session overload; the second overload takes a data source name instead.
        /// </summary>
        public static ScanBarCodeProcess FromID(Session session, long scanBarcodeID)
        {
            return Meldanix.Core.Data.ScanBarCodeProcessDataAccessRegistry.Instance.GetService().Create(session).GetScanBarCodeProcess(scanBarcodeID);
        }

        public static ScanBarCodeProcess FromID(string dataSourceName, long scanBarcodeID)
        {
            return Meldanix.Core.Data.ScanBarCodeProcessDataAccessRegistry.Instance.GetService().Create(dataSourceName).GetScanBarCodeProcess(scanBarcodeID);
        }


        public long ID
        {
            get { return dataObject.scanfilenum; }
            internal set { dataObject.scanfilenum = value; }
        }

        /// <summary>
        /// Gets the scan barcode process name
        /// </summary>
        /// <value>The scanfilename.</value>
        public string Name
        {
            get { return dataObject.scanfilename; }
            internal set { dataObject.scanfilename = value; }
        }

        public string NameLocalized
        {
            get
            {
                // Falls back to the stored name when no localization exists for this process.
                LocalizedConfigItem localization = Meldanix.Core.LocalizedConfigItem.GetLocalizedName(this.DataSourceName, Meldanix.ConfigurationItemType.ScanBarcodeProcess, this.ID);
                if (localization == null)
                {
                    return this.Name;
                }
                return localization.TranslatedValue;
            }
        }

        /// <summary>
        /// Gets the barcode size x.
        /// </summary>
        /// <value>The barsizex.</value>
        public long BarcodeSizeX
        {
            get { return dataObject.barsizex; }
        }

        /// <summary>
        /// Gets the barcode size y.
        /// </summary>
        /// <value>The barsizey.</value>
        public long BarcodeSizeY
        {
            get { return dataObject.barsizey; }
        }

        /// <summary>
        /// Gets the common id data match string.
        /// </summary>
        /// <value>The ciddatamatch.</value>
        public string CommonIDDataMatch
        {
            get { return dataObject.ciddatamatch; }
        }

        /// <summary>
        /// Gets the common id interval delta x.
        /// </summary>
        /// <value>The ciddeltax.</value>
        public long CommonIDDeltaX
        {
            get { return dataObject.ciddeltax; }
        }

        /// <summary>
        /// Gets the common id interval delta y.
        /// </summary>
        /// <value>The ciddeltay.</value>
        public long CommonIDDeltaY
        {
            get { return dataObject.ciddeltay; }
        }

        /// <summary>
        /// Gets the top left corner of the interval to search for the commonID
        /// </summary>
        /// <value>The cidtopx.</value>
        public long CommonIDTopX
        {
            get { return dataObject.cidtopx; }
        }

        /// <summary>
        /// Gets the top left corner of the interval to search for the commonID
        /// </summary>
        /// <value>The cidtopy.</value>
        public long CommonIDTopY
        {
            get { return dataObject.cidtopy; }
        }

        /// <summary>
        /// Gets the density.
        /// </summary>
        /// <value>The density.</value>
        public long Density
        {
            get { return dataObject.density; }
        }

        /// <summary>
        /// Gets the disk group ID.
        /// </summary>
        /// <value>The diskgroupnum.</value>
        public long DiskGroupID
        {
            get { return dataObject.diskgroupnum; }
        }

        /// <summary>
        /// Gets the document types.
        /// </summary>
        /// <value>The document types.</value>
        public ScanBarCodeDocumentTypeList DocumentTypes
        {
            get
            {
                // Queried through the data access service on each access, not from the cached
                // mapping list.
                return Meldanix.Core.Data.ScanBarCodeDocumentTypeDataAccessRegistry.Instance.GetService().Create(DataSourceName)
                                                                           .GetScanBarCodeDocumentTypesForScanBarCodeProcess(this.ID);
            }
        }


        /// <summary>
        /// Gets the name of the file where barcodes are read from.
        /// </summary>
        /// <value>The filename.</value>
        public string FileName
        {
            get { return dataObject.filename; }
        }

        /// <summary>
        /// Gets the max barcodes to find on a line
        /// </summary>
        /// <value>The maxbarcodesline.</value>
        public long MaxBarcodesPerLine
        {
            get { return dataObject.maxbarcodesline; }
        }

        /// <summary>
        /// Gets the max barcodes to find on a page
        /// </summary>
        /// <value>The maxbarcodespage.</value>
        public long MaxBarcodesPerPage
        {
            get { return dataObject.maxbarcodespage; }
        }

        /// <summary>
        /// Gets the min chars in code.
        /// </summary>
        /// <value>The mincharsincode.</value>
        public long MinCharactersInCode
        {
            get { return dataObject.mincharsincode; }
        }

        /// <summary>
        /// Gets the quality of the barcode that is to be read.
        /// </summary>
        /// <value>The quality.</value>
        public long Quality
        {
            get { return dataObject.quality; }
        }

        /// <summary>
        /// Gets the barcode type.
        /// </summary>
        /// <value>The barcodetype.</value>
        public long RawBarcodeType
        {
            get { return dataObject.barcodetype; }
        }

        /// <summary>
        /// Raw flag value, not decoded here.
        /// </summary>
        public long RawCommonIDFlags
        {
            get
            {
                return dataObject.commonidflags;
            }
        }

        /// <summary>
        /// Gets the raw interpret barcode flag.
        /// </summary>
        /// <value>The interpretbarcode.</value>
        public long RawInterpretBarcode
        {
            get { return dataObject.interpretbarcode; }
        }

        /// <summary>
        /// Gets the raw flag for whether the barcode process is inuse.
        /// </summary>
        /// <value>The inuse.</value>
        public long RawInUse
        {
            get { return dataObject.inuse; }
        }

        /// <summary>
        /// Gets the raw flag for the process type
        /// </summary>
        /// <value>The processtype.</value>
        public long RawProcessType
        {
            get { return dataObject.processtype; }
        }

        /// <summary>
        /// Gets the raw scan method, where □SCANFILE_FORM□ or □SCANFILE_BARCODE□ or □SCANFILE_SEGMENT□ is read 
        /// </summary>
        /// <value>The scanmethod.</value>
        public long RawScanMethod
        {
            get { return dataObject.scanmethod; }
        }

        /// <summary>
        /// Gets the raw search direction.
        /// </summary>
        /// <value>The searchdirection.</value>
        public long RawSearchDirection
        {
            get { return dataObject.searchdirection; }
        }

        /// <summary>
        /// Gets the raw skewness.
        /// </summary>
        /// <value>The skewness.</value>
        public long RawSkewness
        {
            get { return dataObject.skewness; }
        }

        /// <summary>
        /// Gets the raw verify check sum.
        /// </summary>
        /// <value>The verychecksum.</value>
        public long RawVerifyCheckSum
        {
            get { return dataObject.verychecksum; }
        }

        #endregion
    }

}
