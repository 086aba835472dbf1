/*
 * Positions one item in a layout group by ID and weight, and writes it as XML.
 */
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface ILayoutItemPositionXmlElement
    {
        string ID { get; set; }

        decimal Weight { get; set; }

        void WriteXml(XmlWriter writer);
    }

}
