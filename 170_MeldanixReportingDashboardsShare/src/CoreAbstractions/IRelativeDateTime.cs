using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface IRelativeDateTime {
        RelativeDateTimeRange RelativeRangeType { get; }
        IEnumerable<long> GetParameters();
        string GetDatesLocalizedString();
    }
}
