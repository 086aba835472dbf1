using System;

namespace Meldanix.Common.Core.Scheduler {
    public class WFTaskInfo {
        public WFTaskInfo(object arg1) { }
    }
}
