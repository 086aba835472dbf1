/*
 * Loads the Ellucian external system settings once for each datasource and caches them.
 * GetSettings hands the shared loader to the datasource cache, and on a cache miss load copies
 * every mapped name and value of the system entry into the inherited settings dictionary.
 */
using Meldanix.Configuration;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Integrations.Ellucian
{
	public class EllucianSettings : ExternalSystemSettingsBase
	{
		private static DatasourceLoader< EllucianSettings > _loader
			= new DatasourceLoader< EllucianSettings >( load );

		private object _lock = new object();

		private EllucianSettings()
			: base( ExternalSystemType.Ellucian )
		{
		}

		public static EllucianSettings GetSettings( string dataSourceName )
		{
			return CoreUtility.GetDatasourceCollection<EllucianSettings>( dataSourceName, _loader, CacheKey.SungardBannerSettings );
		}

		private static EllucianSettings load( string dsn )
		{
			var retVal = new EllucianSettings();
			var externalSystemManager = ExternalSystemManager.GetExternalSystemManager( dsn );
			// Reads instance 0 of the external system type that the base constructor stored in
			// _type.
			var externalSystem = externalSystemManager.GetExternalSystem( retVal._type, 0 );
			foreach( ExternalSystemValue value in externalSystem.Values )
			{
				retVal._settings.Add( value.MappedName, value.MappedValue );
			}
			return retVal;
		}
	}
}
