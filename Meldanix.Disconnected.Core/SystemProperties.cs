using Meldanix.Authentication;
using Meldanix.Disconnected.Core.Data;
using System.ComponentModel;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Context properties for Disconnected
    /// </summary>
    [Table, TypeConverter( typeof( SystemPropertiesConverter ) ), DisplayName( "System Properties" )]
    public class SystemProperties : GenericDisconnectedObject<SystemProperties>
    {
        /// <summary>
        /// The datasource for these system properties
        /// </summary>
        [Category( "SystemProperties" ), Column( IsPrimaryKey = true, DbType = "nvarchar(255) NOT NULL" )]
        public string Datasource
        {
            get
            {
                // The primary key, so there is at most one row of properties per data source.
                return GetValue<string>( "Datasource" );
            }
            set
            {
                SetValue<string>( "Datasource", value );
            }
        }

        /// <summary>
        /// The authentication method for this system
        /// </summary>
        [Category( "SystemProperties" ), Column]
        public AuthenticationMethod AuthenticationMethod
        {
            get
            {
                return GetValue<AuthenticationMethod>( "AuthenticationMethod" );
            }
            set
            {
                SetValue<AuthenticationMethod>( "AuthenticationMethod", value );
            }
        }
        /// <summary>
        /// Whether this system is configured to use challenge logon.
        /// </summary>
        [Category( "SystemProperties" ), Column]
        public bool ChallengeLogon
        {
            get
            {
                return GetValue<bool>( "ChallengeLogon" );
            }
            set
            {
                SetValue<bool>( "ChallengeLogon", value );
            }
        }

        /// <summary>
        /// The timestamp of these system properties, used for concurrency control.
        /// </summary>
        [Browsable( false ), Column( Name = "Timestamp", DbType = "rowversion NOT NULL", IsDbGenerated = true, IsVersion = true, CanBeNull = false, AutoSync = AutoSync.Always, UpdateCheck = UpdateCheck.Always )]
        protected override Binary Timestamp
        {
            get
            {
                // The rowversion LINQ to SQL compares on update. A stale copy fails with a change
                // conflict.
                return GetTimestamp();
            }
            set
            {
                SetTimestamp( value );
            }
        }
    }
}
