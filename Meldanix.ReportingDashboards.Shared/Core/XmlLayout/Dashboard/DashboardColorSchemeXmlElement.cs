/*
 * Keeps a dashboard color scheme element as raw inner XML and writes it back unchanged inside an
 * element whose name depends on the target version, so reading and writing round-trip the scheme's
 * content.
 */
using System.Xml;

using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
{
    public class DashboardColorSchemeXmlElement :  IDashboardColorSchemeXmlElement
    {
        string _innerXml = string.Empty;

        internal DashboardColorSchemeXmlElement(XmlReader reader)
        {
            ReadXml(reader);
        }

        void ReadXml(XmlReader reader)
        {
            this._innerXml = reader.ReadInnerXml();
        }

        public void WriteXml(XmlWriter writer, DevExpressVersion dxVersion)
        {
            // DevEx13 and DevEx15 layouts get the ColorSheme spelling; every other version gets
            // ColorScheme, and the layout reader accepts both.
            if (dxVersion == DevExpressVersion.DevEx13 || dxVersion == DevExpressVersion.DevEx15)
                writer.WriteStartElement("ColorSheme");
            else
                writer.WriteStartElement("ColorScheme");
            writer.WriteRaw(_innerXml);
            writer.WriteEndElement();
        }
    }
}
