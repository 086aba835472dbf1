namespace Meldanix.ReportingDashboards.Services
{
    using System.Collections.Generic;
    using Shared.Enumerations;
    using Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard;
    using Meldanix.Public;
    using FenteLor;

    /// <summary>
    /// ItemService provides services on IItems. IItems are the container object for ReportingDashboard content. See <see cref="IItem"/>.
    /// </summary>
    public interface IItemService
    {
        /// <summary>
        /// Serializes the dashboard.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="dashboardID">The ID of the dashboard.</param>
        /// <param name="dbTables">The tables to return</param>
        /// <returns>The serialized dashboard object.</returns>
        IElement SerializeDashboard(ISession session, long dashboardID, params string[] dbTables);

        /// <summary>
        /// Serializes the report.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="reportID">The ID of the report.</param>
        /// <param name="dbTables">The tables to return</param>
        /// <returns>The serialized report object.</returns>
        IElement SerializeReport(ISession session, long reportID, params string[] dbTables);

        /// <summary>
        /// The general form of SerializeDashboard and SerializeReport. itemType chooses which kind
        /// of item is read.
        /// </summary>
        IElement SerializeItem(ISession session, long itemID, ConfigLockType itemType, params string[] dbTables);

        /// <summary>
        /// Takes a session but also an explicit userId, so it can read another user's access.
        /// </summary>
        dashboardxuser GetUserAccessForItem(ISession session, long itemId, long userId, ConfigLockType itemType);

        /// <summary>
        /// Returns the access row for the session's user on the item.
        /// </summary>
        dashboardxuser GuardVerifyUserCanAccess(ISession session, long itemID, ConfigLockType itemType);

        /// <summary>
        /// Compares against the required ItemAccessLevel and returns a bool.
        /// </summary>
        bool CheckUserAccessLevel(ISession session, long itemID, ItemAccessLevel access, ConfigLockType lockType);

        /// <summary>
        /// Unlike GetXml, this takes a DevExpressVersion and may generate the XML. With userID
        /// null, no specific user's layout is named.
        /// </summary>
        DashboardXml GetOrGenerateXml(
            string dataSourceName,
            IItem dashboard,
            DevExpressVersion devExpressVersion,
            long? userID = null,
            bool fullScreen = false,
            bool refreshLayout = true);

        /// <summary>
        /// Read only. refreshLayout defaults to true, as in GetOrGenerateXml.
        /// </summary>
        DashboardXml GetXml(
            string dataSourceName,
            IItem dashboard,
            long? userID = null,
            bool fullScreen = false,
            bool refreshLayout = true);

        /// <summary>
        /// Takes the layout as a raw XML string for the given dashboard.
        /// </summary>
        void SaveXmlLayout(ISession session, IItem dashboard, string xmlLayout);

        /// <summary>
        /// Scoped by session, unlike GetAllDashboardLocks in the data access, which takes only a
        /// data source.
        /// </summary>
        IEnumerable<lockkeys> GetDashboardLocks(ISession session);
    }
}
