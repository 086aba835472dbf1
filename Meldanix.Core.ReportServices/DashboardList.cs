using Meldanix.Data.Legacy;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Used to return a collection of dashboards.
    /// </summary>
    public class DashboardList : DataObjectList<Dashboard>
    {
        /// <summary>
        /// Initializes a new, empty instance of the class
        /// </summary>
        public DashboardList() : base()
        {
        }
    }
}
