/*
 * Carries the audit data for an updated display action on a report: the report ID goes to the base
 * class and the action's number and name stay here. The entry reports DisplayActionUpdated and
 * builds a localized message in a given culture.
 */
using System.Globalization;

using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.Audit
{
    public class ReportDisplayActionUpdatedArgs : ReportConfigurationLogArgs
    {
        public ReportDisplayActionUpdatedArgs(long reportID, long dashboardactionnum, string reportActionName)
            : base(reportID)
        {
            DashboardActionNum = dashboardactionnum;
            ReportActionName = reportActionName;
        }

        public string ReportActionName { get; set; }
        public long DashboardActionNum { get; set; }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.DisplayActionUpdated; }
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            // The template arguments are the name and then the number, in the reverse of the
            // constructor's parameter order.
            return Strings.GetString("STR_RS_LOGENTRY_DISPLAY_ACTION_UPDATED", culture, ReportActionName, DashboardActionNum);
        }
    }
}
