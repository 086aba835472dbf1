/*
 * Runs ad-hoc chart searches, gated on any one of three retrieval privileges. Each privilege check
 * is made lazily and cached for the life of the instance. Before each search, the MR control
 * constraint flag is copied onto a new data access object, which fills the result list and count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
namespace Meldanix.Core.MedicalRecords
{
	public class LegacyChartSearch
	{
		/// <summary>
		/// In each of these caches, null means "not checked yet". The first read queries Privilege
		/// and later reads reuse the stored answer, so privilege changes during the instance's life
		/// aren't seen.
		/// </summary>
		private bool? _hasChartRetrievalPrivilege;

		private bool? _hasFacilityUnrestrictedRetrievalPrivilege;

		private bool? _hasPrivileges;

		private bool? _hasUnrestrictedRetrievalPrivilege;

		private Session _session;

		/// <summary>
		/// Defaults to true and is copied to the data access on every GetCharts call, so a change
		/// affects only later searches.
		/// </summary>
		private bool _isMRControlSysConstraintEnabled = true;

		private bool HasChartRetrievalPrivilege
		{
			get
			{
				if (!_hasChartRetrievalPrivilege.HasValue)
				{
					_hasChartRetrievalPrivilege = Privilege.HasPrivilege(_session, MedicalRecordsPrivilegeType.ChartRetrievalAuthorization);
				}
				return _hasChartRetrievalPrivilege.Value;
			}
		}

		private bool HasFacilityUnrestrictedRetrievalPrivilege
		{
			get
			{
				if (!_hasFacilityUnrestrictedRetrievalPrivilege.HasValue)
				{
					_hasFacilityUnrestrictedRetrievalPrivilege = Privilege.HasPrivilege(_session, MedicalRecordsPrivilegeType.FacilityUnrestrictedRetrieval);
				}
				return _hasFacilityUnrestrictedRetrievalPrivilege.Value;
			}
		}

		public bool HasPrivileges
		{
			get
			{
				if (!_hasPrivileges.HasValue)
				{
					// Short-circuits: the later privileges are queried only when the earlier ones
					// are false, and the combined result is cached too.
					_hasPrivileges = HasChartRetrievalPrivilege || HasUnrestrictedRetrievalPrivilege || HasFacilityUnrestrictedRetrievalPrivilege;
				}
				return _hasPrivileges.Value;
			}
		}

		private bool HasUnrestrictedRetrievalPrivilege
		{
			get
			{
				if (!_hasUnrestrictedRetrievalPrivilege.HasValue)
				{
					_hasUnrestrictedRetrievalPrivilege = Privilege.HasPrivilege(_session, MedicalRecordsPrivilegeType.UnrestrictedRetrieval);
				}
				return _hasUnrestrictedRetrievalPrivilege.Value;
			}
		}

		public bool IsMRControlSysConstraintEnabled
		{
			get
			{
				return _isMRControlSysConstraintEnabled;
			}
			set
			{
				_isMRControlSysConstraintEnabled = value;
			}
		}

		protected Session Session => _session;

		public LegacyChartSearch(Session session)
		{
			_session = session;
		}

		public ChartList GetCharts(ChartSearchProperties properties, out long actualResultsCount)
		{
			// Throws MedicalRecordsNoPermissionException before any data access is created when
			// the user has none of the three privileges.
			CheckPrivileges();
			LegacyChartSearchDataAccess legacyChartSearchDataAccess = new LegacyChartSearchDataAccess(_session);
			legacyChartSearchDataAccess.IsMRControlSysContraintEnabled = IsMRControlSysConstraintEnabled;
			return legacyChartSearchDataAccess.GetCharts(properties, out actualResultsCount);
		}

		public ChartList GetCharts(ChartSearchProperties properties)
		{
			long actualResultsCount;
			// The count is discarded, but the privilege check still applies.
			return GetCharts(properties, out actualResultsCount);
		}

		private void CheckPrivileges()
		{
			if (!HasPrivileges)
			{
				throw new MedicalRecordsNoPermissionException("The user does not have ad-hoc search privileges.");
			}
		}
	}
}
