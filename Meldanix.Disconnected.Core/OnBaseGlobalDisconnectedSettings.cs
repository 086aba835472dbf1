using System;
using System.ComponentModel;
using System.Globalization;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Public;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// These settings are used by OnBase disconnected to know how and when to sync. 
    /// A SettingsProvider is a lightweight wrapper around a context with typed properties.
    /// </summary>
    public sealed class OnBaseGlobalDisconnectedSettings : SettingsProvider<OnBaseGlobalDataContext>
    {
        internal OnBaseGlobalDisconnectedSettings( OnBaseGlobalDataContext context ) : base( context )
        {
        }

        /// <summary>
        ///     Contains the version of the database schema that is currently installed. Read Only Non-zero Integer
        /// </summary>
        [Description( "Schema version number." )]
        [DefaultValue( -1 )]
        public long SchemaVersion
        {
            get
            {
                // A missing setting reads as -1. A stored value that is not a plain integer makes
                // Convert throw FormatException.
                Setting s = GetSetting( DataContext, SettingNames.SchemaVersion, -1 );
                if( s == null )
                {
                    return -1;
                }

                return Convert.ToInt64( s.Value, CultureInfo.InvariantCulture );
            }
            set
            {
                SetSetting( DataContext, SettingNames.SchemaVersion, value );
            }
        }

        /// <summary>
        ///     Workstation specific setting that contains a workstation specific identifier.
        /// </summary>
        [Description( "Local workstation id." )]
        [DefaultValue( "" )]
        public string InstanceId
        {
            get
            {
                return GetSetting( DataContext, SettingNames.InstanceId, string.Empty ).Value;
            }
            set
            {
                SetSetting( DataContext, SettingNames.InstanceId, value );
            }
        }

        /// <summary>  
        ///   Workstation specific setting to track last Briefcase application execution time. 
        /// </summary> 
        [Description( "Last Briefcase application execution time" )]
        [DefaultValue( 0 )]
        public DateTime LastBriefcaseRun
        {
            get
            {
                // The setting holds the number from Utility.DateTimeToEpoch. When it is absent,
                // the default is that number for DateTime.MinValue in UTC, which is then converted
                // back to a DateTime.
                return Utility.EpochToDateTime( Convert.ToInt64( GetSetting( DataContext, SettingNames.LastBriefcaseRunDateTime, Utility.DateTimeToEpoch( DateTime.MinValue.ToUniversalTime() ) ).Value ) );
            }
            set
            {
                SetSetting( DataContext, SettingNames.LastBriefcaseRunDateTime, Utility.DateTimeToEpoch( value ) );
            }
        }

        /// <summary>
        ///     Ensures that a valid InstanceID has been set for the database, generating
        ///     a new InstanceID value if necessary.
        /// </summary>
        public void EnsureInstanceIdExists()
        {
            // A new id is generated only when none is stored, so repeated calls keep the first
            // one. A Guid string is 36 characters, within the 255-character value limit.
            if( StringUtils.IsNullOrEmpty( InstanceId ) )
            {
                InstanceId = Guid.NewGuid().ToString();
            }
        }

        private static class SettingNames
        {
            public const string SchemaVersion = "SchemaVersion";
            public const string InstanceId = "InstanceId";
            public const string LastBriefcaseRunDateTime = "LastBriefcaseRunDateTime";
        }
    }
}
