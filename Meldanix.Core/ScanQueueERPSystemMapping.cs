/*
 * Wraps one queuexaierpsystems record that pairs a scan queue id with an ERP system id.
 * GetScanQueueERPMappings passes the data source name, a shared static loader and
 * CacheKey.APScanQueueERPs to CoreUtility.GetDatasourceCollection. That loader reads every mapping
 * through DataCaptureDataAccess.GetAllScanQueueERPMappings.
 */
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core
{
	public sealed class ScanQueueERPSystemMapping : CoreDataObjectContainerDataSourceBased<queuexaierpsystems>
	{
		#region Initializer

		public ScanQueueERPSystemMapping(){}

		#endregion

		#region Meldanix Specific

		/// <summary>
		/// Static, so every call to GetScanQueueERPMappings hands over the same loader.
		/// </summary>
		private static DatasourceLoader<ScanQueueERPSystemMappingList> _datasourceLoader = 
			new DatasourceLoader<ScanQueueERPSystemMappingList>(loadDatasource);

		private static ScanQueueERPSystemMappingList loadDatasource(string datasourceName)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);

			return dataAccess.GetAllScanQueueERPMappings();
		}

		public static ScanQueueERPSystemMappingList GetScanQueueERPMappings(string datasourceName)
		{
			return CoreUtility.GetDatasourceCollection<ScanQueueERPSystemMappingList>(datasourceName, _datasourceLoader, CacheKey.APScanQueueERPs);
		}

		#endregion

		#region Standard Properties

		public long ScanQueueID
		{
			get{return base.dataObject.queuenum;}
			set{base.dataObject.queuenum = value;}
		}

		/// <summary>
		/// Holds the same aierpnum column value that ERPSystem.ID exposes, which is what links a
		/// queue to an ERP system.
		/// </summary>
		public long ERPSystemID
		{
			get{return base.dataObject.aierpnum;}
			set{base.dataObject.aierpnum = value;}
		}

		public string GUID
		{
			get{return base.dataObject.aggregateguid;}
			set{base.dataObject.aggregateguid = value;}
		}

		#endregion
	}
}
