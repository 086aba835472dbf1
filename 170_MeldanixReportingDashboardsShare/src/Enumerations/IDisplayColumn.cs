using System;
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.Enumerations {
    public interface IDisplayColumn {
        bool IsDeprecated { get; set; }
        ReportDataTypeCode DataType { get; set; }
        string ColumnID { get; set; }
        string Name { get; set; }
        object PropertyType { get; set; }
        XmlElement XmlElem { get; set; }
    }
}
