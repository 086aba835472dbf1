/*
 * Audit entry for a change to a dashboard's layout configuration. It carries only the dashboard ID
 * and renders a fixed localized message.
 */
using System.Globalization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
	public class DashboardConfigurationUpdatedArgs : DashboardConfigurationLogArgs
	{
		public override DashboardLogActions DashboardLogAction => DashboardLogActions.DashboardUpdatedLayoutConfig;

		public DashboardConfigurationUpdatedArgs(long dashboardID)
			: base(dashboardID)
		{
		}

		public override string GetFormattedMessage(CultureInfo culture)
		{
			// The dashboard ID is not passed to the string, so the message reads the same for
			// every dashboard.
			return Strings.GetString("STR_RS_LOGENTRY_UPDATED_DASHBOARD_LAYOUT_CONFIG", culture);
		}
	}
}
