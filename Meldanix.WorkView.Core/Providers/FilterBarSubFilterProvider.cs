using System;
using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Defines the caching behavior and low level management of filter bars and filter bar items.
	/// </summary>
	internal class FilterBarSubFilterProvider : ProviderBase, IFilterBarSubFilterProvider
	{
		public FilterBarSubFilterProvider( IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService )
			: base( dataSourceCacheProvider, userSecurityService )
		{ }

		/// <summary>
		/// Gets a set of globally accessible cache keys that should be cleared when clearing 
		/// the entire cache.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IFilterBarSubFilter>();
		}


		/// <summary>
		/// Gets the filter bar sub filter with the given id.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="filterBarSubFilterId">The filter bar sub filter id.</param>
		/// <returns>The filter bar sub filter, or null if not found.</returns>
		public IFilterBarSubFilter FromID( String dataSourceName, Int64 filterBarSubFilterId )
		{
			// A non-positive ID returns null before the data source name is validated.
			if ( filterBarSubFilterId <= 0 )
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			// Looked up in the unfiltered cached collection; no user security is applied to sub
			// filters in this provider.
			return GetFilterBarSubFilters( dataSourceName ).Find( filterBarSubFilterId );
		}

		/// <summary>
		/// Gets all of the filter bar sub filters in the Data Source.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <returns>A complete collection of cached filter bar sub filters.</returns>
		public ICoreObjectList< IFilterBarSubFilter > GetFilterBarSubFilters( String dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			return GetDataSourceCache( dataSourceName ).GetFilterBarSubFilters();
		}

		/// <summary>
		/// Gets all of the filter bars sub filters in the Data Source belonging to a particular filter bar item.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="filterBarItemID">The ID of the filter bar item to get filter bar items for.</param>
		/// <returns>A collection of cached filter bar sub filters.</returns>
		public ICoreObjectList< IFilterBarSubFilter > GetFilterBarSubFilters( String dataSourceName, Int64 filterBarItemID )
		{
			// A non-positive item ID yields an empty list, matching the other "for parent"
			// lookups, so callers can enumerate without a null check.
			if ( filterBarItemID <= 0 )
			{
				return new CoreObjectList< IFilterBarSubFilter >();
			}

			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			// Sub filters are grouped by filter bar item in the data source cache, and no user
			// trimming is applied.
			return GetDataSourceCache( dataSourceName ).GetFilterBarSubFiltersForFilterBarItem( filterBarItemID );
		}
	}
}
