/*
 * Defines an enumerable set of group elements that writes itself as XML, maps a group identifier
 * to its name, and removes the groups other than one.
 */
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface IDashboardGroupsXmlElement : IEnumerable<IDashboardGroupXmlElement>
    {
        void WriteXml(XmlWriter writer);

        string GetGroupName(string uniqueID);

        void RemoveOtherGroups(string uniqueID);

    }

}
