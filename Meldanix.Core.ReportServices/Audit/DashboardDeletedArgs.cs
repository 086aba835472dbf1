/*
 * Audit entry for a deleted dashboard. The name is kept on the entry because the message is built
 * from this entry and not from the dashboard.
 */
using System.Globalization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
	public class DashboardDeletedArgs : DashboardConfigurationLogArgs
	{
		public override DashboardLogActions DashboardLogAction => DashboardLogActions.DashboardDeleted;

		public string DashboardName { get; private set; }

		public DashboardDeletedArgs(long dashboardID, string dashboardName)
			: base(dashboardID)
		{
			DashboardName = dashboardName;
		}

		public override string GetFormattedMessage(CultureInfo culture)
		{
			// The name captured by the constructor is the only format argument, rendered with the
			// caller's culture.
			return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_DELETED", culture, DashboardName);
		}
	}
}
