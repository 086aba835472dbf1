using System;

namespace Meldanix.ReportingDashboards.Shared.Structs {
    public class LabeledValue {
        public LabeledValue(object arg1, object arg2) { }
        public object AsEnumerable() { throw new NotImplementedException(); }
    }
}
