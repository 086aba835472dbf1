using System;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface IDisplayColumn {
        bool IsDeprecated { get; set; }
        ReportDataTypeCode DataType { get; set; }
        string ColumnID { get; set; }
        string Name { get; set; }
        object PropertyType { get; set; }
        XmlElement XmlElem { get; set; }
    }
}
