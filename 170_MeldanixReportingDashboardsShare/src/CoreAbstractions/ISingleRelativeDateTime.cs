using System;
using Meldanix.ReportingDashboards.Shared.Services;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface ISingleRelativeDateTime {
        ISingleRelativeDateTime CloneWithNewServices(ICultureInfoService cultureInfoService,
            ICoreAbsStrings coreAbsStrings, ISingleRelativeDateTimeProvider provider, IRelativeDateTimeService service);
    }
}
