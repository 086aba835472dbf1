using Meldanix.Common.Core.ReportServices.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>The object type a dashboard's item row stores, as the dashboard queries name it.</summary>
    public static class ItemType {
        public const long Dashboard = ObjectTypeConstants.DASHBOARD;
    }
}
