/*
 * A runtime input with its value, comparison and joining operators, data type and order number;
 * Clone(id) returns a parameter under the given ID.
 */
using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Interfaces {
    public interface IInputParameter {
        string ID { get; set; }
        object Value { get; set; }
        IInputParameter Clone(string id);
        LogicalOperator LogicalOperator { get; set; }
        BinaryOperator BinaryOperator { get; set; }
        InputDataType DataType { get; set; }
        int OrderNumber { get; set; }
    }
}
