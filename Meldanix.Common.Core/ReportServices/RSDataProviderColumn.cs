using System;

namespace Meldanix.Common.Core.ReportServices {
    public class RSDataProviderColumn {
        public object Width { get; set; }
        public long ColumnID { get; set; }
        public object ColumnAlias { get; set; }
    }
}
