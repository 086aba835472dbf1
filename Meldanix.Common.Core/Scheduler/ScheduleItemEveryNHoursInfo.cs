/*
 * A schedule item that repeats every N hours. The count is kept in the row's repeatperiod. No time
 * of day is set, so executeat keeps the base constructor's BelviZaEmptyTime.
 */
using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Runs every given number of hours.</summary>
    public class ScheduleItemEveryNHoursInfo : ScheduleItemBaseInfo {
        public ScheduleItemEveryNHoursInfo(long hours) : base(ScheduleType.EveryNHours) {
            DataObject.repeatperiod = hours;
        }

        public ScheduleItemEveryNHoursInfo(scheduleitem dataObject) : base(dataObject) {
        }

        /// <summary>The number of hours between runs.</summary>
        public long Interval {
            get { return DataObject.repeatperiod; }
        }
    }
}
