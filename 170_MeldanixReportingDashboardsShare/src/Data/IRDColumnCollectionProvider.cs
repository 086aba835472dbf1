using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.Shared.Data {
    public interface IRDColumnCollectionProvider {
        IRDColumnCollection FromColumns(IEnumerable<IRDColumn> columns);
    }
}
