using System;
using Meldanix.ReportingDashboards.Shared.Core.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Data {
    public interface IRDColumn {
        string Name { get; set; }
        Type PropertyType { get; set; }
        RDColumnSerializationOptions ColumnSerialization { get; set; }
        object FieldSource { get; set; }
        bool AddToXmlConfigOnInitNew { get; set; }
        bool IsLicensed(object arg1);
        long ColumnID { get; set; }
        string DisplayName { get; set; }
        object InputDataType { get; set; }
        ReportDataTypeCode ReportDataTypeCode { get; set; }
        object Length { get; set; }
        RDColumn CloneWithOnlyDisplayName();
    }
}
