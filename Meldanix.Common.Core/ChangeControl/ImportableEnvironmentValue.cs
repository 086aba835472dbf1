using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class ImportableEnvironmentValue {
        public object Type { get; set; }
        public bool IsValidForImport { get; set; }
        public string UpdatedValue { get; set; }
        public void SetHandledForImport() { throw new NotImplementedException(); }
    }
}
