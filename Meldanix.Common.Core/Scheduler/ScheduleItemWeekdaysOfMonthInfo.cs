using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Runs on chosen weekdays of the month (the first Monday, the last Friday, ...). Each day of
    /// the week has its own column; bits 0 to 4 are the first to fifth such day, bit 5 the last.
    /// </summary>
    public class ScheduleItemWeekdaysOfMonthInfo : ScheduleItemBaseInfo {
        private const long LastOfMonth = 32L;

        public ScheduleItemWeekdaysOfMonthInfo(scheduleitem dataObject) : base(dataObject) {
        }

        /// <summary>True when the item runs on the given occurrence (1 to 5) of the day in the month.</summary>
        public bool IsRelativeSet(DayOfWeek dayOfWeek, int relNumber) {
            if (relNumber < 1 || relNumber > 5) {
                return false;
            }
            return FlagUtility.IsFlagSet(GetFlags(dayOfWeek), 1L << (relNumber - 1));
        }

        /// <summary>True when the item runs on the last such day of the month.</summary>
        public bool IsLastSet(DayOfWeek dayOfWeek) {
            return FlagUtility.IsFlagSet(GetFlags(dayOfWeek), LastOfMonth);
        }

        private long GetFlags(DayOfWeek dayOfWeek) {
            switch (dayOfWeek) {
                case DayOfWeek.Sunday: return DataObject.sundaysofmonth;
                case DayOfWeek.Monday: return DataObject.mondaysofmonth;
                case DayOfWeek.Tuesday: return DataObject.tuesdaysofmonth;
                case DayOfWeek.Wednesday: return DataObject.wednesdaysofmonth;
                case DayOfWeek.Thursday: return DataObject.thursdaysofmonth;
                case DayOfWeek.Friday: return DataObject.fridaysofmonth;
                case DayOfWeek.Saturday: return DataObject.saturdaysofmonth;
                default: return 0;
            }
        }
    }
}
