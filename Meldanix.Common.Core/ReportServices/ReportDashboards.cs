using System;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>The stored codes of the report dashboards' assignment rows.</summary>
    public static class ReportDashboards {
        /// <summary>
        /// Whether an assignment row (usertype) names a user or a user group; the numbers are the
        /// stored ones, as Module.DashboardUserType keeps them.
        /// </summary>
        public enum DashboardUserType {
            User = 0,
            Group = 1,
        }

        /// <summary>The usage bits of a category assignment row's flags.</summary>
        [Flags]
        public enum UsageType {
            /// <summary>The bit ConfigDataAccess.GetUserAccessForCategory_New tests as the literal 256.</summary>
            AddtoDashboard = 256,
        }
    }
}
