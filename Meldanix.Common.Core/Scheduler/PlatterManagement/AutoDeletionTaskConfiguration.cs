using System;

namespace Meldanix.Common.Core.Scheduler.PlatterManagement {
    public class AutoDeletionTaskConfiguration {
        public AutoDeletionTaskConfiguration(object arg1) { }
        public object Parallelism { get; set; }
        public object Flags { get; set; }
    }
}
