using System;

namespace Meldanix.Common.Core.Scheduler {
    public class TestApprovalRoleSQLResults {
        public TestApprovalRoleSQLResults() { }
        public TestApprovalRoleSQLResults(object arg1) { }
        public object Result { get; set; }
        public object UserIds { get; set; }
        public string InvalidSQLErrorMessage { get; set; }
        public static object ResultEnum { get; set; }
    }
}
