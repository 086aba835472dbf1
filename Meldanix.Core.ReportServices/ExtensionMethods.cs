using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Interfaces;
using Meldanix.Core.ReportServices.Data;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Core;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Provides an extension method to add all of the necessary Reporting Dashboards services.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// The extension method used to add all of the {@link ReportingDashboard} services
        /// to the dependency injection collection
        /// </summary>
        /// <param name="collection">The dependency injection collection for which to add the services</param>
        public static void AddReportingDashboardsServices(this ServiceCollection collection)
        {
            // Registered as singletons, so each implementation is created once per provider and
            // must be safe to share across requests.
            collection.AddSingleton<IDataProviderResultsService, DataProviderResultsService>()
                .AddSingleton<IDocumentQueryHelperService, DocumentQueryHelperService>();
            Meldanix.Common.Core.ReportServices.DataProviderResultsManager.AccessLog = DataProviderResultsService.LogAccess;
        }

        /// <summary>
        /// The extension method used to add any necessary dependency services needed by the Core
        /// class implementations of the {@link ReportingDashboard} services to the dependency injection collection
        /// </summary>
        /// <param name="collection">The dependency injection collection for which to add the services</param>
        public static IServiceCollection AddReportingDashboardsCoreDependencyServices(
            this IServiceCollection collection)
        {
            // Every registration here is a singleton; these services must hold no per-session
            // state, since one instance serves all callers.
            collection.AddSingleton<IAdministrationDashboardService, AdministrationDashboardService>();
            collection.AddSingleton<ICoreAbsBlobAccess, CoreAbsBlobAccess>();

            // used by various things in Core.ReportServices namespace.
            collection.AddSingleton<IConfigDataAccessLegacyProvider, ConfigDataAccessLegacyProvider>();

            // Core Abstractions
            collection.AddSingleton<ICoreAbsCoreUtility, CoreAbsCoreUtility>();
            // Each Core abstraction is bound to its Core implementation here; registering another
            // implementation of the same interface later makes that one the default resolved.
            collection.AddSingleton<ICoreAbsDataSource, CoreAbsDataSource>();
            collection.AddSingleton<ICoreAbsExternalDatabaseConfigurationProvider, CoreAbsExternalDatabaseConfigurationProvider>();
            collection.AddSingleton<ICoreAbsKeywordQueryProvider, CoreAbsKeywordQueryProvider>();
            collection.AddSingleton<ICoreAbsLicenseManager, CoreAbsLicenseManager>();
            collection.AddSingleton<ICoreAbsLockableItemProvider, CoreAbsLockableItemProvider>();
            collection.AddSingleton<ICoreAbsLockManagerProvider, CoreAbsLockManagerProvider>();
            collection.AddSingleton<ICoreAbsQueryEngineDataAccessProvider, CoreAbsQueryEngineDataAccessProvider>();
            collection.AddSingleton<ICoreAbsStrings, CoreAbsStrings>();
            collection.AddSingleton<ICoreAbsUserInfoProvider, CoreAbsUserInfoProvider>();
            collection.AddSingleton<ICoreAbsUserService, CoreAbsUserService>();
            collection.AddSingleton<IQueryEngineProvider, QueryEngineProvider>();
            collection.AddSingleton<IReportingDashboardsLoggingService, ReportingDashboardsLoggingService>();
            collection.AddSingleton<IServiceMethodHandler, ServiceMethodHandler>();
            collection.AddSingleton<ITraceService, TraceService>();

            // Returning the collection lets callers chain further registrations.
            return collection;
        }
    }
}
