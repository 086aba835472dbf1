using System;

namespace Meldanix.Common.Core.Scheduler {
    public class RelevantDateTaskConfiguration {
        public RelevantDateTaskConfiguration() { }
        public RelevantDateTaskConfiguration(object arg1) { }
        public object DocumentTypes { get; set; }
        public object RelevantDateJobs { get; set; }
        public object ItemTypeXClinicalMetaData { get; set; }
        public object ExistingConfiguration { get; set; }
    }
}
