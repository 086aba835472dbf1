using System;

using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// A local KeySet Value object.
    /// </summary>
    [Table]
    [Data.Index("KeySetID")]
    [Data.Index("KeywordTypeID")]
    [System.ComponentModel.DisplayName("KeySet Value")]
    [System.ComponentModel.TypeConverter(typeof(Data.KeySetValueConverter))]
    public sealed class KeySetValue : GenericDisconnectedObject<KeySetValue>, IWithLocalID
    {
        #region [ Internal Constants ]
        /// <summary>
        /// These static fields come before the constants they use. This is still correct because
        /// const values are compile-time literals, not initialised at run time.
        /// </summary>
        internal static readonly int ENCRYPTEDPRIMARYKEYVALUEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(PRIMARYKEYVALUEMAXLEN);
        internal static readonly int ENCRYPTEDKEYWORDTYPENAMEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(KEYWORDTYPENAMEMAXLEN);
        internal static readonly int ENCRYPTEDVALUEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(VALUEMAXLEN);
        internal const int PRIMARYKEYVALUEMAXLEN = 250;
        internal const int KEYWORDTYPENAMEMAXLEN = 51;
        internal const int VALUEMAXLEN = 250;
        #endregion [ Internal Constants ]
        #region [ Constructors ]

        /// <summary>
        /// Default constructor
        /// </summary>
        public KeySetValue() : base()
        {
        }
        #endregion

        #region [ Public Properties ]

        /// <summary>
        /// Gets or sets the local ID.
        /// </summary>
        /// <value>The local ID.</value>
        [Column(DbType = "bigint NOT NULL DEFAULT '0'", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public Int64 LocalID
        {
            // LocalID is only one part of the composite key, together with KeySetID,
            // PrimaryKeyValue, KeywordTypeName and KeywordTypeID. Within a keyset, all values of
            // one data instance share a LocalID.
            get { return GetValue<Int64>("LocalID"); }
            set { SetValue("LocalID", value); }
        }

        /// <summary>
        /// Gets or sets the keyset ID (local).
        /// </summary>
        /// <value>The keyset ID.</value>
        [Column(DbType = "bigint NOT NULL", IsPrimaryKey = true)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public Int64 KeySetID
        {
            get { return GetValue<Int64>("KeySetID"); }
            set { SetValue("KeySetID", value); }
        }

        /// <summary>
        /// Gets or sets the encrypted the primary key value.
        /// </summary>
        /// <value>The primary key value.</value>
        [Column(Name = "PrimaryKeyValue", DbType = "nvarchar(768) NOT NULL", IsPrimaryKey = true)]
        [EncryptedStorage("PrimaryKeyValue", PRIMARYKEYVALUEMAXLEN)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public String EncryptedPrimaryKeyValue
        {
            get { return GetValue<String>("PrimaryKeyValue"); }
            // This is checked against the encrypted length limit. The plaintext limit is applied
            // in PrimaryKeyValue.
            set { SetStringValue("PrimaryKeyValue", value, ENCRYPTEDPRIMARYKEYVALUEMAXLEN, "EncryptedPrimaryKeyValue"); }
        }

        /// <summary>
        /// Gets or sets the primary key value.
        /// </summary>
        /// <value>The primary key value.</value>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public String PrimaryKeyValue
        {
            // Decrypted on every read, and not cached.
            get { return EncryptionManager.Instance.Decrypt(EncryptedPrimaryKeyValue); }
            // The plaintext is limited to 250 characters before it is encrypted. This column is
            // part of the primary key, and LINQ to SQL rejects a change to key members of an
            // attached entity, so set it only before the row is attached.
            set { Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, PRIMARYKEYVALUEMAXLEN); EncryptedPrimaryKeyValue = EncryptionManager.Instance.Encrypt(value); }
        }

        /// <summary>
        /// Gets or sets the encrypted the name of the keyword type.
        /// </summary>
        /// <value>The name of the keyword type.</value>
        [Column(DbType = "nvarchar(168) NOT NULL", Name = "KeywordTypeName", IsPrimaryKey = true)]
        [EncryptedStorage("KeywordTypeName", KEYWORDTYPENAMEMAXLEN)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public String EncryptedKeywordTypeName
        {
            get { return GetValue<String>("KeywordTypeName"); }
            // This is also a key column, so the same attach rule applies.
            set { SetStringValue("KeywordTypeName", value, ENCRYPTEDKEYWORDTYPENAMEMAXLEN, "EncryptedKeywordTypeName"); }
        }

        /// <summary>
        /// Gets or sets the name of the keyword type.
        /// </summary>
        /// <value>The name of the keyword type.</value>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public String KeywordTypeName
        {
            get { return EncryptionManager.Instance.Decrypt(EncryptedKeywordTypeName); }
            // The plaintext is limited to 51 characters before it is encrypted.
            set { Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, KEYWORDTYPENAMEMAXLEN); EncryptedKeywordTypeName = EncryptionManager.Instance.Encrypt(value); }
        }

        /// <summary>
        /// Gets or sets the keyword type ID.
        /// </summary>
        /// <value>The keyword type ID.</value>
        [Column(IsPrimaryKey = true)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public Int64 KeywordTypeID
        {
            get { return GetValue<Int64>("KeywordTypeID"); }
            set { SetValue("KeywordTypeID", value); }
        }

        /// <summary>
        /// Gets or sets the encrypted the value.
        /// </summary>
        /// <value>The value.</value>
        [Column(DbType = "nvarchar(768) NOT NULL", Name = "Value")]
        [EncryptedStorage("Value", VALUEMAXLEN)]
        [System.ComponentModel.ReadOnly(true)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public String EncryptedValue
        {
            get { return GetValue<String>("Value"); }
            // Queries must filter on this column. The Value property is not mapped, so it cannot
            // be translated to SQL.
            set { SetStringValue("Value", value, ENCRYPTEDVALUEMAXLEN, "EncryptedValue"); }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [System.ComponentModel.Category("KeySetValue Information")]
        public String Value
        {
            // Decrypted on every read.
            get { return EncryptionManager.Instance.Decrypt(EncryptedValue); }
            // The plaintext is limited to 250 characters, and the encrypted form is then checked
            // against ENCRYPTEDVALUEMAXLEN.
            set { Meldanix.Common.Guard.IsStringLengthUnderMaximum(value, VALUEMAXLEN); EncryptedValue = EncryptionManager.Instance.Encrypt(value); }
        }

        /// <summary>
        /// The timestamp of the object when synchronized (used to determine when to update a table)
        /// </summary>
        [Column(Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always)]
        [System.ComponentModel.Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            get { return GetTimestamp(); }
            set { SetTimestamp(value); }
        }

        #endregion
    }
}
