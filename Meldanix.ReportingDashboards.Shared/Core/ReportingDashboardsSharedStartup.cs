/*
 * Registers the shared reporting-dashboard providers and services in a dependency injection
 * container, each as a singleton, so the container hands out one instance per interface for its
 * lifetime. AddReportingDashboardsSharedServices is the normal entry point and returns the same
 * collection so calls can be chained. The test variant first checks which assembly is calling it,
 * then adds a test provider, then delegates to the normal method, so both paths share one
 * registration list.
 */
using System;
using System.Reflection;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Core.Providers;
using Meldanix.ReportingDashboards.Shared.Core.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Core.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.Core.Providers.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Core.Services;
using Meldanix.ReportingDashboards.Shared.Core.Services.Data;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.Providers.SqlQueryEngine;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Services.Data;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.ReportingDashboards.Shared.Core
{
    public static class ReportingDashboardsSharedStartup
    {
        public static IServiceCollection AddReportingDashboardsSharedServices(this IServiceCollection coll)
        {
            if (coll is null)
            {
                throw new ArgumentNullException(nameof(coll));
            }

            // AddSingleton appends a descriptor rather than replacing one, so calling this method
            // twice leaves duplicate registrations, and resolving a single instance uses the last
            // one added.
            coll.AddSingleton<IConfigurationPropertyBagProvider, ConfigurationPropertyBagProvider>();
            coll.AddSingleton<IDashboardXmlProvider, DashboardXmlProvider>();
            coll.AddSingleton<IRangeRelativeDateTimeProvider, RangeRelativeDateTimeProvider>();
            coll.AddSingleton<ISingleRelativeDateTimeProvider, SingleRelativeDateTimeProvider>();
            coll.AddSingleton<IRDColumnCollectionProvider, RDColumnCollectionProvider>();
            coll.AddSingleton<IRDColumnProvider, RDColumnProvider>();
            coll.AddSingleton<IRDDataRowProvider, RDDataRowProvider>();
            coll.AddSingleton<ISelectListProvider, SelectListProvider>();
            coll.AddSingleton<ISqlQueryXmlConfigProvider, SqlQueryXmlConfigProvider>();

            coll.AddSingleton<IConfigurationPropertyBagService, ConfigurationPropertyBagService>();
            coll.AddSingleton<ICultureInfoService, CultureInfoService>();
            coll.AddSingleton<IDashboardXmlLayoutService, DashboardXmlLayoutService>();
            coll.AddSingleton<IDateTimeFormatInfoService, DateTimeFormatInfoService>();
            coll.AddSingleton<IDateTimeService, DateTimeService>();
            coll.AddSingleton<IInputDataTypeService, InputDataTypeService>();
            coll.AddSingleton<IRDColumnService, RDColumnService>();
            coll.AddSingleton<IRelativeDateTimeService, RelativeDateTimeService>();
            coll.AddSingleton<IReportDataTypeCodeService, ReportDataTypeCodeService>();
            coll.AddSingleton<IOperatorService, OperatorService>();
            
            return coll;
        }

        public static IServiceCollection AddReportingDashboardsSharedServicesForTests(this IServiceCollection coll)
        {
            Guard.VerifyArgumentNotNull(coll, nameof(coll));
            // ManifestModule.Name is the module's file name including its extension, so the check
            // compares against the two test assembly file names, ignoring case.
            var callingAssembly = Assembly.GetCallingAssembly().ManifestModule.Name;
            if (!string.Equals(callingAssembly, "Meldanix.ReportingDashboards.UnitTests.dll", StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(callingAssembly, "Meldanix.ReportingDashboards.Legacy.IntegrationTests.dll", StringComparison.OrdinalIgnoreCase))
            {
                // Any caller other than those two assemblies gets this exception before anything
                // is registered.
                throw new Exception("AddReportingDashboardsSharedServicesForTests cannot be called outside of the Reporting Dashboards unit/integration tests");
            }

            // The test provider is added before the shared registrations, and the returned
            // collection is the same instance that was passed in.
            coll.AddSingleton<ITestProvider, TestProvider>();
            AddReportingDashboardsSharedServices(coll);
            return coll;
        }
    }
}
