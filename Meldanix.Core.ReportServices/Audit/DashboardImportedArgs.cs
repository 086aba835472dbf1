using System.Text;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a dashboard is imported.
    /// </summary>
    public class DashboardImportedArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardImportedArgs"/> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard.</param>
        /// <param name="dashboardName">The name of the imported dashboard.</param>
        public DashboardImportedArgs(long dashboardID, string dashboardName) : base(dashboardID)
        {
            // DashboardName has a private setter, so the name is fixed once the arguments are
            // built.
            this.DashboardName = dashboardName;
        }

        /// <summary>
        /// Gets the <see cref="DashboardLogActions"/> of this action.
        /// </summary>
        public override DashboardLogActions DashboardLogAction
        {
            get { return DashboardLogActions.DashboardImported; }
        }

        /// <summary>
        /// Gets the dashboard name.
        /// </summary>
        public string DashboardName { get; private set; }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            // If the name is null, the message is formatted with an empty slot.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_IMPORTED", culture, this.DashboardName); // Dashboard {0} was imported successfully.
        }
    }
}
