using System.Linq;
using System.Text;
using Meldanix.Common.Core.ReportServices.Enumerations.Logging;

namespace Meldanix.Core.ReportServices.Audit
{
    /// <summary>
    /// Arguments used when a dashboard is removed from a category.
    /// </summary>
    public class DashboardRemovedFromCategoryArgs : DashboardConfigurationLogArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardRemovedFromCategoryArgs" /> class.
        /// </summary>
        /// <param name="dashboardID">The ID of the dashboard.</param>
        /// <param name="categoryID">The ID of the category from which the dashboard was removed.</param>
        public DashboardRemovedFromCategoryArgs(long dashboardID, long categoryID) : base(dashboardID)
        {
            // Log stores this ID in ExtraInfo2, just as it does for additions to a category.
            this.CategoryID = categoryID;
        }

        /// <summary>
        /// Gets the <see cref="DashboardLogActions" /> of this action.
        /// </summary>
        public override DashboardLogActions DashboardLogAction
        {
            get
            {
                return DashboardLogActions.DashboardRemovedFromCategory;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the category from which the dashboard was removed.
        /// </summary>
        public long CategoryID { get; set; }

        /// <summary>
        /// Gets a string describing this logged event.
        /// </summary>
        /// <param name="culture">The current culture.</param>
        /// <returns>A string which describes this logged event.</returns>
        public override string GetFormattedMessage(System.Globalization.CultureInfo culture)
        {
            // Only the numeric category ID shows in the message; the category's name is not looked
            // up.
            return Localization.Strings.GetString("STR_RS_LOGENTRY_DASHBOARD_REMOVED_FROM_CATEGORY", culture, this.CategoryID);// Removed dashboard from category {0}.
        }
    }
}
