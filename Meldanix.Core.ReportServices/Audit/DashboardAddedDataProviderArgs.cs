using System;
using System.Text;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a data provider is added to a dashboard.
    /// </summary>
    public class DashboardAddedDataProviderArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardAddedDataProviderArgs"/> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard the data provider is added to.</param>
        /// <param name="dataProviderID">The dataProvider ID.</param>
        public DashboardAddedDataProviderArgs(long dashboardID, long dataProviderID) : base(dashboardID)
        {
            // Log copies this ID into ExtraInfo2 for the DataProviderAdded action.
            this.DataProviderID = dataProviderID;
        }

        /// <summary>
        /// Type of <see cref="DashboardLogActions"/>.
        /// </summary>
        public override DashboardLogActions DashboardLogAction
        {
            get
            {
                return DashboardLogActions.DataProviderAdded;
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
            // The message shows the provider's numeric ID, since no name is carried by these
            // arguments.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DATAPROVIDER_ADDED_TO_DASHBOARD", culture, this.DataProviderID); // Data provider {0} added to form              
        }
    }
}
