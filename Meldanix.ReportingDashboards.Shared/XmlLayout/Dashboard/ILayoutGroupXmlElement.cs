/*
 * Defines a node in a tree of layout groups. Each group has an orientation, a weight and an ID,
 * holds child groups and positioned items, and can be read or replaced as a raw Xml string.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.Enumerations;


namespace Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard
{
    public interface ILayoutGroupXmlElement
    {
        bool IsRootGroup { get; }

        bool IsItemGroup { get; }


        DashboardLayoutGroupOrientation Orientation { get; set; }

        decimal Weight { get; set; }

        string ID { get; set; }

        /// <summary>
        /// Child Layout Groups
        /// </summary>
        IEnumerable<ILayoutGroupXmlElement> ChildGroups { get; }

        /// <summary>
        /// Child Layout Items
        /// </summary>
        IEnumerable<ILayoutItemPositionXmlElement> LayoutItems { get; }

        string Xml {get; set;}

        void WriteXml(XmlWriter writer);

        /// <summary>
        /// Both item operations take a name, while ID identifies the group itself.
        /// </summary>
        bool TryGetLayoutItem(string name, out ILayoutItemPositionXmlElement layoutItem);

        bool TryRemoveLayoutItem(string name);

        IEnumerable<string> GetItemNamesRecursivelyDFS();

        /// <summary>
        /// Unlike the Try methods, this lookup returns the group directly rather than a bool.
        /// </summary>
        ILayoutGroupXmlElement FindGroup(string uniqueName);

    }

}
