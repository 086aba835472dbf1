/*
 * Defines a color-scheme element that writes itself to an XmlWriter for a given version value.
 */
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface IDashboardColorSchemeXmlElement
    {
        void WriteXml(XmlWriter writer, DevExpressVersion version);
    }

}
