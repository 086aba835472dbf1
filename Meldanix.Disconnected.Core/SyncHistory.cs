using System;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Meldanix.Authentication;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Logging;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Records the last synchronization of a field application
    /// and the documents synchronized with it.
    /// </summary>
    [Table]
    [DisplayName( "Sync History" )]
    [TypeConverter( typeof( DisconnectedObjectConverter ) )]
    public sealed class SyncHistory : GenericDisconnectedObject<SyncHistory>, ISyncHistory
    {
        #region SyncHistory Constructor

        /// <summary>
        /// Initializes a basic instance of the
        /// <see cref="SyncHistory"/> class.
        /// </summary>
        public SyncHistory()
        {
            // The callbacks keep the back reference in step with the set. Adding an item points it
            // at this history, and removing it clears the reference.
            _items = new EntitySet<SyncHistoryItem>( onItemAdd, onItemRemove );
        }

        #endregion

        #region SyncHistory Information

        /// <summary>
        /// Gets or sets the database identifier.
        /// </summary>
        [Column( AutoSync = AutoSync.OnInsert, IsDbGenerated = true, IsPrimaryKey = true, DbType = "bigint NOT NULL IDENTITY" ), Category( "Sync History Information" )]
        public long ID
        {
            get
            {
                return GetValue<long>( "ID" );
            }
            set
            {
                SetValue( "ID", value );
            }
        }

        /// <summary>
        /// Gets or sets the FieldApp ID to which the sync history belongs.
        /// </summary>
        [Column( DbType = "bigint not null default '0'" ), Category( "Sync History Information" )]
        public long FieldAppID
        {
            get
            {
                return GetValue<long>( "FieldAppID" );
            }
            set
            {
                SetValue( "FieldAppID", value );
            }
        }

        /// <summary>
        /// Gets ot sets the last time a sync was completed.
        /// </summary>
        [Column( DbType = "datetime not null default getDate()" ), Category( "Sync History Information" )]
        public DateTime LastSyncAt
        {
            get
            {
                return GetValue<DateTime>( "LastSyncAt" );
            }
            set
            {
                SetValue( "LastSyncAt", value );
            }
        }
        #endregion

        #region SyncHistoryItem Members

        /// <summary>
        /// Gets a collection of synchronized documents.
        /// </summary>
        [Association( Name = "FK_SyncHistoryItemToSyncHistory", Storage = "_items", ThisKey = "ID", OtherKey = "_syncHistoryID" )]
        public EntitySet<SyncHistoryItem> Items
        {
            get
            {
                return _items;
            }
            set
            {
                // Assign replaces the contents of the existing set rather than the instance. The
                // readonly _items keeps its callbacks, and they fire for each item.
                _items.Assign( value );
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Invoked upon adding an item to the collection
        /// of synchronized documents.
        /// </summary>
        /// <param name="item"></param>
        private void onItemAdd( SyncHistoryItem item )
        {
            // Setting the back reference lets LINQ to SQL fill the item's SyncHistoryID foreign
            // key on submit.
            item.SyncHistory = this;
        }

        /// <summary>
        /// Invoked upon removing an item from the
        /// collection of synchronized documents.
        /// </summary>
        /// <param name="item"></param>
        private static void onItemRemove( SyncHistoryItem item )
        {
            item.SyncHistory = null;
        }

        #endregion

        #region SyncHistory Properties

        /// <summary>
        /// Gets the timestamp used for versioning 
        /// concurrent versions of sync history.
        /// </summary>
        [Browsable( false ), Column( Name = "Timestamp", DbType = "rowversion NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false, AutoSync = AutoSync.Always, UpdateCheck = UpdateCheck.Always )]
        protected override Binary Timestamp
        {
            get
            {
                // IsVersion with UpdateCheck.Always makes LINQ to SQL compare this rowversion on
                // update. A stale row makes SubmitChanges throw ChangeConflictException.
                return GetTimestamp();
            }
            set
            {
                SetTimestamp( value );
            }
        }
        #endregion

        #region SyncHistory Fields

        /// <summary>
        /// Collection of synchronized history items.
        /// </summary>
        private readonly EntitySet<SyncHistoryItem> _items;

        /// <summary>
        /// Retrieves the sync history of the current field application.
        /// </summary>
        internal static readonly Func<OnBaseDataContext, SyncHistory> FetchCurrent = CompiledQuery.Compile( ( OnBaseDataContext context ) =>
            context.SyncHistory.Where( log =>
                log.FieldAppID == context.CurrentFieldApplicationID ).SingleOrDefault() );


        #endregion

    }
}
