using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Runs every given number of business days of a business calendar, at a time of day. The
    /// calendar is stored on the schedule (wcalnum), not on the item.
    /// </summary>
    public class ScheduleItemEveryNBusinessDaysInfo : ScheduleItemBaseInfo {
        public ScheduleItemEveryNBusinessDaysInfo(long days, int hour, int minute, long calendarID) : base(ScheduleType.EveryNBusinessDays) {
            DataObject.repeatperiod = days;
            SetTimeOfDay(hour, minute);
            CalendarID = calendarID;
        }

        public ScheduleItemEveryNBusinessDaysInfo(long calendarID, scheduleitem dataObject) : base(dataObject) {
            CalendarID = calendarID;
        }

        /// <summary>The number of business days between runs.</summary>
        public long Interval {
            get { return DataObject.repeatperiod; }
        }

        /// <summary>The business calendar that says which days are business days.</summary>
        public long CalendarID { get; }
    }
}
