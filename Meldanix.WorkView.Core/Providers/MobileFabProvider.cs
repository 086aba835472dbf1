/*
 * Holds two small providers for mobile fab data: one returns fabs per mobile component, the other
 * returns their props per fab. Both read straight from data access on every call and never read
 * the cache. Each still yields its own data-source collection cache key for the base class.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	class MobileFabPropProvider : ProviderBase, IMobileFabPropProvider
	{
		private readonly IMobileFabPropDataAccess _mobileFabPropDataAccess;

		// ReSharper disable once TooManyDependencies
		public MobileFabPropProvider(
			IDataSourceCacheProvider dataSourceCacheProvider,
			IMobileFabPropDataAccess mobileFabPropDataAccess) :
				base(dataSourceCacheProvider)
		{
			this._mobileFabPropDataAccess = mobileFabPropDataAccess;
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IMobileFabProp>();
		}

		public ICoreObjectList<IMobileFabProp> GetAllMobileFabPropForFabNonCache(string dataSourceName, long mobileFabId)
		{
			// Returns every prop tied to one fab ID by calling data access directly, with no
			// caching between calls.
			return _mobileFabPropDataAccess.GetAllMobileFabPropsForFab(dataSourceName, mobileFabId);
		}
	}

	class MobileFabProvider : ProviderBase, IMobileFabProvider
	{
		private readonly IMobileFabDataAccess _mobileFabDataAccess;

		// ReSharper disable once TooManyDependencies
		public MobileFabProvider(
			IDataSourceCacheProvider dataSourceCacheProvider,
			IMobileFabDataAccess mobileFabDataAccess) :
				base(dataSourceCacheProvider)
		{
			this._mobileFabDataAccess = mobileFabDataAccess;
		}

		public ICoreObjectList<IMobileFab> GetMobileFabForMobileComponentNonCache(string dataSourceName, long mobileComponentId)
		{
			// Lists all fabs attached to one mobile component ID, reading from data access on each
			// call.
			return _mobileFabDataAccess.GetAllMobileFabForMobileComponent(dataSourceName, mobileComponentId);
		}

		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IMobileFab>();
		}
	}
}
