/*
 * Audit entry for a newly created dashboard. It keeps the name supplied at creation so that the
 * name can appear in the localized message.
 */
using System.Globalization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
	public class DashboardCreatedArgs : DashboardConfigurationLogArgs
	{
		public override DashboardLogActions DashboardLogAction => DashboardLogActions.DashboardCreated;

		public string DashboardName { get; private set; }

		public DashboardCreatedArgs(long dashboardID, string dashboardName)
			: base(dashboardID)
		{
			DashboardName = dashboardName;
		}

		public override string GetFormattedMessage(CultureInfo culture)
		{
			// The name captured by the constructor is the only format argument, rendered with the
			// caller's culture.
			return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_CREATED", culture, DashboardName);
		}
	}
}
