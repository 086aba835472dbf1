/*
 * Represents an envelope row whose Name and CreatedBy are kept encrypted in the database. Each
 * plain property encrypts on set and decrypts on get through EncryptionManager, while the
 * Encrypted* properties hold the stored column text. LocalID is a database identity synced on
 * insert. AddDocument and Documents link the envelope to documents through EnvelopeDocument rows
 * keyed by that LocalID.
 */
using System;
using System.Linq;
using Meldanix.Common;
using System.Data.Linq.Mapping;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.Linq;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;

namespace Meldanix.Disconnected.Core
{   
    /// <summary>
    /// Business object that represents an envelope.
    /// </summary>
    [Table]
    [Index("RemoteID")]
    [DisplayName("Envelope")]
    [TypeConverter(typeof(EnvelopeConverter))]
    public sealed class Envelope :
        GenericDisconnectedObject<Envelope>,
        IWithRemoteID,
        IWithLocalID
    {
        /// <summary>
        /// These static readonly sizes can read the constants declared below because consts are
        /// compile-time values; for 100 and 75 they give 312 and 240, matching the nvarchar widths
        /// of the two encrypted columns.
        /// </summary>
        internal static readonly int ENCRYPTEDNAMEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(NAMEMAXLEN);
        internal static readonly int ENRYPTEDCREATEDBYMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(CREATEDBYMAXLEN);

        internal const int NAMEMAXLEN = 100;
        internal const int CREATEDBYMAXLEN = 75;

        /// <summary>
        /// Creates a new <see cref="Envelope"/> object.
        /// </summary>
        public Envelope()
        { }

        /// <summary>
        /// Gets a value for the LocalID.
        /// </summary>
        [Category("Envelope Information")]
        [Column(DbType = "bigint NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.OnInsert)]
        public long LocalID
        {
            get { return GetValue(()=>this.LocalID); }
            set
            {
                SetValue(()=>this.LocalID, value); 
            }
        }

        /// <summary>
        /// This is the ID on the disconnected site if this item supports being synced up to an
        /// OnBase system.  This is the ID on the OnBase site.
        /// </summary>
        [Category("Envelope Information")]
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = false, UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        public long RemoteID
        {
            get { return GetValue(() => this.RemoteID); }
            set
            {
                SetValue(() => this.RemoteID, value);
            }
        }

        /// <summary>
        /// The encrypted form of the envelope name as it is stored.
        /// </summary>
        [Category("Envelope Information")]
        [Column(Name = "Name", DbType = "nvarchar(312) NOT NULL", CanBeNull = false, UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [EncryptedStorage("Name", NAMEMAXLEN)]
        [ReadOnly(true)]
        public String EncryptedName
        {
            // The value is stored under the key "Name", the same name the column mapping uses,
            // even though the property is called EncryptedName; the setter caps the ciphertext at
            // ENCRYPTEDNAMEMAXLEN.
            get { return GetValue<string>("Name"); }
            set { SetStringValue("Name", value, ENCRYPTEDNAMEMAXLEN, new[] { "EncryptedName" }); }
        }

        /// <summary>
        /// Gets a value for the Name of the Envelope.
        /// </summary>
        [Category("Envelope Information")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public override string Name
        {
            get
            {
                // A null or empty stored value reads back as an empty string, since Decrypt
                // returns String.Empty for both.
                return EncryptionManager.Instance.Decrypt(EncryptedName);
            }
            set
            {
                // The 100-character limit is checked on the plaintext before encryption;
                // EncryptedName caps the stored ciphertext separately.
                Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);
                // Encrypt returns null for a null name, and that null is passed on to
                // EncryptedName.
                EncryptedName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// Gets the user identifier of the user who created this envelope
        /// </summary>
        [Category("Envelope Information")]
        [Column(Name = "CreatedBy", DbType = "nvarchar(240) NOT NULL", CanBeNull = false, UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [EncryptedStorage("CreatedBy", CREATEDBYMAXLEN)]
        [ReadOnly(true)]
        public String EncryptedCreatedBy
        {
            get { return GetValue<string>("CreatedBy"); }
            set { SetStringValue("CreatedBy", value, ENRYPTEDCREATEDBYMAXLEN, new[] { "EncryptedCreatedBy" }); }
        }

        [Category("Envelope Information")]
        [RefreshProperties(RefreshProperties.All)]
        public String CreatedBy
        {
            get
            {
                // Decrypts on every read; null or empty stored text gives an empty string.
                return EncryptionManager.Instance.Decrypt(EncryptedCreatedBy);
            }
            set
            {
                // Plaintext is limited to 75 characters, whose ciphertext fits the 240-character
                // column.
                Guard.IsStringLengthUnderMaximum(value, CREATEDBYMAXLEN);
                EncryptedCreatedBy = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// Gets a value for the IconID
        /// </summary>
        [Category("Envelope Information")]
        [Column(DbType = "bigint NOT NULL", UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Never)]
        [Resolve(typeof(DocumentDataObject))]
        public long IconID
        {
            get { return GetValue(() => this.IconID); }
            set { SetValue(() => this.IconID, value); }
        }

        /// <summary>
        /// This is the ID on the disconnected site if this item supports being synced up to an
        /// OnBase system.  This is the ID on the OnBase site.
        /// </summary>
        [Category("Envelope Information")]
        [Column(DbType = "bigint not null default '0'")]
        public long RemoteIconID
        {
            get { return GetValue(() => this.RemoteIconID); }
            set
            {
                SetValue(() => this.RemoteIconID, value);
            }
        }

        [Column]
        [Category("Envelope Information")]
        public RemoteType RemoteType
        {
            get
            {
                // Stored as a long and narrowed through int into the enum, matching the
                // int-to-long write in the setter.
                return (RemoteType)(int)GetValue<long>("RemoteType");
            }
            set
            {
                SetValue<long>("RemoteType", (int)value);
            }
        }

        /// <summary>
        /// Timestamp
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = global::System.Data.Linq.Mapping.UpdateCheck.Always)]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        /// <summary>
        /// Get list of documents within this envelope
        /// </summary>
        [Category("Envelope Information")]
        public IEnumerable<Document> Documents
        {
            get
            {
                // The query is deferred: nothing is read until it is enumerated, and each
                // enumeration queries the data context again and wraps each matching row in a new
                // Document.
                return
                    (
                        from envDoc in OnBaseDataContext.Current.EnvelopeDocuments
                        where envDoc.EnvelopeID == LocalID
                        from doc in OnBaseDataContext.Current.Documents
                        where doc.LocalID == envDoc.DocumentID
                        select new Document(doc)
                    );
            }
        }

        public void AddDocument(long documentID)
        {
            // The link row is keyed by LocalID, which is assigned only once the envelope has been
            // inserted; the SubmitChanges below commits the link right away.
            OnBaseDataContext.Current.Persist<EnvelopeDocument>(new EnvelopeDocument(LocalID, documentID), RecordStatus.New);
            OnBaseDataContext.Current.SubmitChanges();
        }

        /// <summary>
        /// Creates a new envelope and returns the new object.
        /// </summary>
        public static Envelope CreateNewEnvelope(String name)
        {
            var newEnvelope = new Envelope();

            // The Name and CreatedBy setters throw through Guard if the name is longer than 100
            // characters or the user's display name is longer than 75.
            newEnvelope.Name = name;
            newEnvelope.CreatedBy = OnBaseDataContext.Current.CurrentUser.DisplayName;
            newEnvelope.IconID = 0;

            OnBaseDataContext.Current.Persist<Envelope>(newEnvelope, RecordStatus.Unchanged);
            OnBaseDataContext.Current.SubmitChanges();

            // LocalID is mapped as a database identity with AutoSync.OnInsert, so it is assigned
            // only when a submit inserts the row, not when the object is built.
            OnBaseDataContext.Current.Persist<Envelope>(newEnvelope, RecordStatus.New);
            OnBaseDataContext.Current.SubmitChanges();
			
            return newEnvelope;
        }

        public void ResolveLocalID()
        {
            // A LocalID of 0 means no local identity has been assigned yet, so the resolver is
            // asked to resolve it; an ID that is already set is left alone.
            if (this.LocalID == 0)
            {
                RemoteObjectResolver.ResolveLocalObject(this);
            }
        }

        public ReferenceRecord CreateReferenceRecord()
        {
            return ReferenceRecord.GenerateReferenceRecord(this);
        }

        public String RefernceRecordDisconnectedType
        {
            // Exposes the base class's DisconnectedType under this name.
            get { return this.DisconnectedType; }
        }
    }
}
