/*
 * Registers the reporting dashboards services into a single caller-supplied ServiceCollection, in
 * a fixed order: the base and shared startup helpers first, then the extension-method
 * registrations and the core dependency services, and the core services last.
 */
using Meldanix.Core.ReportServices.Data;
using Meldanix.ReportingDashboards.Core;
using Meldanix.ReportingDashboards.Shared.Core;

using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Initializes services and dependencies for the reporting dashboards module in Core.ReportServices
    /// </summary>
    public static class ReportingDashboardsProviderInitializer
    {
        public static void Initialize(ServiceCollection coll)
        {
            // Initialize base
            ReportingDashboardsStartup.AddReportingDashboardsServices(coll);
            ReportingDashboardsSharedStartup.AddReportingDashboardsSharedServices(coll);

            // The static startup helpers and these extension methods both write to the same
            // collection.
            coll.AddReportingDashboardsServices();
            coll.AddReportingDashboardsSharedServices();

            coll.AddReportingDashboardsCoreDependencyServices();

            CoreStartup.AddCoreServices(coll);
        }
    }
}
