using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a display action is removed from a dashboard.
    /// </summary>
    public class DashboardDisplayActionRemovedArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardDisplayActionRemovedArgs"/> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard the display action was removed from.</param>
        /// <param name="dashboardactionnum">The display action's dashboardactionnum.</param>
        /// <param name="dashboardActionName">The display action name.</param>
        public DashboardDisplayActionRemovedArgs(long dashboardID, long dashboardactionnum, string dashboardActionName) : base(dashboardID)
        {
            // These values are not written to the extra info columns, so only the formatted
            // message records them.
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
                return DashboardLogActions.DisplayActionRemoved;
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
            // The argument order matches the added and updated variants: name as {0}, number as
            // {1}.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DISPLAY_ACTION_REMOVED", culture, this.DashboardActionName, this.DashboardActionNum); // Display action {0} ({1}) removed            
        }
    }
}
