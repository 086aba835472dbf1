using System;

namespace Meldanix.Common.Core.Scheduler {
    public class WorkItemsProgressInfo {
        public WorkItemsProgressInfo(object arg1) { }
        public WorkItemsProgressInfo(object arg1, object arg2) { }
    }
}
