using System.Text;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;
using Meldanix.Core.ReportServices.Audit;
using System.Globalization;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a dashboard is added to a category.
    /// </summary>
    public class DashboardAddedToCategoryArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardAddedToCategoryArgs" /> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard.</param>
        /// <param name="categoryID">The ID of the category to which the dashboard was added.</param>
        public DashboardAddedToCategoryArgs(long dashboardID, long categoryID) : base(dashboardID)
        {
            // The category ID is also copied into ExtraInfo2 when the entry is logged, so it can
            // be queried apart from the message text.
            this.CategoryID = categoryID;
        }

        /// <summary>
        /// Gets the <see cref="DashboardLogActions" /> of this action.
        /// </summary>
        public override DashboardLogActions DashboardLogAction
        {
            get
            {
                return DashboardLogActions.DashboardAddedToCategory;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the category to which the dashboard was added.
        /// </summary>
        public long CategoryID { get; set; }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public override string GetFormattedMessage(CultureInfo culture)
        {
            // The raw category ID is formatted into the message, not the category name.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_ADDED_TO_CATEGORY", culture, this.CategoryID); // Added dashboard to category {0}
        }
    }
}
