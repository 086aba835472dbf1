using System;
using System.Linq;
using System.Data.Linq.Mapping;
using Meldanix.Common;
using System.ComponentModel;
using Meldanix.Common.Core.Data;
using Meldanix.Disconnected.Core.Data;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents a UserInfo object within Disconnected.
    /// </summary>
    [Table(Name = "UserInfo")]
    [Index(new string[] { "Name" })]
    [DisplayName("User Information")]
    [TypeConverter( typeof( UserInfoTypeConverter ) )]
    public class UserInfoDataObject : GenericDisconnectedObject<UserInfoDataObject>, IWithLocalID
    {
        /// <summary>
        /// Constructor for the UserInfoDataObject class.
        /// </summary>
        public UserInfoDataObject()
        {
        }

        /// <summary>
        /// Gets or sets the local ID.
        /// </summary>
        [Column]
        [Category( "User Information" )]
        public long LocalID
        {
            // A plain mapped column. The primary key is DataSource together with the encrypted
            // Name.
            get { return GetValue<long>(nameof(LocalID)); }
            set { SetValue<long>(nameof(LocalID), value); }
        }


        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        [Column(IsPrimaryKey = true)]
        [Category("User Information")]
        public string DataSource
        {
            get { return GetValue<string>(nameof(DataSource)); }
            set { SetStringUpperInvariant(nameof(DataSource), value); }
        }

        /// <summary>
        /// The SQL size of Name
        /// </summary>
        internal const int NAMEMAXLEN = 150/2;

        /// <summary>
        /// Gets or sets the encrypted name of the user info object.
        /// </summary>
        [Column(DbType = "nvarchar(240) NOT NULL", Name = "Name", IsPrimaryKey = true)]
        [EncryptedStorage("Name", NAMEMAXLEN)]
        [ReadOnly(true), Category("User Information")]
        
        public string EncryptedName
        {
            // Stored under the key "Name", the key the plain Name property refers to. Name reads
            // this ciphertext and decrypts it. The key column therefore holds ciphertext, not the
            // login name.
            get { return GetValue<string>(nameof(Name)); }
            // Two limits apply. The Name setter checks the plain text against NAMEMAXLEN (75), and
            // this setter checks the ciphertext against ENCRYPTEDNAMEMAXLEN, derived from 75.
            set { SetStringValue(nameof(Name), value, ENCRYPTEDNAMEMAXLEN, nameof(EncryptedName)); }
        }

        /// <summary>
        /// Gets or sets the name of the user info object.
        /// </summary>
        [Category("User Information"), RefreshProperties(RefreshProperties.All), Browsable(true)]
        public override string Name
        {
            get 
            {
                // Only Name replaces null with empty. RealName, DisplayName and EmailAddress can
                // return null.
                return EncryptionManager.Instance.Decrypt(EncryptedName) ?? String.Empty;
            }
            set
            {
                // The plain-text length is checked before encrypting. An over-long value never
                // reaches Encrypt.
                Guard.IsStringLengthUnderMaximum(value, NAMEMAXLEN);

                EncryptedName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// The SQL size of Real Name
        /// </summary>
        internal const int REALNAMEMAXLEN = 80/2;

        /// <summary>
        /// Gets or sets the encrypted real name of the user info object.
        /// </summary>
        [Column(DbType = "nvarchar(132) NOT NULL", Name = "RealName")]
        [EncryptedStorage("RealName", REALNAMEMAXLEN)]
        [ReadOnly(true), Category("User Information")]
        public string EncryptedRealName
        {
            get { return GetValue<string>(nameof(RealName), string.Empty); }
            // The ciphertext limit comes from REALNAMEMAXLEN (40) through
            // ComputeEncryptedStorageLength.
            set { SetStringValue(nameof(RealName), value, ENCRYPTEDREALNAMEMAXLEN, nameof(EncryptedRealName)); }
        }

        /// <summary>
        /// Gets or sets the real name of the user info object.
        /// </summary>
        [Category("User Information"), RefreshProperties(RefreshProperties.All)]
        public string RealName
        {
            get 
            {
                return EncryptionManager.Instance.Decrypt(EncryptedRealName);
            }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, REALNAMEMAXLEN);

                EncryptedRealName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// The SQL size of Display Name
        /// </summary>
        internal const int DISPLAYNAMEMAXLEN = 150/2;

        /// <summary>
        /// Gets or sets the encrypted display name of the user info object.
        /// </summary>
        [Column(DbType = "nvarchar(240) NOT NULL", Name = "DisplayName")]
        [EncryptedStorage("DisplayName", DISPLAYNAMEMAXLEN)]
        [ReadOnly(true), Category("User Information")]
        public string EncryptedDisplayName
        {
            get { return GetValue<string>(nameof(DisplayName)); }
            // The ciphertext limit comes from DISPLAYNAMEMAXLEN (75) through
            // ComputeEncryptedStorageLength.
            set { SetStringValue(nameof(DisplayName), value, ENCRYPTEDDISPLAYNAMEMAXLEN, nameof(EncryptedDisplayName)); }
        }

        /// <summary>
        /// Gets or sets the display name of the user info object.
        /// </summary>
        [Category("User Information"), RefreshProperties(RefreshProperties.All)]
        public string DisplayName
        {
            get 
            {
                return EncryptionManager.Instance.Decrypt(EncryptedDisplayName);
            }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, DISPLAYNAMEMAXLEN);

                EncryptedDisplayName = EncryptionManager.Instance.Encrypt(value);
            }
        }

        /// <summary>
        /// The SQL size of Email Address
        /// </summary>
        internal const int EMAILADDRESSMAXLEN = 255;

        /// <summary>
        /// Gets or sets the encrypted email of the user info object.
        /// </summary>
        [Column(DbType = "nvarchar(780) NOT NULL default ''", Name = "EmailAddress")]
        [EncryptedStorage("EmailAddress", EMAILADDRESSMAXLEN)]
        [ReadOnly(true), Category("User Information")]
        public string EncryptedEmailAddress
        {
            get { return GetValue<string>(nameof(EmailAddress), string.Empty); }
            // The ciphertext limit comes from EMAILADDRESSMAXLEN (255). The column has an
            // empty-string default for rows inserted without it.
            set { SetStringValue(nameof(EmailAddress), value, ENCRYPTEDEMAILADDRESSMAXLEN, nameof(EncryptedEmailAddress)); }
        }

        /// <summary>
        /// Gets or sets the email of the user info object.
        /// </summary>
        [Category("User Information"), RefreshProperties(RefreshProperties.All)]
        public string EmailAddress
        {
            get 
            {
                return EncryptionManager.Instance.Decrypt(EncryptedEmailAddress);
            }
            set
            {
                Guard.IsStringLengthUnderMaximum(value, EMAILADDRESSMAXLEN);

                EncryptedEmailAddress = EncryptionManager.Instance.Encrypt(value);
            }
        }

        #region Non-mapped properties

        // These cannot be const because they are computed by a method call. They are set once when
        // the type is initialized, from the const plain-text limits, before any setter can read
        // them.
        internal static readonly int ENCRYPTEDNAMEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength( NAMEMAXLEN );

        internal static readonly int ENCRYPTEDREALNAMEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength( REALNAMEMAXLEN );

        internal static readonly int ENCRYPTEDDISPLAYNAMEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength( DISPLAYNAMEMAXLEN );

        internal static readonly int ENCRYPTEDEMAILADDRESSMAXLEN = EncryptionManager.ComputeEncryptedStorageLength( EMAILADDRESSMAXLEN );

        #endregion


        /// <summary>
        /// Gets or sets the password hash of the user info object.
        /// </summary>
        [Column(DbType = "nvarchar(4000) NULL", Name = "PasswordHash")]
        [ReadOnly(true), Category("User Information")]
        public string PasswordHash
        {
            get 
            { 
                return GetValue<string>(nameof(PasswordHash));
            }
            set
            {
                // The hash is stored as given. There is no Encrypt call or length check here, and
                // the column accepts null.
                SetValue<string>(nameof(PasswordHash), value);
                SendPropertyChanged( "PasswordHash" );
            }
        }


        /// <summary>
        /// Gets or sets the encyption algorithm of the user info object.
        /// </summary>
        [Column(DbType = "bigint NOT NULL default(0)")]
        [ReadOnly(true), Category("User Information")]
        public long EncryptionAlgorithm
        {
            // Defaults to 0 in the database, like UniqueID below.
            get { return GetValue<long>(nameof(EncryptionAlgorithm)); }
            set { SetValue<long>(nameof(EncryptionAlgorithm), value); }
        }

        /// <summary>
        /// Gets or sets the unique ID of the user info object.
        /// </summary>
        [Column(DbType = "bigint NOT NULL default(0)" )]
        [ReadOnly( true ), Category( "User Information" )]
        public long UniqueID
        {
            get { return GetValue<long>(nameof(UniqueID)); }
            set { SetValue<long>(nameof(UniqueID), value); }
        }

        /// <summary>
        /// Gets or sets the timestamp of the user info object.
        /// </summary>
        [Column(Name="Timestamp", DbType="rowversion NOT NULL", AutoSync=AutoSync.Always, CanBeNull=false, IsDbGenerated=true, IsVersion=true, UpdateCheck=UpdateCheck.Always)]
        [Browsable(false)]
        protected override System.Data.Linq.Binary Timestamp
        {
            // Rowversion for optimistic concurrency, refreshed after every insert and update.
            get { return GetTimestamp(); }
            set { SetTimestamp( value ); }
        }
    }
}
