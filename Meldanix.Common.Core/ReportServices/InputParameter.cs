using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    public class InputParameter {
        public InputParameter(object arg1) { }
        public InputParameter(object arg1, object arg2) { }
        public long ID { get; set; }
        public long DataProviderID { get; set; }
        public object Count() { throw new NotImplementedException(); }
        public object LogicalOperator { get; set; }
        public object BinaryOperator { get; set; }
        public object Value { get; set; }
        public InputDataType DataType { get; set; }
        public int OrderNumber { get; set; }
    }
}
