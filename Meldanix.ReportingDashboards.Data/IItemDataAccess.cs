/*
 * Declares the data-access contract for dashboard items, their per-user layouts and their user
 * access rows. Most members name a data source as a string, while InsertItem, GetItemForUser and
 * GetUserItemsToModify take an ISession instead. Item reads return dashboardinfo rows, which
 * UpdateItem accepts back.
 */
namespace Meldanix.ReportingDashboards.Data
{
    using System.Collections.Generic;

    using Meldanix.Common.Core.ReportServices.Enumerations;
    using Meldanix.ReportingDashboards.Shared.Enumerations;
    using FenteLor;

    /// <summary>
    /// Used to communicate with the dashboard, userdashboardlayout, and dashboardxuser tables.
    /// </summary>
    public interface IItemDataAccess
    {
        /// <summary>
        /// Flags, dashboard mode and object type are passed as raw long values, not enums.
        /// </summary>
        long InsertItem(ISession session, string dashboardname, long iconnum, string description, long refreshrate, long flags, long dashboardmode, long objecttype);

        void LinkItemToDataProvider(
            string dataSourceName,
            long dashboardID,
            long dataProviderID,
            long flags);

        IEnumerable<dashboardxuser> GetDashboardXUserForUser(string dataSourceName, long usernum, long dashboardnum);

        /// <summary>
        /// This overload selects by data source name only, while GetItemForUser takes the session;
        /// both need the ConfigLockType as well as the ID.
        /// </summary>
        dashboardinfo GetItemByID(
            string dataSourceName,
            long itemID,
            ConfigLockType itemType);

        dashboardinfo GetItemForUser(
            ISession session,
            long itemID,
            ConfigLockType itemType);

        IEnumerable<dashboardinfo> GetAllItemsByObjectType(string dataSourceName, long objectType);

        IEnumerable<lockkeys> GetAllDashboardLocks(string dataSourceName);

        /// <summary>
        /// objectType is nullable, so callers may pass null instead of a type.
        /// </summary>
        IEnumerable<dashboardinfo> GetUserItemsToModify(ISession session, long? objectType);

        dashboardinfo GetAdministrationDashboard(
            string dataSourceName,
            AdministrationDashboardType administrationType,
            OnBaseVersion version);

        /// <summary>
        /// Same lookup as the overload above, without the version argument.
        /// </summary>
        dashboardinfo GetAdministrationDashboard(
            string dataSourceName,
            AdministrationDashboardType administrationType);

        userdashboardlayout GetUserDashboardLayout(
            string dataSourceName,
            long itemID,
            long userID);

        long UpdateItem(
            string dataSourceName,
            dashboardinfo info);

        void UpdateUserDashboardLayout(
            string dataSourceName,
            userdashboardlayout layout);

        /// <summary>
        /// Layout blobs are removed by their own call, separate from the layout rows below.
        /// </summary>
        bool DeleteUserDashboardLayoutBlobs(string dataSourceName, long dashboardid);

        /// <summary>
        /// Without a user ID this overload is not narrowed to one user; the next overload adds
        /// userID.
        /// </summary>
        long DeleteUserDashboardLayouts(
            string dataSourceName,
            long itemID);

        long DeleteUserDashboardLayouts(
            string dataSourceName,
            long itemID,
            long userID);

        void UpdateDashboardModificationDate(string dataSourceName, long itemID);

        /// <summary>
        /// Stores a blob ID on the item, apart from UpdateUserDashboardLayout, which takes a whole
        /// layout row.
        /// </summary>
        void UpdateLayoutXmlBlobID(string dataSourceName, long itemID, long layoutXmlBlobID);
    }
}
