using System;

namespace Meldanix.ReportingDashboards.Shared.Data {
    public interface IRDDataRow {
        IRDColumnCollection Columns { get; set; }
        void TrySetColumnValue(object arg1, object arg2);
        object Clone();
        object Item2 { get; set; }
        object Item1 { get; set; }
    }
}
