using System;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// A schedule of a scan process timer, as the configuration repository (017) exports it with
    /// the timer.
    /// </summary>
    public class SPScheduleInfo {
        public SPScheduleInfo() {
        }

        public SPScheduleInfo(ScheduleInfo schedule) {
            Schedule = schedule;
        }

        public ScheduleInfo Schedule { get; set; }
    }
}
