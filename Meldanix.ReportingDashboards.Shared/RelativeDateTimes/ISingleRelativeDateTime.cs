/*
 * A relative date standing for one point in time. CloneWithNewServices returns an instance bound
 * to the given culture service, strings, single-date provider and relative date service.
 */
using System;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.Services;

namespace Meldanix.ReportingDashboards.Shared.RelativeDateTimes {
    public interface ISingleRelativeDateTime : IRelativeDateTime {
        ISingleRelativeDateTime CloneWithNewServices(ICultureInfoService cultureInfoService,
            ICoreAbsStrings coreAbsStrings, ISingleRelativeDateTimeProvider provider, IRelativeDateTimeService service);
    }
}
