/*
 * A query's display column: its read-only ID and XmlElement, plus a settable report data type and
 * deprecated flag.
 */
using System;
using System.Xml;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Services.Data;

namespace Meldanix.ReportingDashboards.Shared.SqlQueryEngine {
    public interface IDisplayColumn {
        bool IsDeprecated { get; set; }
        ReportDataTypeCode DataType { get; set; }
        string ColumnID { get; }
        XmlElement XmlElem { get; }
    }
}
