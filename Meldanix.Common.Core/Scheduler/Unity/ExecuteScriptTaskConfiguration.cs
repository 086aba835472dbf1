using System;

namespace Meldanix.Common.Core.Scheduler.Unity {
    public class ExecuteScriptTaskConfiguration {
        public ExecuteScriptTaskConfiguration(object arg1) { }
        public ExecuteScriptTaskConfiguration(object arg1, object arg2) { }
        public long TaskID { get; set; }
        public long OperationID { get; set; }
    }
}
