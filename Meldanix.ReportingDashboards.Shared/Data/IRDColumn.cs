/*
 * Describes one column of report data by name, display name, value type, report type code and
 * serialization option. RDDataRow keys its values by these columns.
 */
using System;
using System.ComponentModel;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Services.Data;

using Meldanix.ReportingDashboards.Shared.Core.Data;

namespace Meldanix.ReportingDashboards.Shared.Data {
    public interface IRDColumn {
        string Name { get; }
        /// <summary>
        /// RDDataRow stores values of exactly this type and converts other values to it with
        /// Convert.ChangeType.
        /// </summary>
        Type PropertyType { get; }
        RDColumnSerializationOptions ColumnSerialization { get; }
        string DisplayName { get; }
        ReportDataTypeCode ReportDataTypeCode { get; }
        RDColumn CloneWithOnlyDisplayName();
    }
}
