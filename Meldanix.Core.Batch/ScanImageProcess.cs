using System;


using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// A class to hold a defined scan image process.
    /// </summary>
    public class ScanImageProcess : CoreDataObjectContainerDataSourceBased<scanimageproc>,
        IDataIndexed, IDataIndexedById, IDataIndexedByName
    {
        /// <summary>
        /// Do not use. Only here for class settings
        /// </summary>
        [System.Obsolete("Do not use.", true)]
        public ScanImageProcess()
        { }

        /// <summary>
        /// delegate for loading the list of scan Image processes
        /// </summary>
        static DatasourceLoader<ScanImageProcessList> _datasourceLoader = new DatasourceLoader<ScanImageProcessList>(loadDatasource);

        /// <summary>
        /// method used to build the datasource (cached list) of scan Image processes
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        private static ScanImageProcessList loadDatasource(string datasourceName)
        {
            // Loader for the cached list of image processes per data source.
            return ScanImageProcessDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanImageProcesses();
        }

        /// <summary>
        /// Gets the scan Image processes.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        /// <returns></returns>
        public static ScanImageProcessList GetScanImageProcesses(string datasourceName)
        {
            return Meldanix.Core.CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.ScanImageProcessList);
        }

        /// <summary>
        /// Goes through the data access service, not through the cached list.
        /// </summary>
        public static ScanImageProcessList GetScanImageProcessesForScanQueue(ScanQueue sq)
        {
            return ScanImageProcessDataAccessRegistry.Instance.GetService().Create(sq.DataSourceName).GetScanImageProcessesForScanQueue(sq);
        }



        #region IScanImageProcess Members

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The imageprocnum.</value>
        public long ID
        {
            get { return this.dataObject.imageprocnum; }
            internal set { this.dataObject.imageprocnum = value; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The imageprocname.</value>
        public string Name
        {
            get { return dataObject.imageprocname; }
            internal set { dataObject.imageprocname = value; }
        }

        #endregion
    }
}
