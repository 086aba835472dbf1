using System;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface IInputDefinition {
        object DataType { get; set; }
        long ID { get; set; }
        object GetInputDefinition();
    }
}
