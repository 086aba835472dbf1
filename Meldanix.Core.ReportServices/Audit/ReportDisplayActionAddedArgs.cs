/*
 * Carries the audit data for a display action added to a report: the report ID goes to the base
 * class and the action's number and name stay here. The entry reports DisplayActionAdded and
 * builds a localized message in the culture the caller passes.
 */
using System.Globalization;

using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Localization;

namespace Meldanix.Core.ReportServices.Audit
{
    public class ReportDisplayActionAddedArgs : ReportConfigurationLogArgs
    {
        public ReportDisplayActionAddedArgs(long reportID, long dashboardactionnum, string reportActionName)
            : base(reportID)
        {
            DashboardActionNum = dashboardactionnum;
            ReportActionName = reportActionName;
        }

        public string ReportActionName { get; set; }
        public long DashboardActionNum { get; set; }

        public override ReportLogActions ReportLogAction
        {
            get { return ReportLogActions.DisplayActionAdded; }
        }

        public override string GetFormattedMessage(CultureInfo culture)
        {
            // The template takes the name first, then the number, which is the reverse of the
            // constructor's order.
            return Strings.GetString("STR_RS_LOGENTRY_DISPLAY_ACTION_ADDED_TO_REPORT", culture, ReportActionName, DashboardActionNum);
        }

    }
}
