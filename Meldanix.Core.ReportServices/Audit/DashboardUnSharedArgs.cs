/*
 * Audit entry for removing a user's or user group's access to a dashboard. The message names only
 * UserNum, and a nonzero UserType selects the user-group wording instead of the single-user
 * wording.
 */
using System.Globalization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
	public class DashboardUnSharedArgs : DashboardConfigurationLogArgs
	{
		public override DashboardLogActions DashboardLogAction => DashboardLogActions.DashboardUnShared;

		/// <summary>
		/// Zero means a single user. Any other value is treated as a group.
		/// </summary>
		public long UserType { get; set; }

		public long UserNum { get; set; }

		public DashboardUnSharedArgs(long dashboardID, long usernum, long usertype)
			: base(dashboardID)
		{
			UserType = usertype;
			UserNum = usernum;
		}

		public override string GetFormattedMessage(CultureInfo culture)
		{
			if (UserType != 0L)
			{
				return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_UNSHARED_FROM_USERGROUP", culture, UserNum);
			}
			return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_UNSHARED_FROM_USER", culture, UserNum);
		}
	}
}
