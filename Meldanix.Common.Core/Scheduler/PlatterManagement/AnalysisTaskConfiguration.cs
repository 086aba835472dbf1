using System;

namespace Meldanix.Common.Core.Scheduler.PlatterManagement {
    public class AnalysisTaskConfiguration {
        public AnalysisTaskConfiguration(object arg1) { }
        public object Parallelism { get; set; }
        public object Flags { get; set; }
        public object DataObject { get; set; }
    }
}
