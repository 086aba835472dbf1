using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class JobState {
        public object Configuration { get; set; }
        public object GetRandomDouble() { throw new NotImplementedException(); }
        public object ResourcePool { get; set; }
        public object FailedFiles { get; set; }
        public object CancelToken { get; set; }
        public bool Aborted { get; set; }
    }
}
