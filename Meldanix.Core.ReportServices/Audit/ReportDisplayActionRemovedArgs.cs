/*
 * Carries the audit data for a display action removed from a report: the report ID goes to the
 * base class and the action's number and name stay here. The entry reports DisplayActionRemoved
 * and builds a localized message in a given culture.
 */
using System.Globalization;

using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.Audit
{
    public class ReportDisplayActionRemovedArgs : ReportConfigurationLogArgs
    {
        public ReportDisplayActionRemovedArgs(long reportID, long dashboardactionnum, string reportActionName)
            : base(reportID)
        {
            DashboardActionNum = dashboardactionnum;
            ReportActionName = reportActionName;
        }

        public string ReportActionName { get; set; }
        public long DashboardActionNum { get; set; }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.DisplayActionRemoved; }
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            // The name goes into the template before the number, which is the reverse of how the
            // constructor receives them.
            return Strings.GetString("STR_RS_LOGENTRY_DISPLAY_ACTION_REMOVED", culture, ReportActionName, DashboardActionNum);
        }
    }
}
