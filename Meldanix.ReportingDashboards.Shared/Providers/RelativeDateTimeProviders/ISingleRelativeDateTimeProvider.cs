/*
 * The single-date counterpart: it parses a string try-pattern style, or wraps one DateTime.
 */
using System;
using Meldanix.ReportingDashboards.Shared.RelativeDateTimes;

namespace Meldanix.ReportingDashboards.Shared.Providers.RelativeDateTimeProviders {
    public interface ISingleRelativeDateTimeProvider {
        bool TryConvertFromString(string value, out ISingleRelativeDateTime relativeDate);
        ISingleRelativeDateTime CreateSingleRelativeDateTime(DateTime dateTime);
    }
}
