/*
 * Factory for the XML elements of a dashboard layout: title, data provider, items, groups, layout
 * groups, color scheme, item positions and the layout itself. Each is created from an XmlReader.
 */
using System;
using System.Xml;
using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

namespace Meldanix.ReportingDashboards.Shared.Providers {
    public interface IDashboardXmlProvider {
        ITitleXmlElement CreateTitleXmlElement(XmlReader reader);
        ILayoutDataProviderXmlElement CreateLayoutDataProviderXmlElement(XmlReader reader);
        /// <summary>
        /// An item also receives the IDashboardXmlLayout that holds it.
        /// </summary>
        IDashboardItemXmlElement CreateDashboardItemXmlElement(IDashboardXmlLayout parent, XmlReader reader);
        IDashboardGroupsXmlElement CreateDashboardGroupsXmlElement(XmlReader reader);
        /// <summary>
        /// parentGroup defaults to null, which is the case for a top-level group; pass the
        /// enclosing group for nested ones.
        /// </summary>
        ILayoutGroupXmlElement CreateLayoutGroupXmlElement(XmlReader reader, ILayoutGroupXmlElement parentGroup = null);
        IDashboardColorSchemeXmlElement CreateDashboardColorSchemeXmlElement(XmlReader reader);
        /// <summary>
        /// Both the reader and the child-dashboard flag are optional, so a layout can be created
        /// from its parent IDashboardXml alone.
        /// </summary>
        IDashboardXmlLayout CreateDashboardXmlLayout(IDashboardXml parent, XmlReader reader = null, bool isChildDashboardLayout = false);
        ILayoutItemPositionXmlElement CreateLayoutItemPositionXmlElement(XmlReader reader);
    }
}
