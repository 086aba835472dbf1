using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface IInputDefinition {
        InputDataType DataType { get; set; }
        // The input definition's ID is the column ID.
        string ID { get; }
    }
}
