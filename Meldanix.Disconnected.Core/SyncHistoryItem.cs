using System.Data.Linq;
using System.Data.Linq.Mapping;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using System.ComponentModel;
using Meldanix.Common;
using Meldanix.Disconnected.Core.Data.Obsolete;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// A document recorded in a <see cref="SyncHistory"/>.
    /// </summary>
    [Table]
    [DisplayName( "Sync History Item" )]
    [TypeConverter( typeof( DisconnectedObjectConverter ) )]
    public sealed class SyncHistoryItem : GenericDisconnectedObject<SyncHistoryItem>
    {
        #region SyncHistoryItem Constructor

        /// <summary>
        /// Initializes a basic instance of the <see cref="SyncHistoryItem"/> class.
        /// </summary>
        public SyncHistoryItem()
        {
        }

        #endregion

        #region SyncHistoryItem Information

        /// <summary>
        /// Gets or sets the database identifier.
        /// </summary>
        [Column( AutoSync = AutoSync.OnInsert, IsDbGenerated = true, IsPrimaryKey = true, DbType = "bigint NOT NULL IDENTITY" )]
        [Category( "Sync History Item Information" )]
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
        /// The database identifier of the sync history 
        /// to which the item belongs.
        /// </summary>
        [Column( Name = "SyncHistoryID", DbType = "bigint NOT NULL", CanBeNull = false )]
        [Category( "Sync History Item Information" )]
        private long? _syncHistoryID;
        /// <summary>
        /// The mapped SyncHistoryID column is NOT NULL, so an item must be attached to a
        /// SyncHistory before it is submitted.
        /// </summary>
        private EntityRef<SyncHistory> _syncHistory;

        /// <summary>
        /// Gets or sets the <see cref="SyncHistory"/> object
        /// to which the instance is bound.
        /// </summary>
        [Association( Name = "FK_SyncHistoryItemToSyncHistory", Storage = "_syncHistory", ThisKey = "_syncHistoryID", IsForeignKey = true )]
        public SyncHistory SyncHistory
        {
            get
            {
                return _syncHistory.Entity;
            }
            internal set
            {
                // Set by the add and remove callbacks of SyncHistory.Items. The setter is internal
                // so outside code goes through that collection.
                _syncHistory.Entity = value;
            }
        }

        /// <summary>
        /// Gets ot sets the local database identifier for the <see cref="Document"/>
        /// that was synchronized.
        /// </summary>
        [Column( DbType = "bigint NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never )]
        [Category( "Sync History Item Information" )]
        public long DocumentLocalID
        {
            get
            {
                // UpdateCheck.Never keeps this column out of the conflict check. Concurrent
                // changes are caught by Timestamp instead.
                return GetValue<long>( "DocumentLocalID" );
            }
            set
            {
                SetValue( "DocumentLocalID", value );
            }
        }

        /// <summary>
        /// Gets or sets the remote database identifier for the <see cref="Document"/>
        /// that was synchronized.
        /// </summary>
        [Column( DbType = "bigint NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never )]
        [Category( "Sync History Item Information" )]
        public long DocumentRemoteID
        {
            get
            {
                return GetValue<long>( "DocumentRemoteID" );
            }
            set
            {
                SetValue( "DocumentRemoteID", value );
            }
        }

        [Category("Sync History Item Information"), Browsable( true ), RefreshProperties( RefreshProperties.All )]
        /// <summary>
        /// Gets or sets the name of the document, which is stored encrypted.
        /// </summary>
        public string DocumentName
        {
            get
            {
                // Decrypts on every read. Only the encrypted form is stored.
                return EncryptionManager.Instance.Decrypt( EncryptedDocumentName );
            }
            set
            {
                // The 255-character limit applies to the plain name, before encryption. The stored
                // encrypted value is held to DocumentDataObject.ENCRYPTEDNAMEMAXLEN in an
                // nvarchar(780) column.
                Guard.IsStringLengthUnderMaximum( value, 255 );
                EncryptedDocumentName = EncryptionManager.Instance.Encrypt( value );
            }
        }

        /// <summary>
        /// Gets or sets the encrypted name of the document
        /// associated with the sync history item.
        /// </summary>
        [Column( DbType = "nvarchar(780) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never, Name = "DocumentName" )]
        [EncryptedStorage( "DocumentName", 255 )]
        [ReadOnly( true )]
        [Category( "Document Information" )]
        public string EncryptedDocumentName
        {
            get
            {
                // call value instead of actual EncryptedDocumentName to avoid infinite loop of calling decrypt on encrypted value.
                return GetValue<string>( "DocumentName", string.Empty );
            }
            set
            {
                // Change tracking must be told before the value changes so that it keeps the
                // original value.
                SendPropertyChanging();

                // The DB column name is different than the property name,
                // so the property name is passed for change notification.
                SetStringValue( "DocumentName", value, DocumentDataObject.ENCRYPTEDNAMEMAXLEN, "EncryptedDocumentName" );
            }
        }


        /// <summary>
        /// Gets or sets the database identifier for the <see cref="DocumentType"/>
        /// of the document associated with the sync history item.
        /// </summary>
        [Column( DbType = "bigint NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never )]
        [Category( "Sync History Item Information" )]
        public long DocumentTypeID
        {
            get
            {
                return GetValue<long>( "DocumentTypeID" );
            }
            set
            {
                SetValue( "DocumentTypeID", value );
            }
        }

        /// <summary>
        /// Gets or sets the type of modification that was made to synced document.
        /// </summary>
        [Column( DbType = "int not null default '0'", CanBeNull = false )]
        [Category( "Sync History Item Information" )]
        public ModificationType ModificationType
        {
            get
            {
                // Stored as an int, with 0 as the database default.
                return GetValue<ModificationType>( "ModificationType" );
            }
            set
            {
                SetValue( "ModificationType", value );
            }
        }
        #endregion

        #region SyncHistoryItem Field Properties

        /// <summary>
        /// Gets the timestamp used for versioning 
        /// concurrent versions of sync history items.
        /// </summary>
        [Browsable( false ), Column( Name = "Timestamp", DbType = "rowversion NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false, AutoSync = AutoSync.Always, UpdateCheck = UpdateCheck.Always )]
        protected override Binary Timestamp
        {
            get
            {
                return GetTimestamp();
            }
            set
            {
                SetTimestamp( value );
            }
        }
        #endregion
    }
}
