using System;
using System.Linq;
using System.Text;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a data provider is removed from a dashboard.
    /// </summary>
    public class DashboardRemovedDataProviderArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardRemovedDataProviderArgs"/> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard the data provider was removed from.</param>
        /// <param name="dataProviderID">The dataProvider ID.</param>
        public DashboardRemovedDataProviderArgs(long dashboardID, long dataProviderID) : base(dashboardID)
        {
            // Log copies this ID into ExtraInfo2 for the DataProviderRemoved action.
            this.DataProviderID = dataProviderID;
        }

        /// <summary>
        /// Type of <see cref="DashboardLogActions"/>.
        /// </summary>
        public override DashboardLogActions DashboardLogAction
        {
            get
            {
                return DashboardLogActions.DataProviderRemoved;
            }
        }

        /// <summary>
        /// ID of the data provider.
        /// </summary>
        public long DataProviderID { get; set; }

        /// <summary>
        /// Gets a string which describes the logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>
        /// A string which describes the logged event.
        /// </returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            // Only the numeric provider ID appears in the message, because no provider name is
            // kept here.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_REMOVED_FROM_DASHBOARD", culture, this.DataProviderID); // Data provider {0} is removed from form              
        }
    }
}
