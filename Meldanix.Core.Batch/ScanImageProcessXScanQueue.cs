using System;


using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Core.Data;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// A class to hold a mapping between a scan image process and a scan queue.
    /// </summary>
    public class ScanImageProcessXScanQueue : CoreDataObjectContainerDataSourceBased<scanimageprocxscanqueue>,
        IDataIndexedById
    {
        /// <summary>
        /// Do not use. Only here for class settings
        /// </summary>
        [System.Obsolete("Do not use.", true)]
        public ScanImageProcessXScanQueue()
        { }

        /// <summary>
        /// delegate for loading the list of scan Image processes
        /// </summary>
        static DatasourceLoader<ScanImageProcessXScanQueueList> _datasourceLoader = new DatasourceLoader<ScanImageProcessXScanQueueList>(loadDatasource);

        /// <summary>
        /// method used to build the datasource (cached list) of scan Image processes
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        private static ScanImageProcessXScanQueueList loadDatasource(string datasourceName)
        {
            // Loads from the same data access service as image processes, returning the queue
            // mappings.
            return Meldanix.Core.Data.ScanImageProcessDataAccessRegistry.Instance.GetService().Create(datasourceName).GetScanImageProcessesXScanQueues();
        }

        /// <summary>
        /// Gets the scan Image processes.
        /// </summary>
        /// <param name="datasourceName">Name of the datasource.</param>
        /// <returns></returns>
        public static ScanImageProcessXScanQueueList GetScanImageProcessXScanQueues(string datasourceName)
        {
            // Cached separately under ScanImageProcessXScanQueueList.
            return CoreUtility.GetDatasourceCollection(datasourceName, _datasourceLoader, CacheKey.ScanImageProcessXScanQueueList);
        }

        #region IScanImageProcessXScanQueue Members

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The imageprocnum.</value>
        public long ID
        {
            // The ID is the image process number, not a key of its own; one process can appear
            // once per queue.
            get { return this.dataObject.imageprocnum; }
            internal set { this.dataObject.imageprocnum = value; }
        }

        /// <summary>
        /// Gets the scan queue ID.
        /// </summary>
        /// <value>The queuenum.</value>
        public long ScanQueueID
        {
            get { return dataObject.queuenum; }
        }

        #endregion
    }
}
