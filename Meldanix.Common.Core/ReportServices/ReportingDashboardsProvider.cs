using System;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// The reporting dashboards' access to the program's one container
    /// (Meldanix.Common.Core.ServiceProvider), which ReportingDashboardsProviderInitializer fills.
    /// </summary>
    public static class ReportingDashboardsProvider {
        /// <summary>
        /// Resolves a service from the container; throws InvalidOperationException when none of
        /// type T is registered.
        /// </summary>
        public static T GetRequiredService<T>() {
            return Meldanix.Common.Core.ServiceProvider.GetRequiredService<T>();
        }
    }
}
