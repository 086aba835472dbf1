/*
 * Reads a Groups element into a list of group objects, writes them back in order, and lets callers
 * look up a group name by ID, trim the list to one group, or enumerate it. ReadXml consumes the
 * whole Groups element, end tag included, from the shared reader.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard
{
    public class DashboardGroupsXmlElement : IDashboardGroupsXmlElement
    {
        List<IDashboardGroupXmlElement> _groups = new List<IDashboardGroupXmlElement>();

        internal DashboardGroupsXmlElement(XmlReader reader)
        {
            ReadXml(reader);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("Groups");
            foreach (IDashboardGroupXmlElement group in _groups)
                group.WriteXml(writer);
            writer.WriteEndElement();
        }

        void ReadXml(XmlReader reader)
        {
            _groups.Clear();

            // An empty Groups element has no children and no separate end tag.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            // Moves onto the first Group child; each DashboardGroupXmlElement reads past its own
            // element, so the loop stops on the Groups end tag.
            reader.Read(); ;
            while (reader.NodeType != XmlNodeType.EndElement)
                _groups.Add(new DashboardGroupXmlElement(reader));

            // Steps past the Groups end tag so the caller's reader sits on the next sibling.
            reader.Read();
        }

        public string GetGroupName(string uniqueID)
        {
            IDashboardGroupXmlElement group = this.FirstOrDefault(grp => grp.UniqueID == uniqueID);

            // An unknown ID yields an empty string rather than null.
            return (group != null) ? group.Name : string.Empty;
        }

        public void RemoveOtherGroups (string uniqueID)
        {
            // Keeps every group with the given ID, duplicates included; with no match the list
            // becomes empty.
            _groups.RemoveAll(group => group.UniqueID != uniqueID);
        }

        public IEnumerator<IDashboardGroupXmlElement> GetEnumerator()
        {
            return _groups.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
