using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Runs every given number of days at a time of day.</summary>
    public class ScheduleItemEveryNDaysInfo : ScheduleItemBaseInfo {
        public ScheduleItemEveryNDaysInfo(long days, int hour, int minute) : base(ScheduleType.EveryNDays) {
            DataObject.repeatperiod = days;
            SetTimeOfDay(hour, minute);
        }

        public ScheduleItemEveryNDaysInfo(scheduleitem dataObject) : base(dataObject) {
        }

        /// <summary>The number of days between runs.</summary>
        public long Interval {
            get { return DataObject.repeatperiod; }
        }
    }
}
