using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IInputParameter {
        void SaveUserXmlLayout(object arg1, object arg2, object arg3);
        string ID { get; set; }
        object Value { get; set; }
        object Item1 { get; set; }
        object Item2 { get; set; }
        object Clone(object arg1);
        LogicalOperator LogicalOperator { get; set; }
        BinaryOperator BinaryOperator { get; set; }
        InputDataType DataType { get; set; }
        int OrderNumber { get; set; }
        bool HasItems();
        bool Any();
        bool First();
        object RemoveAt(int arg1);
        object Where(Delegate arg1);
    }
}
