using System;

namespace Meldanix.PlatterManagement.Core.Processors.Analysis {
    public class JobState {
        public object Configuration { get; set; }
        public object GetRandomDouble() { throw new NotImplementedException(); }
        public object ResourcePool { get; set; }
        public object FailedFiles { get; set; }
        public object CancelToken { get; set; }
        public bool Aborted { get; set; }
    }
}
