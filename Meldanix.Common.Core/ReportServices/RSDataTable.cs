using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Common.Core;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Common.Core.ReportServices {
    /// <summary>
    /// The XML form of a data provider's results that the dashboards and reports read back: the
    /// columns (in a metadata element) and one dataRow element per row, each column value as an
    /// attribute named by the column's encoded name (the form RDDataRowProvider.FromXmlReader reads).
    /// The content types name the parts of an exported data package.
    /// </summary>
    public static class RSDataTable {
        /// <summary>The content type of a package part holding a provider's data as XML (columns and rows).</summary>
        public const string ContentString = "application/vnd.meldanix.reportdata+xml";

        /// <summary>The content type of a package part holding a provider's metadata (its columns).</summary>
        public const string MetadataString = "application/vnd.meldanix.reportmetadata+xml";

        /// <summary>The content type of a package part holding a provider's rows only.</summary>
        public const string ExtractString = "application/vnd.meldanix.reportextract+xml";

        /// <summary>
        /// Writes the columns and the rows as a dataTable element; a positive row limit stops the
        /// rows there. Returns how many rows were written.
        /// </summary>
        public static long ExportToXml(XmlWriter writer, IEnumerable<IRDDataRow> rows, IRDColumnCollection columns, long rowLimit) {
            writer.WriteStartElement("dataTable");
            WriteColumns(writer, columns);
            long count = WriteRows(writer, rows, columns, rowLimit);
            writer.WriteEndElement();
            return count;
        }

        /// <summary>Writes the columns as a columns element: each column's name, display name and data type.</summary>
        public static void WriteColumns(XmlWriter writer, IRDColumnCollection columns) {
            writer.WriteStartElement("columns");
            foreach (IRDColumn column in columns) {
                writer.WriteStartElement("column");
                writer.WriteAttributeString("name", column.Name);
                writer.WriteAttributeString("displayName", column.DisplayName ?? string.Empty);
                writer.WriteAttributeString("dataType", column.ReportDataTypeCode.ToString());
                writer.WriteAttributeString("serialization", column.ColumnSerialization.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>Writes one dataRow element per row (up to a positive row limit); returns how many were written.</summary>
        public static long WriteRows(XmlWriter writer, IEnumerable<IRDDataRow> rows, IRDColumnCollection columns, long rowLimit) {
            long count = 0;
            foreach (IRDDataRow row in rows) {
                if (rowLimit > 0 && count >= rowLimit) {
                    break;
                }
                writer.WriteStartElement("dataRow");
                foreach (IRDColumn column in columns) {
                    object value;
                    if (!row.IsColumnSet(column) || (value = row[column]) == null) {
                        continue;
                    }
                    writer.WriteAttributeString(XmlConvert.EncodeLocalName(column.Name), ValueToString(column, value));
                }
                writer.WriteEndElement();
                count++;
            }
            return count;
        }

        // The text RDDataRowProvider.FromXmlReader converts back: dates as epoch ticks where the
        // column asks for it, other values in the current culture, as Convert.ChangeType reads them.
        private static string ValueToString(IRDColumn column, object value) {
            if (value is DateTime && column.ColumnSerialization == RDColumnSerializationOptions.SerializeDateTimeAsEpochTicks) {
                return CoreAbsBelviZaEmptyTime.ToEpochTime((DateTime)value).ToString(CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
