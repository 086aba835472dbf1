/*
 * Registers the reporting dashboards data-access, provider and core service types with a Microsoft
 * dependency injection container and returns the same collection so calls can be chained. Every
 * registration is a singleton, so each implementation is created once per built provider and its
 * fields are shared by all consumers. The test entry point first checks which assembly called it,
 * adds one extra test provider, and then runs the normal registration.
 */
using Meldanix.ReportingDashboards.Core.Data;
using Meldanix.ReportingDashboards.Core.Providers;
using Meldanix.ReportingDashboards.Core.Services;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Core.Services.Data;
using Meldanix.ReportingDashboards.Shared.Services.Data;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Reflection;

namespace Meldanix.ReportingDashboards.Core
{
    public static class ReportingDashboardsStartup
    {
        /// <summary>
        /// Adds reporting dashboards services to the <see cref="IServiceCollection"/>
        /// </summary>
        /// <param name="coll"></param>
        /// <returns></returns>
        public static IServiceCollection AddReportingDashboardsServices( this IServiceCollection coll )
        {
            // Checked before any registration so that a null collection fails at once with the
            // parameter name rather than partway through.
            if ( coll is null )
            {
                throw new ArgumentNullException( nameof(coll) );
            }

            // Configuration services - Data access
            coll.AddSingleton<ICategoryDataAccess, CategoryDataAccess>();
            // AddSingleton adds a descriptor each time it is called, so calling this method twice
            // on one collection registers every interface twice.
            coll.AddSingleton<IConfigDataAccess, ConfigDataAccess>();
            coll.AddSingleton<IDataProviderDataAccess, DataProviderDataAccess>();
            coll.AddSingleton<IDataProviderExecutionDataAccess, DataProviderExecutionDataAccess>();
            coll.AddSingleton<IGlobalSelectListDataAccess, GlobalSelectListDataAccess>();
            coll.AddSingleton<IItemDataAccess, ItemDataAccess>();
            coll.AddSingleton<IModule, Module>();
            coll.AddSingleton<IUserDataAccess, UserDataAccess>();
            
            // Configuration services - Providers
            coll.AddSingleton<ICategoryProvider, CategoryProvider>();
            coll.AddSingleton<IDashboardProvider, DashboardProvider>();
            coll.AddSingleton<IDataProviderProvider, DataProviderProvider>();
            coll.AddSingleton<IElementProvider, ElementProvider>();
            coll.AddSingleton<IGlobalSelectListProvider, GlobalSelectListProvider>();
            coll.AddSingleton<IModuleSettingsProvider, ModuleSettingsProvider>();
            coll.AddSingleton<IReportProvider, ReportProvider>();

            // Configuration services - CoreServices
            coll.AddSingleton<ICategoryService, CategoryService>();
            coll.AddSingleton<IConfigLockScopeService, ConfigLockScopeService>();
            coll.AddSingleton<IDataProviderConfigurationService, DataProviderConfigurationService>();
            coll.AddSingleton<IDataProviderService, DataProviderService>();
            coll.AddSingleton<IDataSourceCacheService, DataSourceCacheService>();
            coll.AddSingleton<IItemService, ItemService>();
            coll.AddSingleton<IProductAccessService, ProductAccessService>();
            coll.AddSingleton<IRDColumnService, RDColumnService>();
            coll.AddSingleton<ISessionCacheService, SessionCacheService>();

            return coll;
        }

        /// <summary>
        /// Adds reporting dashboards services to the <see cref="IServiceCollection"/>  Allows for unit or 
        /// integration testing to ensure the test dll is calling this method
        /// </summary>
        /// <param name="coll"></param>
        /// <returns></returns>
        internal static IServiceCollection AddReportingDashboardsServicesForTests( this IServiceCollection coll )
        {
            // Same null check as the public method, done through the shared guard helper.
            Meldanix.Common.Guard.VerifyArgumentNotNull( coll, nameof(coll) );

            // Do not remove this code block until all existing Unit/Integration tests are refactored to use services and registered
            Assembly callingAssembly = Assembly.GetCallingAssembly();
            // GetCallingAssembly gives the assembly whose code called this method, and only the
            // file name of its manifest module is compared below.
            string callingModuleName = callingAssembly.ManifestModule.Name;

            // Both names are matched case-insensitively; a call from any other assembly gets a
            // plain Exception and nothing is registered.
            if ( !string.Equals( callingModuleName, "Meldanix.ReportingDashboards.UnitTests.dll", StringComparison.OrdinalIgnoreCase )
                 && !string.Equals( callingModuleName, "Meldanix.ReportingDashboards.Legacy.IntegrationTests.dll", StringComparison.OrdinalIgnoreCase ) )
            {
                throw new Exception( $"{nameof(AddReportingDashboardsServicesForTests)} cannot be called outside of the Reporting Dashboards unit/integration tests" );
            }

            // Added before the shared registrations, so tests get ITestProvider on top of exactly
            // the set the production method builds.
            coll.AddSingleton<ITestProvider, TestProvider>();
            return coll.AddReportingDashboardsServices();
        }
    }
}
