/*
 * Creates an IRDDataRow shaped by a given column collection.
 */
using System;
using Meldanix.ReportingDashboards.Shared.Data;

namespace Meldanix.ReportingDashboards.Shared.Providers.Data {
    public interface IRDDataRowProvider {
        IRDDataRow FromRDColumnCollection(IRDColumnCollection columnCollection);
    }
}
