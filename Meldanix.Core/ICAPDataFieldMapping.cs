/*
 * Wraps one aikeywordmap record that ties a keyword type and a document type to a capture data
 * type, a scan queue, a class id and a data address. A private static loader fetches all such
 * records for a data source through DataCaptureDataAccess.GetAllICAPKeywordMap.
 */
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	public sealed class ICAPDataFieldMapping : CoreDataObjectContainerDataSourceBased<aikeywordmap>
	{
		#region Initializer

		public ICAPDataFieldMapping(){}

		#endregion

		#region Meldanix Specific

		private static DatasourceLoader<ICAPDataFieldMappingList> _datasourceLoader = 
			new DatasourceLoader<ICAPDataFieldMappingList>(loadDatasource);

		private static ICAPDataFieldMappingList loadDatasource(string datasourceName)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);

			return dataAccess.GetAllICAPKeywordMap();
		}

		#endregion

		public long KeywordTypeID
		{
			get{return base.dataObject.keytypenum;}
			set{base.dataObject.keytypenum = value;}
		}

		public long DocumentTypeID
		{
			get{return base.dataObject.itemtypenum;}
			set{base.dataObject.itemtypenum = value;}
		}

		public long CaptureDataTypeID
		{
			get{return base.dataObject.capturedatatypenum;}
			set{base.dataObject.capturedatatypenum = value;}
		}

		/// <summary>
		/// Named Guid here, but it maps to the same aggregateguid column that other types expose as
		/// GUID.
		/// </summary>
		public string Guid
		{
			get{return base.dataObject.aggregateguid;}
			set{base.dataObject.aggregateguid = value;}
		}

		public long ScanQueueId
		{
			get{return base.dataObject.queuenum;}
			set{base.dataObject.queuenum = value;}
		}

		public long WorkviewClassID
		{
			get{return base.dataObject.classid;}
			set{base.dataObject.classid = value;}
		}

		public string WorkviewDataAddress
		{
			get{return base.dataObject.dataaddress;}
			set{base.dataObject.dataaddress = value;}
		}
	}
}
