/*
 * Base type for dashboard audit entries. Each subclass fixes its DashboardLogActions value and
 * builds its own localized message, while the dashboard ID is held here.
 */
using System.Globalization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
	public abstract class DashboardConfigurationLogArgs
	{
		public abstract DashboardLogActions DashboardLogAction { get; }

		public long DashboardID { get; set; }

		public abstract string GetFormattedMessage(CultureInfo culture);

		public DashboardConfigurationLogArgs(long dashboardID)
		{
			DashboardID = dashboardID;
		}
	}
}
