/*
 * Wraps one aierpsystems record and loads every such record for a data source through a shared
 * static loader. GetVendors passes the data source name, that loader and CacheKey.APERPs to
 * CoreUtility.GetDatasourceCollection. The loader gets its records only from
 * DataCaptureDataAccess.GetAllERPSystems.
 */
using System;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core
{
	public sealed class ERPSystem : CoreDataObjectContainerDataSourceBased<aierpsystems>, IDataIndexedById
	{
		#region Initializer

		public ERPSystem(){}

		#endregion

		#region Meldanix Specific

		/// <summary>
		/// Static, so every call to GetVendors hands over the same loader, built once from
		/// loadDatasource.
		/// </summary>
		private static DatasourceLoader<ERPSystemList> _datasourceLoader = 
			new DatasourceLoader<ERPSystemList>(loadDatasource);

		private static ERPSystemList loadDatasource(string datasourceName)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(datasourceName);

			return dataAccess.GetAllERPSystems();
		}

		public static ERPSystemList GetVendors(string datasourceName)
		{
			return CoreUtility.GetDatasourceCollection<ERPSystemList>(datasourceName, _datasourceLoader, CacheKey.APERPs);
		}

		#endregion

		#region Standard Properties

		public long ID
		{
			get{return base.dataObject.aierpnum;}
			set{base.dataObject.aierpnum = value;}
		}

		public long InstitutionID
		{
			get{return base.dataObject.institution;}
			set{base.dataObject.institution = value;}
		}

		public string Name
		{
			get{return base.dataObject.aierpname;}
			set{base.dataObject.aierpname = value;}
		}

		public ERPVendorUpdateStatus ERPVendorUpdateStatus
		{
			// Stored as a numeric column, and the cast does not check for a defined
			// ERPVendorUpdateStatus value.
			get{return (ERPVendorUpdateStatus)base.dataObject.ailayoutupdate;}
			set{base.dataObject.ailayoutupdate = (long)value;}
		}

		public DateTime VendorUpdateTimeStamp
		{
			get{return base.dataObject.updatetimestamp;}
			set{base.dataObject.updatetimestamp = value;}
		}

		public string GUID
		{
			get{return base.dataObject.aggregateguid;}
			set{base.dataObject.aggregateguid = value;}
		}

		#endregion
	}
}
