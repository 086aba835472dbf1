using System;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>A data provider's output column as an export lays it out: the column it reads, the header and the width (in hundredths).</summary>
    public class RSDataProviderColumn {
        public int Width { get; set; }
        public string ColumnID { get; set; }
        public string ColumnAlias { get; set; }
    }
}
