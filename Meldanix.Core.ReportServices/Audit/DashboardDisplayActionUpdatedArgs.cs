using System;
using System.Text;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a display action is updated.
    /// </summary>
    public class DashboardDisplayActionUpdatedArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardDisplayActionUpdatedArgs"/> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard the display action was updated at.</param>
        /// <param name="dashboardactionnum">The display action's dashboardactionnum.</param>
        /// <param name="dashboardActionName">The display action name.</param>
        public DashboardDisplayActionUpdatedArgs(long dashboardID, long dashboardactionnum, string dashboardActionName) : base(dashboardID)
        {
            // Log stores no extra info for this action, so the name and number live only in the
            // message.
            this.DashboardActionNum = dashboardactionnum;
            this.DashboardActionName = dashboardActionName;
        }

        /// <summary>
        /// Display action name.
        /// </summary>
        public string DashboardActionName { get; set; }

        /// <summary>
        /// Display action's dashboardactionnum.
        /// </summary>
        public long DashboardActionNum { get; set; }

        /// <summary>
        /// Type of <see cref="DashboardLogActions"/>.
        /// </summary>
        public override DashboardLogActions DashboardLogAction
        {
            get
            {
                return DashboardLogActions.DisplayActionUpdated;
            }
        }

        /// <summary>
        /// Gets a string which describes the logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>
        /// A string which describes this logged event.
        /// </returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            // The argument order is name then number; translated templates must keep {0} and {1}
            // in that order.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DISPLAY_ACTION_UPDATED", culture, this.DashboardActionName, this.DashboardActionNum); // Display action {0} ({1}) updated
        }
    }
}
