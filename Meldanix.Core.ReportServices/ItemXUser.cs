using Meldanix.Common;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.ReportServices
{
    /// <summary>
    /// Describes the relationship between an item and a user.
    /// </summary>
    public class ItemXUser
    {
        private readonly dashboardxuser _dataObject;
        private readonly string _dataSourceName;

        internal ItemXUser(string dataSourceName, dashboardxuser dxu)
        {
            // Both arguments are required; a null data source name or record is rejected here so
            // the properties never see null.
            Guard.VerifyArgumentNotNull(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dxu, nameof(dxu));
            _dataSourceName = dataSourceName;
            _dataObject = dxu;
        }

        /// <summary>
        /// Gets the name of the report data source containing the <see cref="Item"/> and the user (or group) for this object.
        /// </summary>
        public string DataSourceName => _dataSourceName;

        /// <summary>
        /// Gets the <see cref="Item.ID"/> for which this instance applies to.
        /// </summary>
        public long ItemID => _dataObject.dashboardnum;

        /// <summary>
        /// Gets the User or Group ID for which this instance applies to.
        /// </summary>
        /// <remarks>this value will either be from the <see cref="Meldanix.Types.UserID.ID"/> or <see cref="Meldanix.Types.GroupID.ID"/> fields).</remarks>
        public long UserID => _dataObject.usernum;

        /// <summary>
        /// Gets the user type for which this instance grants access to the item.
        /// </summary>
        public MemberTypes UserType => (MemberTypes)_dataObject.usertype;

        /// <summary>
        /// Gets the access level for which this instance applies to.
        /// </summary>
        /// <remarks>
        /// The access level defines the level of access the user has for the item.  For example, if the level is
        /// <see cref="ItemAccessLevel.ReadOnly"/>, the user will not have the ability to modify the specified items but will
        /// have access to view the report.
        /// </remarks>
        public ItemAccessLevel AccessLevel => (ItemAccessLevel)_dataObject.roletype;

        /// <summary>
        /// Gets the supplemental flags associated with the relationship.
        /// </summary>
        public ItemXUserFlags Flags => (ItemXUserFlags)_dataObject.flags;
    }

    /// <summary>
    /// A collection type containing <see cref="ItemXUser"/> instances.
    /// </summary>
    public sealed class ItemXUserList : List<ItemXUser>
    {
        /// <summary>
        /// Returns a new list holding only the entries for itemId, in their original order; an
        /// empty list if none match. The source list is not changed.
        /// </summary>
        internal ItemXUserList GetCategoryUsers(long itemId)
        {
            var userList = new ItemXUserList();
            // Entries are copied by reference, so both lists share the same ItemXUser instances.
            userList.AddRange(this.Where(dxu => dxu.ItemID == itemId));
            return userList;
        }
    }
}
