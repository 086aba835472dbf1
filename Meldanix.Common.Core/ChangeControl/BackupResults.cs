using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class BackupResults {
        public void AddFailedTable(object arg1) { throw new NotImplementedException(); }
        public object Result { get; set; }
        public object FailedTables { get; set; }
        public void Clear() { throw new NotImplementedException(); }
    }
}
