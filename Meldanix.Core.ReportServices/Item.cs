using System;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.Core.ReportServices.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Represents the base interface for report length items.
    /// </summary>
    /// <remarks>
    /// Report length items include all items saved to the database that can be plugged into a UI container.  For example,
    /// an <see cref="Core.ReportServices.Category"/> is a report length item since it can be included in a UI pane element.
    /// <para/>
    /// An item in stored in the database within the <see cref="dashboardinfo"/> entity.  The identifier for the item comes from the
    /// <see cref="Item.ID"/> field of any instance.
    /// <para/>
    /// Depending on the type of item, a <see cref="Item"/> will be an instance of a more derived type when calling into
    /// the various ControlCreators and FinalizerServices.
    /// </remarks>
    public abstract class Item : INameLocalized
    {
        /// <summary>
        /// Defines the set of operations targeted by IDs.
        /// </summary>
        public abstract ConfigLockType LockType { get; }

        #region ctor

        /// <summary/>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public Item() { }

        /// <summary>
        /// Used to create a new instance that is populated with initial data.
        /// </summary>
        /// <param name="dsn">Report data source name.</param>
        /// <param name="data">Report data source.</param>
        internal Item(string dsn, dashboardinfo data)
        {
            // The data source name is kept separately because the backing record does not carry
            // it.
            this.DataSourceName = dsn;
            this._dataObject = data;
        }

        #endregion

        /// <summary>
        /// Holds onto the persisted data object which backs this item
        /// </summary>
        protected dashboardinfo _dataObject;

        #region Public API

        /// <summary>
        /// The unique identification number for the item.
        /// </summary>
        public long ID
        {
            // All public properties read through the backing record, so an instance with a null
            // record throws on access.
            get { return this._dataObject.dashboardnum; }
        }

        /// <summary>
        /// The item name.
        /// </summary>
        public string Name
        {
            get { return this._dataObject.dashboardname; }
        }

        /// <summary>
        /// The report data source name.
        /// </summary>
        public string DataSourceName { get; }

        /// <summary>
        /// If this is a standard .NET managed application, return the value of the Name property.  If this is an Web/HTML
        /// 5 / Web Service application return a resource string identified by the Name property.
        /// </summary>
        public string NameLocalized
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Identifies the owner of the item.
        /// </summary>
        public long Owner
        {
            get { return this._dataObject.usernum; }
        }

        /// <summary>
        /// The date/time the item was first created.
        /// </summary>
        public DateTime CreateDate
        {
            get { return this._dataObject.createdate; }
        }

        /// <summary>
        /// The date/time the item was last modified.
        /// </summary>
        public DateTime LastModifyDate
        {
            get { return this._dataObject.lastmodified; }
        }

        /// <summary>
        /// The small (16x16) image identifier for the item.
        /// </summary>
        public long SmallImageId
        {
            get { return this._dataObject.iconnum; }
        }

        /// <summary>
        /// A string description of the item.
        /// </summary>
        public string Description
        {
            get { return this._dataObject.description; }
        }

        /// <summary>
        /// The refresh rate (in seconds) of the item.
        /// </summary>
        /// <remarks>
        /// For containers, this value defines how often to refresh the item names contained within the container.  It does
        /// not refresh the data of the underlying items.
        /// </remarks>
        public long RefreshRate
        {
            get
            {
                return this._dataObject.refreshrate;
            }
        }

        /// <summary>
        /// The flags associated with the item.
        /// </summary>
        public Int64 Flags
        {
            get { return this._dataObject.flags; }
        }

        /// <summary>
        /// Writing this changes the backing record in place; it is not persisted until that record
        /// is saved.
        /// </summary>
        internal Int64 LayoutXmlBlobID
        {
            get { return this._dataObject.obblobnum; }
            set { this._dataObject.obblobnum = value; }
        }

        /// <summary>
        /// Indicates if this is a Public Item
        /// </summary>
        public bool IsPublic
        {
            // Mode compares against the legacy configuration modes; exactly one of IsPublic,
            // IsNormal and IsAdmin is true.
            get { return this._dataObject.dashboardmode == (Int64)Meldanix.Common.Core.ReportServices.Enumerations.ItemMode.Public; }
        }

        /// <summary>
        /// Indicates if this is a Normal Item
        /// </summary>
        public bool IsNormal
        {
            get { return this._dataObject.dashboardmode == (Int64)Meldanix.Common.Core.ReportServices.Enumerations.ItemMode.Normal; }
        }

        /// <summary>
        /// Indicates if this is an Admin Item
        /// </summary>
        public bool IsAdmin
        {
            // Admin is the fallback: any mode value other than Normal or Public, including unknown
            // values, counts as Admin.
            get { return !IsNormal && !IsPublic; }
        }

        #endregion

        #region internal API

        /// <summary>
        /// Checks the specified <paramref name="session"/>'s user to determine if it has permission
        /// to perfort the specified operation on this item.
        /// </summary>
        /// <param name="session">The Meldanix.ISession used to bind to the database.</param>
        /// <param name="itemID">The item to check.</param>
        /// <param name="lockType">The type of item.</param>
        /// <param name="permission">The permission to check.</param>
        /// <param name="dataAccess">Data access object providing configuration info data access methods. If null, a new instance is created.</param>
        /// <returns>True if the logged in user has permission to perform the specified operation, false otherwise.</returns>
        internal static bool CheckUserPermissions(ISession session, long itemID, ItemXUserFlags permission, ConfigLockType lockType, IConfigDataAccessLegacy dataAccess = null)
        {
            // The product privilege is checked before any item lookup so that RestrictEdit users
            // pass even when they have no per-item access row.
            var productPrivilege = Module.GetProductPrivilege(session);

            // Check to see if the user has the RestEdit Rights Privilege. This Privilege allows the user to bypass any explicit ACLs.
            // Technically, under normal circumstances, the user that has this Privilege would have a roletype of Administrator,
            // but there are times when this is not the case (during import for example).
            if (productPrivilege.IsFlagSet(ProductPrivilegeFlags.RestrictEdit))
                return true;

            // While this defaults to Administrator, this is actually just verifying that the user has permission to get into the config dialog.
            if (productPrivilege == ProductPrivilegeFlags.NoAccess)
                return false;

            // With no dataAccess given, the data access object is resolved from the service
            // provider for this session.
            var data = (dataAccess ?? ReportingDashboardsProvider.GetRequiredService<IConfigDataAccessLegacyProvider>().GetConfigDataAccessLegacy(session)).GetUserAccessForItem(itemID, session.User.ID, lockType);

            // No access row for this user means no permission.
            if (data == null)
                return false; //virtually impossible condition

            // Item administrators get every permission regardless of the flags stored on the row.
            if ((ItemAccessLevel)data.roletype == ItemAccessLevel.Administrator)
                return true;

            // Otherwise the requested permission must be set in the row's flags; any bit missing
            // denies.
            return FlagUtility.IsFlagSet(data.flags, permission);
        }

        /// <summary>
        /// Returns whether the session's user has the given access level on the item, with
        /// RestrictEdit and item Administrator always passing. Unlike CheckUserPermissions, a
        /// missing data access object is replaced with a new ConfigDataAccess.
        /// </summary>
        internal static bool CheckUserAccessLevel(ISession session, long itemID, ItemAccessLevel access, ConfigLockType lockType, IConfigDataAccessLegacy da = null)
        {
            if (da == null)
                da = new ConfigDataAccess(session);

            var productPrivilege = Module.GetProductPrivilege(session);

            // Check to see if the user has the RestEdit Rights Privilege... see the comment in CheckUserPermissions.
            if (productPrivilege.IsFlagSet(ProductPrivilegeFlags.RestrictEdit))
                return true;

            // Verify that the user has permission to get into the config dialog.
            if (productPrivilege == ProductPrivilegeFlags.NoAccess)
                return false;

            var data = da.GetUserAccessForItem(itemID, session.User.ID, lockType);

            if (data == null)
                return false; //virtually impossible condition

            var uxa = (ItemAccessLevel)data.roletype;

            if (uxa == ItemAccessLevel.Administrator)
                return true;

            // ReadOnlyWrite includes ReadOnly, so a ReadOnlyWrite user passes a ReadOnly check; no
            // other level implies a lower one.
            if (uxa == ItemAccessLevel.ReadOnlyWrite && access == ItemAccessLevel.ReadOnly)
                return true;

            // Otherwise the levels must match exactly, e.g. a ReadOnly user fails a ReadOnlyWrite
            // check.
            if (uxa == access)
                return true;

            return false;
        }
        #endregion
    }
}
