/*
 * Builds and keeps a snapshot of system properties for one data source: the install ID, the mapped
 * system type, the version of the Meldanix.Core assembly, the data source name and three product
 * license flags. The constructor fills the snapshot and ClearCache rebuilds it, while
 * GetSystemProperties returns the last snapshot without reading the store again.
 */
using System;
using Core = Meldanix.Core;
using Meldanix.Unity.Scripts.Runtime;
using Meldanix.Core.License;

namespace Meldanix.Unity.Scripts.Engine.Core
{
    internal class CoreSystemPropertiesService : SystemPropertiesService
    {
        private readonly String _datasource;
        private ApplicationConfigurationAccess.SystemProperties _props;
        /// <summary>
        /// Static, so the assembly version is loaded once per app domain and shared by every
        /// instance.
        /// </summary>
        private static System.Version _version;

        public CoreSystemPropertiesService( String datasource )
        {
            _datasource = datasource;
            populateSystemProperties();
        }

        /// <summary>
        /// The properties type is a struct, so each caller receives its own copy of the snapshot.
        /// </summary>
        public override ApplicationConfigurationAccess.SystemProperties? GetSystemProperties()
        {
            return _props;
        }

        public void ClearCache()
        {
            populateSystemProperties();
        }

        /// <summary>
        /// A new value replaces _props before any field is filled, so nothing from the previous
        /// snapshot carries over.
        /// </summary>
        private ApplicationConfigurationAccess.SystemProperties populateSystemProperties()
        {
            _props = new ApplicationConfigurationAccess.SystemProperties();
            Core::SystemProperties coreProps = Meldanix.Core.SystemProperties.GetSystemProperties( _datasource );
            _props.InstallID = coreProps.InstallId;
            _props.SystemType = getSystemType( coreProps.SystemType );
            _props.Version = getVersion();
            _props.DataSource = _datasource;
            LicenseManager licenseManager = LicenseManager.GetLicenseManager( _datasource );
            _props.IsUnityServerControlLicensed = licenseManager.IsProductLicensed( ServerProductCode.UNSVR );
            _props.IsEDMLicensed = licenseManager.IsProductLicensed( ServerProductCode.EDM );
            _props.IsApplicationServerGatewayLicensed = licenseManager.IsProductLicensed( ServerProductCode.WebGW );

            return _props;
        }

        /// <summary>
        /// Any system type without a case here throws InvalidOperationException, which also makes
        /// construction or ClearCache fail.
        /// </summary>
        private static ApplicationConfigurationAccess.SystemProperties.SystemTypes getSystemType( Meldanix.SystemType type )
        {
            switch ( type )
            {
                case Meldanix.SystemType.Trial: return ApplicationConfigurationAccess.SystemProperties.SystemTypes.Trial;
                case Meldanix.SystemType.Development: return ApplicationConfigurationAccess.SystemProperties.SystemTypes.Development;
                case Meldanix.SystemType.BackedUp: return ApplicationConfigurationAccess.SystemProperties.SystemTypes.BackedUp;
                case Meldanix.SystemType.BackUpActive: return ApplicationConfigurationAccess.SystemProperties.SystemTypes.BackUpActive;
                case Meldanix.SystemType.Demo: return ApplicationConfigurationAccess.SystemProperties.SystemTypes.Demo;
                case Meldanix.SystemType.Test: return ApplicationConfigurationAccess.SystemProperties.SystemTypes.Test;
                case Meldanix.SystemType.Production: return ApplicationConfigurationAccess.SystemProperties.SystemTypes.Production;
            }
            throw new InvalidOperationException( String.Format( "Unexpected system type: {0}", type.ToString() ) );
        }

        private static System.Version getVersion()
        {
            // The check is not locked, so concurrent first calls may each load the assembly name;
            // they store the same version.
            if ( _version == null )
            {
                _version = System.Reflection.Assembly.ReflectionOnlyLoad( "Meldanix.Core" ).GetName().Version;
            }

            return _version;
        }
    }
}
