using System;

namespace Meldanix.Common.Core.Scheduler {
    public interface ISchedulerTaskConfiguration {
        long TaskID { get; set; }
        object Fields { get; set; }
    }
}
