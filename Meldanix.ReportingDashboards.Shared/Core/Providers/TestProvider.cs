/*
 * Builds single and range relative datetimes for callers, resolving the services each object needs
 * from the injected service provider on every call instead of holding them. Each method picks
 * between an anchored form built from actual dates and a form built from a range type plus numeric
 * parameters. GetRequiredService throws if a service is not registered, so both methods need the
 * relative-datetime services, culture service, strings and providers registered in the container.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Core.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;
using Meldanix.ReportingDashboards.Shared.Services;

using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.ReportingDashboards.Shared.Core.Providers
{
    class TestProvider : ITestProvider
    {
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Only the service provider is kept; everything else is resolved per call.
        /// </summary>
        public TestProvider(IServiceProvider serviceProvider)
        {
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            _serviceProvider = serviceProvider;
        }

        public ISingleRelativeDateTime CreateSingleRelativeDateTime(
            RelativeDateTimeRange dateRangeType,
            DateTime? dateTime,
            long param = 0)
        {
            // When a date is given, dateRangeType and param are ignored; the absolute constructor
            // stores it as a Today type whose parameter is the date's Ticks.
            if (dateTime != null)
            {
                return new SingleRelativeDateTime(dateTime.Value,
                    _serviceProvider.GetRequiredService<ICultureInfoService>(),
                    _serviceProvider.GetRequiredService<ICoreAbsStrings>(),
                    _serviceProvider.GetRequiredService<ISingleRelativeDateTimeProvider>(),
                    _serviceProvider.GetRequiredService<IRelativeDateTimeService>());
            }

            return new SingleRelativeDateTime(dateRangeType,
                _serviceProvider.GetRequiredService<ICultureInfoService>(),
                _serviceProvider.GetRequiredService<ICoreAbsStrings>(),
                _serviceProvider.GetRequiredService<ISingleRelativeDateTimeProvider>(),
                _serviceProvider.GetRequiredService<IRelativeDateTimeService>(), param);
        }

        public IRangeRelativeDateTime CreateRangeRelativeDateTime(RelativeDateTimeRange dateRangeType,
            List<DateTime> dateTimes, long param = 0, long param2 = 0)
        {
            // Only a list of exactly two dates takes the anchored path, with dateTimes[0] and
            // dateTimes[1] as the anchors in that order; null, empty, one or three dates fall
            // through and the list is ignored.
            if (dateTimes != null && dateTimes.Count == 2)
            {
                return new RangeRelativeDateTime(dateTimes[0], dateTimes[1],
                    _serviceProvider.GetRequiredService<ICultureInfoService>(),
                    _serviceProvider.GetRequiredService<ICoreAbsStrings>(),
                    _serviceProvider.GetRequiredService<IRangeRelativeDateTimeProvider>(),
                    _serviceProvider.GetRequiredService<IRelativeDateTimeService>());
            }

            // param and param2 default to 0 when the caller supplies only a range type.
            return new RangeRelativeDateTime(_serviceProvider.GetRequiredService<ICultureInfoService>(),
                _serviceProvider.GetRequiredService<ICoreAbsStrings>(),
                _serviceProvider.GetRequiredService<IRangeRelativeDateTimeProvider>(),
                _serviceProvider.GetRequiredService<IRelativeDateTimeService>(), dateRangeType,
                param, param2);
        }
    }
}
