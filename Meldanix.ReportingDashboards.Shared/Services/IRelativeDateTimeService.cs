/*
 * Helpers for relative dates: split a string into parts and report its range type, compute dates
 * from long parameters, move a value to the end of its day, and build localized text.
 */
using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.ReportingDashboards.Shared.Services {
    public interface IRelativeDateTimeService {
        string[] GetStringComponentsAndType(string value, out RelativeDateTimeRange dateRangeType);
        IEnumerable<DateTime> GetDates(IRelativeDateTime relativeDateTime, params long[] parameters);
        DateTime EndOfDayHelper(DateTime initValue);
        string GetLocalizedString(IRelativeDateTime relativeDateTime, ICoreAbsStrings coreAbsStrings);
    }
}
