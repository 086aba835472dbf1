namespace Meldanix.ReportingDashboards.Shared.Core.Providers
{
    using System.Xml;

    using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;
    using Meldanix.ReportingDashboards.Shared.Providers;
    using Dashboard = Meldanix.ReportingDashboards.Shared.Core.XmlLayout.Dashboard;

    /// <summary>
    /// Provider for creating dashboard xml elements
    /// </summary>
    public class DashboardXmlProvider : IDashboardXmlProvider
    {
        /// <summary>
        /// Creates an instance of <see cref="IDashboardColorSchemeXmlElement"/>.
        /// </summary>
        /// <param name="reader">The xml reader</param>
        /// <returns>A new <see cref="IDashboardColorSchemeXmlElement"/></returns>
        public IDashboardColorSchemeXmlElement CreateDashboardColorSchemeXmlElement(XmlReader reader)
        {
            // The element is built straight from the reader's current position, so the caller has
            // to place the reader on the color scheme element first.
            return new Dashboard.DashboardColorSchemeXmlElement(reader);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDashboardGroupsXmlElement"/> from an xml reader
        /// </summary>
        /// <param name="reader">The xml reader</param>
        /// <returns>An <see cref="IDashboardGroupsXmlElement"/></returns>
        public IDashboardGroupsXmlElement CreateDashboardGroupsXmlElement(XmlReader reader)
        {
            return new Dashboard.DashboardGroupsXmlElement(reader);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDashboardItemXmlElement"/> from an xml reader
        /// </summary>
        /// <param name="parent">The parent of the dashboard item</param>
        /// <param name="reader">The xml reader</param>
        /// <returns>An <see cref="IDashboardItemXmlElement"/></returns>
        public IDashboardItemXmlElement CreateDashboardItemXmlElement(IDashboardXmlLayout parent, XmlReader reader)
        {
            // The parent layout is passed on so the item can refer back to the layout that
            // contains it.
            return new Dashboard.DashboardItemXmlElement(parent, reader);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDashboardXmlLayout"/> from an xml reader.
        /// </summary>
        /// <param name="parent">The parent of this xml layout</param>
        /// <param name="reader">The xml reader</param>
        /// <returns>A new <see cref="IDashboardXmlLayout"/></returns>
        public IDashboardXmlLayout CreateDashboardXmlLayout(IDashboardXml parent, XmlReader reader = null, bool isChildDashboardLayout = false)
        {
            // This provider passes itself to the layout, so child elements that the layout reads
            // are created through the same provider. A null reader is passed on as it stands.
            return new Dashboard.DashboardXmlLayout(this, parent, reader, isChildDashboardLayout);
        }

        /// <summary>
        /// Creates an instance of <see cref="ILayoutDataProviderXmlElement"/>
        /// </summary>
        /// <param name="reader">The xml reader to use</param>
        /// <returns>The new data provider element</returns>
        public ILayoutDataProviderXmlElement CreateLayoutDataProviderXmlElement(XmlReader reader)
        {
            return new Dashboard.LayoutDataProviderXmlElement(reader);
        }

        /// <summary>
        /// Creates an instance of <see cref="ILayoutGroupXmlElement"/>
        /// </summary>
        /// <param name="reader">The xml reader to use</param>
        /// <param name="parentGroup">The parent group of this group</param>
        /// <returns>The new <see cref="ILayoutGroupXmlElement"/></returns>
        public ILayoutGroupXmlElement CreateLayoutGroupXmlElement(XmlReader reader, ILayoutGroupXmlElement parentGroup = null)
        {
            // The provider and the parent group are passed on so that nested groups are built
            // through this factory and stay linked to their parent; a null parentGroup marks a
            // top-level group.
            return new Dashboard.LayoutGroupXmlElement(this, reader, parentGroup);
        }

        /// <summary>
        /// Creates an instance of <see cref="ILayoutItemPositionXmlElement"/>
        /// </summary>
        /// <param name="reader">The xml reader too use</param>
        /// <returns>The new <see cref="ILayoutItemPositionXmlElement"/></returns>
        public ILayoutItemPositionXmlElement CreateLayoutItemPositionXmlElement(XmlReader reader)
        {
            return new Dashboard.LayoutItemPositionXmlElement(reader);
        }

        /// <summary>
        /// Creates an instance of <see cref="ITitleXmlElement"/>
        /// </summary>
        /// <param name="reader">The xml reader to use</param>
        /// <returns>The new title xml element</returns>
        public ITitleXmlElement CreateTitleXmlElement(XmlReader reader)
        {
            return new Dashboard.TitleXmlElement(reader);
        }
    }
}
