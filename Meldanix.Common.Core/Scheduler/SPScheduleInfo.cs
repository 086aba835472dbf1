using System;

namespace Meldanix.Common.Core.Scheduler {
    public class SPScheduleInfo {
    }
}
