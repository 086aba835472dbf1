/*
 * A relative date-time made of a range type and long parameters. It can be read back as concrete
 * dates, as a storable string, or as localized text.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions {
    public interface IRelativeDateTime {
        RelativeDateTimeRange RelativeRangeType { get; }
        IEnumerable<long> GetParameters();
        string GetDatesLocalizedString();
        IEnumerable<DateTime> GetDates();
        /// <summary>The "type:param" text the relative date-time providers read back.</summary>
        string ConvertToString();
        string ToLocalizedString();
        string ToLocalizedLogString();
    }
}
