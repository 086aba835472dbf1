/*
 * Creates one column from a name, report data type code, display name and serialization option.
 */
using System;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Providers.Data {
    public interface IRDColumnProvider {
        IRDColumn CreateColumn(string columnName, ReportDataTypeCode dataType, string displayName, RDColumnSerializationOptions options);
    }
}
