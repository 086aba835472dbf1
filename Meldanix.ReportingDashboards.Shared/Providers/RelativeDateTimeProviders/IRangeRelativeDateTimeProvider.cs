/*
 * Yields relative date ranges. TryConvertFromString parses a string and reports success through
 * its bool. The other methods build a range from two DateTimes, or from a range kind with one or
 * two long values, the second defaulting to 0.
 */
using System;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;

namespace Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders {
    public interface IRangeRelativeDateTimeProvider {
        bool TryConvertFromString(string value, out IRangeRelativeDateTime relativeDate);
        IRangeRelativeDateTime CreateRangeRelativeDateTime(DateTime date1, DateTime date2);
        IRangeRelativeDateTime CreateRangeRelativeDateTime(RelativeDateTimeRange relativeDateTimeRange, long date1, long date2 = 0);
    }
}
