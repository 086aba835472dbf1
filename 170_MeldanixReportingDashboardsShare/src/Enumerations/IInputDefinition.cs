using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface IInputDefinition {
        InputDataType DataType { get; set; }
        long ID { get; set; }
        object GetInputDefinition();
    }
}
