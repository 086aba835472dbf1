/*
 * Describes one dashboard group by identifier, name and caption flag, and writes it as XML.
 */
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface IDashboardGroupXmlElement
    {

        string UniqueID { get; }
        string Name { get; }
        bool ShowCaption { get; }

        void WriteXml(XmlWriter writer);
    }

}
