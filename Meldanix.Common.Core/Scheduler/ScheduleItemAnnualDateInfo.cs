using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Runs every year on one date (or on the last day of February) at a time of day. The date is
    /// kept in the empty date's year, a leap year, so that 29 February can be held. The annual
    /// items of a schedule are stored together as one specific-days-of-year row.
    /// </summary>
    public class ScheduleItemAnnualDateInfo : ScheduleItemBaseInfo {
        public ScheduleItemAnnualDateInfo(int month, int day, int hour, int minute) : base(ScheduleType.SpecificDaysOfYear) {
            DateTime = new DateTime(BelviZaEmptyTime.Value.Year, month, day, hour, minute, 0);
            DataObject.executeat = BelviZaEmptyTime.Value.Add(DateTime.TimeOfDay);
        }

        /// <summary>The last day of February, whose date changes in leap years.</summary>
        public ScheduleItemAnnualDateInfo(int hour, int minute) : base(ScheduleType.SpecificDaysOfYear) {
            IsLastDayOfFeb = true;
            DateTime = new DateTime(BelviZaEmptyTime.Value.Year, 2, DateTime.DaysInMonth(BelviZaEmptyTime.Value.Year, 2), hour, minute, 0);
            DataObject.executeat = BelviZaEmptyTime.Value.Add(DateTime.TimeOfDay);
        }

        public ScheduleItemAnnualDateInfo(scheduleitem dataObject) : base(dataObject) {
            DateTime = dataObject.executeat;
        }

        /// <summary>The date and time of day the item runs at each year.</summary>
        public DateTime DateTime { get; }

        /// <summary>True when the item runs on the last day of February.</summary>
        public bool IsLastDayOfFeb { get; }
    }
}
