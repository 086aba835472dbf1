using System;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    public class InputParameter : Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter {
        /// <summary>The empty parameter list, for a query run with no dynamic parameters.</summary>
        public static readonly Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter[] EmptyParams =
            new Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter[0];

        public InputParameter(string id) {
            ID = id;
        }
        public InputParameter(string id, InputDataType dataType) {
            ID = id;
            DataType = dataType;
        }
        /// <summary>
        /// A parameter as a request sends it (the form <see cref="Utilities.ToElement"/> writes): its
        /// ID, data provider, data type, operators, order and value, the value as the text of its data
        /// type where it reads as one.
        /// </summary>
        public InputParameter(Meldanix.Types.Element element) {
            ID = System.Convert.ToString(element["id"]);
            DataProviderID = ReadLong(element, "dataproviderid");
            DataType = (InputDataType)ReadLong(element, "datatype");
            LogicalOperator = (LogicalOperator)ReadLong(element, "logicaloperator");
            BinaryOperator = (BinaryOperator)ReadLong(element, "binaryoperator");
            OrderNumber = (int)ReadLong(element, "ordernumber");
            object value = element.ContainsProperty("value") ? element["value"] : null;
            string text = value as string;
            Value = text != null && DataType.IsStringValidValue(text) ? DataType.ConvertStringToValue(text) : value;
        }

        private static long ReadLong(Meldanix.Types.Element element, string name) {
            return element.ContainsProperty(name) && element[name] != null
                ? System.Convert.ToInt64(element[name], System.Globalization.CultureInfo.InvariantCulture)
                : 0L;
        }
        /// <summary>A copy of this parameter under another ID, with the same provider, operators, value and order.</summary>
        public InputParameter Clone(string id) {
            var copy = (InputParameter)MemberwiseClone();
            copy.ID = id;
            return copy;
        }
        public string ID { get; set; }
        public long DataProviderID { get; set; }
        public object Count() { throw new NotImplementedException(); }
        public LogicalOperator LogicalOperator { get; set; }
        public BinaryOperator BinaryOperator { get; set; }
        public object Value { get; set; }
        public InputDataType DataType { get; set; }
        public int OrderNumber { get; set; }

        /// <summary>A copy of this parameter under another ID (as a merged input definition's ID).</summary>
        Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter Meldanix.ReportingDashboards.Shared.Interfaces.IInputParameter.Clone(string id) {
            return Clone(id);
        }
    }
}
