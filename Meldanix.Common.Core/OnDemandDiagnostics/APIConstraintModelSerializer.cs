using System;
using System.Xml;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class APIConstraintModelSerializer {
        /// <summary>
        /// Reads one QueryKeyword node: its ID (the dotted address), OPERATOR, CONNECTOR and
        /// GROUPING attributes and, as its text, the value.
        /// </summary>
        public static APIConstraintModel FromXML(XmlNode node) {
            return new APIConstraintModel {
                DottedAddress = node.Attributes.GetNamedItem("ID").Value,
                Value = node.InnerText,
                Operator = (wvOperator)WorkViewUtilities.StringOperatorToWvOperator(node.Attributes.GetNamedItem("OPERATOR").Value),
                Connector = WorkViewUtilities.StringConnectorToWvConnector(node.Attributes.GetNamedItem("CONNECTOR").Value),
                Grouping = WorkViewUtilities.StringGroupingToWvGrouping(node.Attributes.GetNamedItem("GROUPING").Value)
            };
        }
    }
}
