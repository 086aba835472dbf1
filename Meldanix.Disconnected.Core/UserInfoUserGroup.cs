using System.Data.Linq.Mapping;
using System.ComponentModel;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a secondary usergroup association object within Disconnected.
    /// </summary>
    [Table()]
    [DisplayName("UserInfo / UserGroup Relation")]
    [TypeConverter( typeof( UserInfoUserGroupConverter ) )]
    public sealed class UserInfoUserGroup : GenericDisconnectedObject<UserInfoUserGroup>
    {
        /// <summary>
        /// Constructor for the UserInfoUserGroup class.
        /// </summary>
        public UserInfoUserGroup()
        {
        }

        /// <summary>
        /// Constructor for the UserInfoUserGroup class.
        /// </summary>
        public UserInfoUserGroup(long userID, long usergroupID) : this()
        {
            // Chains to the parameterless constructor first, then sets both halves of the key.
            UserID = userID;
            UserGroupID = usergroupID;
        }

        /// <summary>
        /// Gets or sets the UserID.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category( "UserInfo-UserGroup Relation Information" )]
        public long UserID
        {
            // UserID and UserGroupID together form the primary key, so each user–group pair can be
            // stored only once. LINQ to SQL does not allow changing a key member on a tracked
            // entity, so delete and insert a row to move a user to another group.
            get { return GetValue<long>(nameof(UserID)); }
            set { SetValue<long>(nameof(UserID), value); }
        }
        /// <summary>
        /// Gets or sets the UserGroupID.
        /// </summary>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [Category("UserInfo-UserGroup Relation Information")]
        public long UserGroupID
        {
            get { return GetValue<long>(nameof(UserGroupID)); }
            set { SetValue<long>(nameof(UserGroupID), value); }
        }
        /// <summary>
        /// Gets or sets the timestamp .
        /// </summary>
        [Column(Name="Timestamp", AutoSync=AutoSync.Always, DbType="rowversion NOT NULL", CanBeNull=false, IsDbGenerated=true, IsVersion=true, UpdateCheck=UpdateCheck.Always)]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // Rowversion for optimistic concurrency. The key columns are excluded from the check
            // by UpdateCheck.Never.
            get { return GetTimestamp(); }
            set { SetTimestamp( value ); }
        }
    }
}
