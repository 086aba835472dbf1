using System;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface ISingleRelativeDateTimeProvider {
        bool TryConvertFromString(string value, out ISingleRelativeDateTime relativeDate);
    }
}
