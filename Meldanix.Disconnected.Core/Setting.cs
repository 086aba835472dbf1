using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.DataContexts;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Disconnected.Core;
using System.ComponentModel;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Describes a system setting that is not exposed to the user.
    /// </summary>
    [Table( Name = "Setting" )]
    [TypeConverter( typeof( SettingConverter ) )]
    [DisplayName( "Setting" )]
    public sealed class Setting : GenericDisconnectedObject<Setting>
    {
        private static class PropertyNameDefinitions
        {
            public const string Name = "Name";
            public const string Value = "Value";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Setting"/> class.
        /// </summary>
        public Setting() : this( string.Empty, null )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Setting"/> class.
        /// </summary>
        /// <param name="name">The name of the setting.</param>
        /// <param name="value">The value of the setting.</param>
        public Setting( string name, object value )
        {
            this.Name = name;

            // The Value column is NOT NULL, so a null value is stored as an empty string.
            if( value != null )
            {
                // Goes through the Value setter, so the text is encrypted before storage. Numbers
                // and dates are formatted with the invariant culture, for example -1 becomes "-1".
                this.Value = System.Convert.ToString( value, System.Globalization.CultureInfo.InvariantCulture );
            }
            else
            {
                this.Value = string.Empty;
            }
        }

        /// <summary>
        /// The name of the setting.
        /// </summary>
        [Column( Name = "Name", DbType = "nvarchar(255) NOT NULL", CanBeNull = false, IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never )]
        [Description( "The name of an internal configuration setting." )]
        [Category( "Setting Information" )]
        [Browsable( true )]
        public override string Name
        {
            get
            {
                return GetValue<string>();
            }
            set
            {
                SetValue("Name", value);
            }
        }

        /// <summary>
        /// VALUEMAXLEN is a const, so using it before its declaration is fine. The limit is the
        /// ciphertext length that 255 plain characters need.
        /// </summary>
        internal static readonly int ENCRYPTEDVALUEMAXLEN = EncryptionManager.ComputeEncryptedStorageLength(VALUEMAXLEN);
        internal const int VALUEMAXLEN = 255;

        /// <summary>
        /// The value of the setting.
        /// </summary>
        [Column( Name = "Value", AutoSync = AutoSync.Always, DbType = "nvarchar(780) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never )]
        [Description( "The encrypted value of an internal configuration setting." )]
        [Category( "Setting Information" )]
        [ReadOnly( true )]
        [EncryptedStorage( "Value", VALUEMAXLEN )]
        public string EncryptedValue
        {
            get
            {
                return GetValue<string>();
            }
            set
            {
                // The stored string is ciphertext, so it is limited by the encrypted length, not
                // by VALUEMAXLEN.
                SetStringValue( nameof( EncryptedValue ), value, ENCRYPTEDVALUEMAXLEN );
            }
        }

        /// <summary>
        /// The value of the setting.
        /// </summary>
        [Description( "The value of an internal configuration setting." )]
        [Category( "Setting Information" )]
        [RefreshProperties( RefreshProperties.All )]
        public string Value
        {
            get
            {
                // Value has no Column attribute. Only the ciphertext is persisted, and each read
                // decrypts it again while each write encrypts it.
                return EncryptionManager.Instance.Decrypt( this.EncryptedValue );
            }
            set
            {
                this.EncryptedValue = EncryptionManager.Instance.Encrypt( value );
            }
        }

        /// <summary>
        /// Used to tell when the object was last changed.
        /// </summary>
        [Column( Name = "Timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Always )]
        [Browsable( false )]
        protected override System.Data.Linq.Binary Timestamp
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
    }
}
