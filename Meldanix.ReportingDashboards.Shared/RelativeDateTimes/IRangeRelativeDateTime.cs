/*
 * A relative date that resolves to a pair of start and end DateTimes through GetRange.
 * CloneWithNewServices returns an instance bound to the given culture, string, range provider and
 * relative date services.
 */
using System;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders;
using Meldanix.ReportingDashboards.Shared.Services;

namespace Meldanix.ReportingDashboards.Shared.RelativeDateTimes {
    public interface IRangeRelativeDateTime : IRelativeDateTime {
        Tuple<DateTime, DateTime> GetRange();
        IRangeRelativeDateTime CloneWithNewServices(ICultureInfoService cultureInfoService, ICoreAbsStrings coreAbsStrings, IRangeRelativeDateTimeProvider provider, IRelativeDateTimeService service);
    }
}
