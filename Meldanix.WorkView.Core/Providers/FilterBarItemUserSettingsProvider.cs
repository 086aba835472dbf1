using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.Extensions;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Defines the caching behavior and low level management of filter bar user settings.
	/// </summary>
	internal class FilterBarItemUserSettingsProvider : ProviderBase, IFilterBarItemUserSettingsProvider
	{
		readonly IDataSourceCacheProvider _dataSourceCacheProvider;


		public FilterBarItemUserSettingsProvider( IDataSourceCacheProvider dataSourceCacheProvider )
			: base( dataSourceCacheProvider )
		{
			Guard.VerifyArgumentNotNull( dataSourceCacheProvider, "dataSourceCacheProvider" );
			_dataSourceCacheProvider = dataSourceCacheProvider;
		}

		/// <summary>
		/// Gets a set of globally accessible cache keys that should be cleared when clearing 
		/// the entire cache.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IFilterBarItemUserSettings>();
		}

		/// <summary>
		/// Gets the filter bar item user settings for the given filter bar item id.
		/// </summary>
		/// <param name="session">The session containing the current user.</param>
		/// <param name="filterBarItemId">The id of the filter bar item.</param>
		/// <returns>The filter bar user settings.</returns>
		public IFilterBarItemUserSettings GetFilterBarItemUserSettings( ISession session, Int64 filterBarItemId )
		{
			// Settings are cached per data source and per user ID, so only the current user's
			// settings are searched.
			IEnumerable<IFilterBarItemUserSettings> coreObjectList = GetUserDefinedCache( session.DataSourceName ).GetFilterBarItemUserSettings( session.UserID );
			// Returns null when the user has no settings for the item; if several entries share an
			// ID, the first one wins.
			return coreObjectList.FirstOrDefault( o => o.FilterbaritemID == filterBarItemId );
		}

		/// <summary>
		/// Clears all user settings from the cache.
		/// </summary>
		/// <param name="session">The session.</param>
		public void ClearUserCache( ISession session )
		{
			// Clears only this user's entries for the settings collection key in the user-defined
			// cache, and leaves other users untouched.
			GetUserDefinedCache( session.DataSourceName ).ClearCache( session.UserID, CacheKeysToClear() );
		}
	}
}
