using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.Flags;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Runs on chosen days of the month at a time of day. Days 1 to 16 are bits 0 to 15 of
    /// daysofmonth1, days 17 to 31 bits 0 to 14 of daysofmonth2; bit 15 of daysofmonth2 is the
    /// last day of the month.
    /// </summary>
    public class ScheduleItemDaysOfMonthInfo : ScheduleItemBaseInfo {
        public ScheduleItemDaysOfMonthInfo(int hour, int minute) : base(ScheduleType.SpecificDaysOfMonth) {
            SetTimeOfDay(hour, minute);
        }

        public ScheduleItemDaysOfMonthInfo(scheduleitem dataObject) : base(dataObject) {
        }

        /// <summary>Sets the days (1 to 31) the item runs on, and whether it runs on the last day of the month, replacing those set before.</summary>
        public void SetDaysOfMonth(long[] daysOfMonth, bool lastDayOfMonth) {
            long low = 0;
            long high = 0;
            foreach (var day in daysOfMonth ?? new long[0]) {
                if (day < 1 || day > 31) {
                    throw new ArgumentOutOfRangeException(nameof(daysOfMonth), day, "A day of the month is from 1 to 31");
                }
                var index = day - 1;
                if (index < 16) {
                    low |= 1L << (int)index;
                } else {
                    high |= 1L << (int)(index - 16);
                }
            }
            if (lastDayOfMonth) {
                high |= (long)DayOfMonthFlags.LastDayOfMonth;
            }
            DataObject.daysofmonth1 = low;
            DataObject.daysofmonth2 = high;
        }

        /// <summary>The days (1 to 31) the item runs on, in order; hasLastDayOfMonth tells whether it also runs on the last day.</summary>
        public IEnumerable<long> GetDaysOfMonth(out bool hasLastDayOfMonth) {
            var days = new List<long>();
            for (int index = 0; index < 31; index++) {
                var flags = index < 16 ? DataObject.daysofmonth1 : DataObject.daysofmonth2;
                if (FlagUtility.IsFlagSet(flags, 1L << (index % 16))) {
                    days.Add(index + 1);
                }
            }
            hasLastDayOfMonth = FlagUtility.IsFlagSet(DataObject.daysofmonth2, (long)DayOfMonthFlags.LastDayOfMonth);
            return days;
        }
    }
}
