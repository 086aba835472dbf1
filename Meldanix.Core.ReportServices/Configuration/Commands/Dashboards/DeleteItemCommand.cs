/*
 * Deletes an item in two phases. PreExecute loads the item through the subclass and refuses the
 * command if the item is missing, if the user lacks delete rights, or if the item is neither
 * normal nor public. Execute then removes the item's rows from each related table, its actions and
 * user layouts, and its layout XML blob, and finally writes the subclass's audit entry. Subclasses
 * supply only the ID, the lookup, the audit call and the lock type. The item is fetched again in
 * Execute, so its name and blob ID come from the state at that moment.
 */
using System.Linq;
using Meldanix.Core.ReportServices.Configuration.Commands;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using Meldanix.Types;
namespace Meldanix.Core.ReportServices.Configuration.Commands.Dashboards
{
    internal abstract class DeleteItemCommand : CommandHandler
    {
        /// <summary>
        /// Set by each subclass constructor from its own command field; this class never assigns
        /// it.
        /// </summary>
        protected long _itemID;
        protected abstract Item GetItemImpl(ExecuteCommandArgs args);
        protected abstract void LogDeletion(ExecuteCommandArgs args, string itemName);
        /// <summary>
        /// Passed into the not-found error so the caller can tell which kind of item was missing.
        /// </summary>
        protected abstract ConfigLockType ConfigLockType { get; }
        protected DeleteItemCommand(Element cmdData)
            : base(cmdData)
        {
        }
        /// <summary>
        /// Existence must be checked before the access check, because that check reads
        /// item.LockType.
        /// </summary>
        internal override void PreExecute(ExecuteCommandArgs args)
        {
            base.PreExecute(args);
            Item item = GetItemImpl(args);
            if (item == null)
            {
                throw new ItemNotFoundError(ConfigLockType, _itemID);
            }
            if (!Item.CheckUserAccessLevel(args.Session, _itemID, ItemAccessLevel.CanDelete, item.LockType, args.DataAccess))
            {
                throw new MeldanixException(Strings.GetString("STR_RS_USER_DOES_NOT_HAVE_DELETE_RIGHTS"), "NO_RIGHTS");
            }
            // The item passes if it is normal, public or both; only an item that is neither is
            // rejected with INCORRECT_MODE.
            if (!item.IsNormal && !item.IsPublic)
            {
                throw new MeldanixException(Strings.GetString("STR_RS_ITEM_NEEDS_TO_BE_NORMAL_PUBLIC"), "INCORRECT_MODE");
            }
        }
        internal override void Execute(ExecuteCommandArgs args)
        {
            // With no data access, nothing is deleted and no audit entry is written.
            if (args.DataAccess == null)
            {
                return;
            }
            Item item = GetItemImpl(args);
            // The name is captured before the rows go, so the audit entry can still record it
            // afterwards.
            string itemName = item?.Name;
            // Remove categories
            args.DataAccess.Delete_New(Meldanix.Data.Delete<dashboardxcategory>.Where.Column(dashboardxcategory.Columns.DASHBOARDNUM).Equals.Value.EndQuery, _itemID);
            // Remove users from ownership list
            args.DataAccess.Delete_New(Meldanix.Data.Delete<dashboardxuser>.Where.Column(dashboardxuser.Columns.DASHBOARDNUM).Equals.Value.EndQuery, _itemID);
            // Removes the item's provider links; like the other deletes here, it is keyed by the
            // item ID.
            args.DataAccess.Delete_New(Meldanix.Data.Delete<rptdashboardxprovider>.Where.Column(rptdashboardxprovider.Columns.DASHBOARDNUM).Equals.Value.EndQuery, _itemID);
            // Removes the per-user column settings stored for this item.
            args.DataAccess.Delete_New(Meldanix.Data.Delete<userdashboardxcols>.Where.Column(userdashboardxcols.Columns.DASHBOARDNUM).Equals.Value.EndQuery, _itemID);
            // Delete the info table
            args.DataAccess.Delete_New(Meldanix.Data.Delete<dashboardinfo>.Where.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.Value.EndQuery, _itemID);
            // Delete the actions associated with the dashboard
            DeleteItemActions(args.DataAccess, _itemID);
            // Delete the user layouts
            DeleteUserLayouts(args.DataAccess, _itemID);
            // Delete the XML BLOB
            BlobAccess<dashboardxmlblob>.DeleteBlob(args.DataSourceName, item.LayoutXmlBlobID);
            // Logged last, so an exception in any deletion step above means no deletion entry is
            // written.
            LogDeletion(args, itemName);
        }
        /// <summary>
        /// Looks up the item's action numbers first, because data-map rows are keyed by action
        /// number rather than by item number. The map rows are deleted before the actions
        /// themselves. For example, actions 7 and 9 on item 3 lead to two data-map deletes and then
        /// one delete covering both actions.
        /// </summary>
        private static void DeleteItemActions(IConfigDataAccessLegacy dataAccess, long itemID)
        {
            var where = Meldanix.Data.DynamicQuery.Where.Column(dashboardaction.Columns.DASHBOARDNUM).Equals.ConstantValue(itemID).End;
            // Distinct keeps a repeated action number from producing the same data-map delete
            // twice.
            var actionsToRemove = dataAccess.GetAll_New<dashboardaction>(EnumerableUtils.AsEnumerable(where)).Select(o => o.dashboardactnum).Distinct().ToList();
            foreach (var box in actionsToRemove)
            {
                var query = Meldanix.Data.Delete<dashboardactiondatamap>.Where.Column(dashboardactiondatamap.Columns.DASHBOARDACTNUM).Equals.Value.EndQuery;
                dataAccess.Delete_New(query, box);
            }
            var bulkQuery = Meldanix.Data.Delete<dashboardaction>.Where.Column(dashboardaction.Columns.DASHBOARDNUM).Equals.Value.EndQuery;
            dataAccess.Delete_New(bulkQuery, itemID);
        }
        /// <summary>
        /// Deletes the layout blobs through a dedicated data-access call, then deletes the layout
        /// rows for the same item ID.
        /// </summary>
        private static void DeleteUserLayouts(IConfigDataAccessLegacy dataAccess, long itemID)
        {
            dataAccess.DeleteUserDashboardLayoutBlobs(itemID);
            dataAccess.Delete_New(Meldanix.Data.Delete<userdashboardlayout>.Where.Column(userdashboardlayout.Columns.DASHBOARDNUM).Equals.Value.EndQuery, itemID);
        }
    }
}
