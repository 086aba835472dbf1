using System;
using System.Globalization;
using System.Text;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a display action is added to a dashboard.
    /// </summary>
    public class DashboardDisplayActionAddedArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardDisplayActionAddedArgs"/> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard the display action was added to.</param>
        /// <param name="dashboardactionnum">The display action's dashboardactionnum.</param>
        /// <param name="dashboardActionName">The display action name.</param>
        public DashboardDisplayActionAddedArgs(long dashboardID, long dashboardactionnum, string dashboardActionName) : base(dashboardID)
        {
            // Neither value reaches ExtraInfo2 or ExtraInfo3 in Log, so the message text is the
            // only place they are recorded.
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
                return DashboardLogActions.DisplayActionAdded;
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
            // The name comes before the number in the format arguments, so a template must use {0}
            // for the name and {1} for the number.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DISPLAY_ACTION_ADDED", culture, this.DashboardActionName, this.DashboardActionNum);//Added display action {0} ({1}) to dashboard
        }
    }
}
