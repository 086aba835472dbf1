/*
 * A schedule item that repeats every N minutes. The count goes into repeatperiod, and Interval
 * reads it back. No time of day is set, so executeat keeps the empty time from the base
 * constructor.
 */
using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Runs every given number of minutes.</summary>
    public class ScheduleItemEveryNMinutesInfo : ScheduleItemBaseInfo {
        public ScheduleItemEveryNMinutesInfo(long minutes) : base(ScheduleType.EveryNMinutes) {
            DataObject.repeatperiod = minutes;
        }

        /// <summary>
        /// Wraps a stored row as it is; repeatperiod is not checked.
        /// </summary>
        public ScheduleItemEveryNMinutesInfo(scheduleitem dataObject) : base(dataObject) {
        }

        /// <summary>The number of minutes between runs.</summary>
        public long Interval {
            get { return DataObject.repeatperiod; }
        }
    }
}
