using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Applications;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary><see cref="codingflow">Coding Accounts and Coding Coding Accounts</see> used to create lifecycles</summary>
	/// <seealso cref="Meldanix.Core.MedicalRecords.CodingQueue">CodingQueue Class</seealso>
	public class CodingFlow : CoreDataObjectContainerSessionBased<codingflow>, IDataIndexed, ICoreObjectIndexed
	{
		#region Ctor

		/// <summary>Creates an instance of the CodingFlow class</summary>
		public CodingFlow()
		{
		}

		#endregion

		public long AdmitTypeID
		{
			get { return dataObject.admittypenum; }
			set { dataObject.admittypenum = value; }
		}
		public long FacilityID
		{
			get { return dataObject.facilitynum; }
			set { dataObject.facilitynum = value; }
		}
		public long ID
		{
			get { return dataObject.codingflownum; }
			set { dataObject.codingflownum = value; }
		}
		public LifecycleType Type
		{
			get { return (LifecycleType) dataObject.flags; }
			set { dataObject.flags = Convert.ToInt64(value); }
		}
		public string Name
		{
			get { return dataObject.codingflowname; }
			set { dataObject.codingflowname = value; }
		}

		#region Distributables Interface


		/// <summary>Returns a Lifecycle</summary>
		/// <param name="session">A logged in <see cref="Session"/> object.</param>
		/// <param name="lifecycleID">The ID of the Lifecycle Coding client object to retrieve.</param>
		/// <returns>Returns a <see cref="CodingFlow">Lifecycle</see> object</returns>
		/// <exception cref="MedicalRecordsInvalidOptionException">Lifecylce not found</exception>
		public static CodingFlow GetLifecycle(Session session, long lifecycleID)
		{
			// The lookup goes through the cached lifecycle list for the data source; the session
			// is set on the cached object that is returned.
			var lifecycle = GetLifecycles(session.DataSourceName).Find(lifecycleID);
			if (lifecycle != null)
			{
				lifecycle.Session = session;
			}
			else
			{
				throw new MedicalRecordsInvalidOptionException(
					string.Format(
						 "Coding lifecycle #{0} not found.  Verify that the lifecycle has not been deleted.",
						 lifecycleID));
			}
			return lifecycle;
		}

		/// <summary>Returns the default Lifecycle</summary>
		/// <param name="session">A logged in <see cref="Session"/> object.</param>
		public static CodingFlow GetDefaultLifecycle(Session session)
		{
			// The default lifecycle is the one with id 100; this returns null, without throwing,
			// when it is missing.
			var templateId = 100L;
			var lifecycle = GetLifecycles(session.DataSourceName).Find(templateId);
			
			if (lifecycle != null)
			{
				lifecycle.Session = session;
			}
			return lifecycle;
		}
		/// <summary>Returns a Lifecycle</summary>
		/// <param name="session">A logged in <see cref="Session"/> object.</param>
		/// <param name="admitTypeID">The ID of the AdmitType Coding client object to retrieve.</param>
		/// <returns>Returns a <see cref="CodingFlow">Lifecycle</see> object</returns>
		public static CodingFlow GetLifecycleForAdmitType(Session session, long admitTypeID)
		{
			// Reads from the data store instead of the cache.
			var dao = new CodingFlowDataAccess(session);
			return dao.GetLifecycleForAdmitType(admitTypeID);
		}

		/// <summary>Returns the type of a Lifecycle</summary>
		/// <param name="session">A logged in <see cref="Session"/> object.</param>
		/// <param name="lifecycleID">The ID of the Lifecycle Coding client object to retrieve.</param>
		/// <returns>Returns the <see cref="LifecycleType"/> of the lifecycle</returns>
		/// <exception cref="MedicalRecordsException">Lifecylce not found</exception>
		public static LifecycleType GetLifecycleType(Session session, long lifecycleID)
		{
			// Throws MedicalRecordsException here, whereas GetLifecycle throws
			// MedicalRecordsInvalidOptionException.
			var lifecycle = GetLifecycles(session.DataSourceName).Find(lifecycleID);
			if (lifecycle == null)
			{
				throw new MedicalRecordsException(
					string.Format(
						 "Coding lifecycle #{0} not found.  Verify that the lifecycle has not been deleted.",
						 lifecycleID));
			}
			return lifecycle.Type;
		}


		/// <summary>Returns a list of Coding Lifecycles</summary>
		/// <param name="datasource">Datasource name</param>
		/// <returns><see cref="CodingFlowList"/></returns>
		public static CodingFlowList GetLifecycles(string datasource)
		{
			// Loaded once per data source and cached under MedicalRecordsLifecycles, so changes in
			// the store do not show until the cache entry is reloaded.
			return CoreUtility.GetDatasourceCollection(datasource, _lifecyclesLoader, CacheKey.MedicalRecordsLifecycles);
		}

		private static DatasourceLoader<CodingFlowList> _lifecyclesLoader = new DatasourceLoader<CodingFlowList>(LifecyclesLoader);
		private static CodingFlowList LifecyclesLoader(string datasource)
		{
			CodingFlowDataAccess dao = new CodingFlowDataAccess(datasource);
			return dao.GetLifecycles();
		}

		#endregion
	}
}
