/*
 * Holds one dashboard group: the ComponentName, Name and ShowCaption attributes become properties,
 * and the element's content is kept as raw XML so WriteXml can rebuild the Group element with the
 * same children.
 */
using System;

using System.Xml;

using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
{
    public class DashboardGroupXmlElement : IDashboardGroupXmlElement
    {
        string _xml;

        internal DashboardGroupXmlElement(XmlReader reader)
        {
            ReadXml(reader);
        }

        public string UniqueID { get; private set; }
        public string Name { get; private set; }
        public bool ShowCaption { get; private set; }

        void ReadXml(XmlReader reader)
        {
            UniqueID = reader.GetAttribute("ComponentName");
            Name = reader.GetAttribute("Name");
            // Captions are turned off only by a value equal to false in any casing; a missing
            // attribute gives null here and so true.
            ShowCaption = !string.Equals(reader.GetAttribute("ShowCaption")?.ToLower(), "false", StringComparison.Ordinal);

            _xml = reader.ReadInnerXml();
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Group");
            writer.WriteAttributeString("ComponentName", this.UniqueID);
            writer.WriteAttributeString("Name", this.Name);
            // bool.ToString yields True or False, so lowering it writes the same form the reader
            // compares against.
            writer.WriteAttributeString("ShowCaption", this.ShowCaption.ToString().ToLower());
            writer.WriteRaw(_xml);
            writer.WriteEndElement();
        }
    }
}
