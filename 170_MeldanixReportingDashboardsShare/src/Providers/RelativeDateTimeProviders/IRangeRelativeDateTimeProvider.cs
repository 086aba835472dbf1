using System;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;

namespace Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders {
    public interface IRangeRelativeDateTimeProvider {
        bool TryConvertFromString(string value, out IRangeRelativeDateTime relativeDate);
    }
}
