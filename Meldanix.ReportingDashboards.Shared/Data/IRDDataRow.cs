using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.Shared.Data {
    /// <summary>A row of report data: a value for each column of its column collection.</summary>
    public interface IRDDataRow {
        IRDColumnCollection Columns { get; }
        ICollection<object> DataItems { get; }
        object this[int idx] { get; set; }
        object this[string columnName] { get; set; }
        object this[IRDColumn column] { get; set; }
        bool IsColumnSet(int idx);
        bool IsColumnSet(string columnName);
        bool IsColumnSet(IRDColumn column);
        bool TryGetValue(string columnName, out object value);
        void Reset();
        object Clone();
    }
}
