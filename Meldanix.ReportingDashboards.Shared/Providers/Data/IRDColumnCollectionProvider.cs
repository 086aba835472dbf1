/*
 * Builds an IRDColumnCollection from a sequence of IRDColumn objects.
 */
using System;
using System.Collections.Generic;
using Meldanix.ReportingDashboards.Shared.Data;

namespace Meldanix.ReportingDashboards.Shared.Providers.Data {
    public interface IRDColumnCollectionProvider {
        IRDColumnCollection FromColumns(IEnumerable<IRDColumn> columns);
    }
}
