/*
 * A label and value pair, both settable strings.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface ISelectListItem {
        string Label { get; set; }
        string Value { get; set; }
    }
}
