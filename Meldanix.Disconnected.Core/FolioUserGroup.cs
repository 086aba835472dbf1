#region Using Directives

using Meldanix.Disconnected.Core.Briefcase;
using Meldanix.Disconnected.Core.Data;

using System.ComponentModel;
using System.Data.Linq.Mapping;
using System.Xml.Schema;

#endregion

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a folio that is associated with a user group.
    /// </summary>
    [Table, DisplayName("Folio / UserGroup Relation"), TypeConverter(typeof(FolioUserGroupConverter))]
    public sealed class FolioUserGroup : GenericDisconnectedObject<FolioUserGroup>
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public FolioUserGroup()
            : base()
        { }

        /// <summary>
        /// Constructor that sets the folio ID and user group ID.
        /// </summary>
        /// <param name="folioID">The ID of the folio.</param>
        /// <param name="usergroupID">The user group ID.</param>
        public FolioUserGroup(long folioID, long usergroupID)
            : base()
        {
            // Only the local keys are set here; RemoteFolioID is left for other code to fill.
            this.FolioID = folioID;
            this.UserGroupID = usergroupID;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ID of the folio.
        /// </summary>
        /// <value>The ID of the parent folio.</value>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never), Resolve(typeof(FolioDataObject)), Category("Folio-UserGroup Relation Information")]
        public long FolioID
        {
            // FolioID and UserGroupID form the composite key. UpdateCheck.Never keeps them out of
            // LINQ to SQL's concurrency check, which relies on the rowversion Timestamp.
            get { return GetValue<long>("FolioID"); }
            set { SetValue<long>("FolioID", value); }
        }

        /// <summary>
        /// Gets or sets the remote folio ID.
        /// </summary>
        /// <value>The remote folio ID.</value>
        [Column(DbType = "bigint not null default '0'"), Category("Folio-UserGroup Relation Information")]
        public long RemoteFolioID
        {
            // Rows inserted without this value get the column default of 0.
            get { return GetValue<long>("RemoteFolioID"); }
            set { SetValue<long>("RemoteFolioID", value); }
        }

        /// <summary>
        /// Gets or sets the ID of the user group.
        /// </summary>
        /// <value>The user group ID.</value>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never), Category("Folio-UserGroup Relation Information")]
        public long UserGroupID
        {
            // Unlike FolioID, this key carries no Resolve attribute.
            get { return GetValue<long>("UserGroupID"); }
            set { SetValue<long>("UserGroupID", value); }
        }

        #endregion

        #region Attributes

        /// <summary>
        /// The timestamp column
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always), Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp { get { return GetTimestamp(); } set { SetTimestamp(value); } }

        #endregion
    }
}
