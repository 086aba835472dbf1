/*
 * Audit entry for a change to a dashboard row, optionally naming the changed column and its new
 * value. Known lowercase column names are mapped to localized labels, and any other name is shown
 * with the unknown label.
 */
using System.Globalization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Localization;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
	public class DashboardUpdatedArgs : DashboardConfigurationLogArgs
	{
		public override DashboardLogActions DashboardLogAction => DashboardLogActions.DashboardUpdated;

		public string DashboardName { get; private set; }

		public string ColumnName { get; private set; }

		public object ColumnValue { get; private set; }

		public DashboardUpdatedArgs(long dashboardID, string dashboardName, string columnName = null, object value = null)
			: base(dashboardID)
		{
			DashboardName = dashboardName;
			ColumnName = columnName;
			ColumnValue = value;
		}

		public override string GetFormattedMessage(CultureInfo culture)
		{
			// Both column fields are needed for the detailed message. If either one is null, the
			// message names only the dashboard.
			if ((ColumnName == null) || (ColumnValue == null))
			{
				return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_UPDATED", culture, DashboardName);
			}
			// The value is passed as an object, so its text comes from the string formatter and is
			// not localized by this class.
			return Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_UPDATED_WITH_COLUMN", culture, DashboardName, GetReadableColumnName(ColumnName), ColumnValue);
		}

		/// <summary>
		/// Matching is exact and case-sensitive, so "DashboardName" maps to the unknown label. The
		/// labels are fetched without the caller's culture.
		/// </summary>
		private string GetReadableColumnName(string columnName)
		{
			return columnName switch
			{
				"createdate" => Strings.GetString("STR_RS_CREATE_DATE"),
				"dashboardmode" => Strings.GetString("STR_RS_DASHBOARD_MODE"),
				"dashboardname" => Strings.GetString("STR_RS_DASHBOARD_NAME"),
				"dashboardnum" => Strings.GetString("STR_RS_DASHBOARD_ID"),
				"description" => Strings.GetString("STR_RS_DESCRIPTION"),
				"flags" => Strings.GetString("STR_RS_FLAGS"),
				"iconnum" => Strings.GetString("STR_RS_ICON_ID"),
				"lastmodified" => Strings.GetString("STR_RS_MODIFIED_DATE"),
				"obblobnum" => Strings.GetString("STR_RS_STORAGE_ID"),
				"refreshrate" => Strings.GetString("STR_RS_REFRESH_RATE"),
				"usernum" => Strings.GetString("STR_RS_CREATE_USER"),
				_ => Strings.GetString("STR_RS_UNKNOWN"),
			};
		}
	}
}
