/*
 * Holds the outcome of a configuration lock request: whether the lock was obtained, which user
 * holds it and when it was taken. It has no logic of its own. All three properties can be set
 * freely and start as null, DateTime.MinValue and false.
 */
using System;

using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Data;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.QueryEngines;

using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Configuration;

namespace Meldanix.ReportingDashboards
{
		/// <summary>
		/// Contains data about a held lock on a report server object.
		/// </summary>
		public class ConfigLockStatus
		{
			
			public ICoreAbsUserInfo UserWithLock { get; set; }
			public DateTime LockTime { get; set; }
			public bool LockObtained { get; set; }

		}
}
