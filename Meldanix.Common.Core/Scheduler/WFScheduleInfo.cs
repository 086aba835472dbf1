using System;

namespace Meldanix.Common.Core.Scheduler {
    public class WFScheduleInfo {
        public WFScheduleInfo(object arg1) { }
    }
}
