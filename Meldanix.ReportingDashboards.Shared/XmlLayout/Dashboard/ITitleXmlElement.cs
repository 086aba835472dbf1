/*
 * Holds the editable text of a dashboard title and writes it to an XmlWriter.
 */
using System.Xml;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;

namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface ITitleXmlElement
    {
        string Text { get; set; }

        void WriteXml(XmlWriter writer);

    }

}
