using System;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>A column an import changed: its value before and after.</summary>
    public class ModifiedColumn {
        public string ColumnName { get; set; }
        public object ColumnValueOld { get; set; }
        public object ColumnValueNew { get; set; }
    }
}
