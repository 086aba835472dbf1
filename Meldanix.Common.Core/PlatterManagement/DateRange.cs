using System;

namespace Meldanix.Common.Core.PlatterManagement {
    /// <summary>
    /// A document date range of a disk group migration job's selection.
    /// </summary>
    public class DateRange {
        public DateRange(DateTime startDate, DateTime endDate) {
            StartDate = startDate;
            EndDate = endDate;
        }
        public DateTime StartDate { get; }
        public DateTime EndDate { get; }
    }
}
