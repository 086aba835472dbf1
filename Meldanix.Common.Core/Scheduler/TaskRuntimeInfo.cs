using System;

namespace Meldanix.Common.Core.Scheduler {
    public class TaskRuntimeInfo {
        public TaskRuntimeInfo(object arg1, object arg2, object arg3, object arg4, object arg5) { }
    }
}
