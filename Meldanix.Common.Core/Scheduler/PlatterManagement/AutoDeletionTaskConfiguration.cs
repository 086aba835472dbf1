using System;

namespace Meldanix.Common.Core.Scheduler.PlatterManagement {
    /// <summary>
    /// The settings of an auto deletion scheduler task, read from its autodeltask row.
    /// </summary>
    public class AutoDeletionTaskConfiguration {
        public AutoDeletionTaskConfiguration(FenteLor.autodeltask dataObject) {
            Parallelism = dataObject.parallelism;
            Flags = dataObject.flags;
        }
        public long Parallelism { get; set; }
        public long Flags { get; set; }
    }
}
