/*
 * Exposes read-only off-ramp records for a named data source: id, name, type, configuration text
 * and external auth id. There is also a list type to hold them. GetOffRamps hands a shared static
 * loader and the EISOffRamp cache key to CoreUtility.GetDatasourceCollection. That loader wraps
 * loadAllOffRamps, which reads every off-ramp through EISMessageItemDataAccess. FromID searches
 * the resulting collection by id, so even a single lookup goes through the whole per-data-source
 * list.
 */
using System.Collections.Generic;

using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Properties;
using Meldanix.Data.Legacy;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Shared;
using FenteLor;
using Meldanix.Integrations.Server;
using Meldanix.Configuration.Repository;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
	public class EisOffRamp : CoreDataObjectContainerDataSourceBased<eisofframp>, IDataIndexedById, IDataIndexedByName
	{
		private static DatasourceLoader<EisOffRampList> _dataSourceLoader = new DatasourceLoader<EisOffRampList>(loadAllOffRamps);

		#region Public Properties

		public long ID
		{
			get { return base.dataObject.eisofframpnum; }
		}

		public string Name
		{
			get { return base.dataObject.offrampname; }
		}

		public EisOffRampType OffRampType
		{
			// Casts the stored number straight to the enum, so a value with no matching member
			// still casts without error.
			get { return (EisOffRampType)base.dataObject.offramptype; }
		}

		public string Configuration
		{
			get { return base.dataObject.offrampcfgblob; }
		}

		public long ExternalAuthID
		{
			get { return base.dataObject.eisextrnalauthnum; }
		}

		#endregion

		public static EisOffRamp FromID(string dsname, long offrampID)
		{
			return GetOffRamps(dsname).Find(offrampID);
		}

		public static EisOffRampList GetOffRamps(string dsname)
		{
			return CoreUtility.GetDatasourceCollection(dsname, _dataSourceLoader, CacheKey.EISOffRamp);
		}

		#region Private load methods

		private static EisOffRampList loadAllOffRamps(string dsname)
		{
			EISMessageItemDataAccess da = new EISMessageItemDataAccess(dsname);

			return da.GetOffRamps();
		}
		#endregion
	}

	public class EisOffRampList : DataObjectList<EisOffRamp>
	{
		public EisOffRampList() : base() { }
		/// <summary>
		/// Lets a list be built from an existing sequence of off-ramps.
		/// </summary>
		public EisOffRampList(System.Collections.Generic.IEnumerable<EisOffRamp> range) : base(range) { }
	}
}
