#region Using Directives

using Meldanix.Disconnected.Core.Data;

using System.ComponentModel;
using System.Data.Linq.Mapping;

#endregion

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a folder type privilege applicable to the current user.
    /// </summary>
    [Table, DisplayName("Folder Type Privilege"), TypeConverter(typeof(FolderTypePrivilegeConverter))]
    public sealed class FolderTypePrivilege : GenericDisconnectedObject<FolderTypePrivilege>, ICacheable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public FolderTypePrivilege() : base()
        {
            // New rows start as not granted, so the privilege allows nothing until Value is set
            // explicitly.
            this.Value = false;
        }

        /// <summary>
        /// Gets or sets the name of the privilege.
        /// </summary>
        /// <value>The privilege name.</value>
        [Column(DbType = "nvarchar(255) NOT NULL", IsPrimaryKey = true), Category]
        public override string Name
        {
            // Name and FolderTypeId together form the key, so a privilege name can appear once per
            // folder type; a second row with the same pair collides on insert.
            get { return GetValue<string>("Name"); }
            set { SetValue<string>("Name", value); }
        }

        /// <summary>
        /// Gets or sets the ID of the folder type of the folder type privilege.
        /// </summary>
        /// <value>The privilege folder type ID.</value>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true), Category]
        public long FolderTypeId
        {
            // Folder type half of the composite key; changing it on a tracked row changes the
            // row's identity.
            get { return GetValue<long>("FolderTypeId"); }
            set { SetValue<long>("FolderTypeId", value); }
        }

        /// <summary>
        /// Gets or sets whether or not the user should be allowed to add folders of a certain folder type.
        /// </summary>
        /// <value><c>true</c> if the privilege is set; otherwise, <c>false</c>.</value>
        [Column(DbType = "bit"), Category]
        public bool Value
        {
            get { return GetValue<bool>("Value"); }
            set { SetValue<bool>("Value", value); }
        }

        #region Attributes

        /// <summary>
        /// The timestamp column
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp { get { return GetTimestamp(); } set { SetTimestamp(value); } }

        #endregion
    }
}
