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
	internal class FilterBarProvider : ProviderBase, IFilterBarProvider
	{
		public FilterBarProvider( IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityService userSecurityService )
			: base( dataSourceCacheProvider, userSecurityService )
		{ }

		/// <summary>
		/// Gets a set of globally accessible cache keys that should be cleared when clearing 
		/// the entire cache.  We also clear FilterBarItemMap here, because there seems to be 
		/// no way to directly clear its naturally occurring cache keys.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			// The item collection and item map are also cleared here, because filter bar items are
			// grouped by filter bar and a change to bars makes cached items stale.
			yield return DataSourceCollectionCacheKey<IFilterBar>();
			yield return DataSourceCollectionCacheKey<IFilterBarItem>();
			// The application-to-filter-bar map is derived from the filter bars, so it must be
			// cleared with them or it would list removed IDs.
			yield return "FilterBarsByApplicationIDMap";
			yield return "FilterBarItemMap";
		}

		/// <summary>
		/// Gets the filter bar with the given ID.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="filterBarID">The filter bar ID.</param>
		/// <returns>The filter bar, or null if not found.</returns>
		public IFilterBar FromID( String dataSourceName, Int64 filterBarID )
		{
			if ( filterBarID <= 0 )
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			return GetFilterBars( dataSourceName ).Find( filterBarID );
		}

		/// <summary>
		/// Gets the filter bar by the specified ID.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="filterBarID">The ID of the filter bar.</param>
		/// <returns>The filter bar.</returns>
		public IFilterBar FromID( ISession session, Int64 filterBarID )
		{
			// The ID and name checks happen in the overload called here; a non-positive ID returns
			// null without a security check.
			IFilterBar fb = FromID( session.DataSourceName, filterBarID );

			// The security check runs only when the bar exists, and a denied bar gives the same
			// null as a missing one.
			if ( (fb != null) && UserSecurityService.AccessAllowedForUserAndTypeAndID( session, ObjectType.FilterBar, filterBarID ) )
			{
				return fb;
			}

			return null;
		}

		/// <summary>
		/// Gets all of the filter bars in the first defined data source.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <returns>A complete collection of cached filter bars.</returns>
		public ICoreObjectList< IFilterBar > GetFilterBars( String dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			return GetDataSourceCache( dataSourceName ).GetFilterBars();
		}

		/// <summary>
		/// Gets all of the filter bars in the first defined data source, filtered down to what the 
		/// current user is allowed to access.
		/// </summary>
		/// <param name="session">The session containing the current user.</param>
		/// <returns>A complete collection of cached filter bars.</returns>
		public ICoreObjectList< IFilterBar > GetFilterBars( ISession session )
		{
			return GetFilterBars( session.DataSourceName, session.User );
		}

		/// <summary>
		/// Gets all of the filter bars in the Data Source, filtered down only to what the user
		/// is allowed to access.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="user">The user to filter to.</param>
		/// <returns>The collection of filter bars the user may access.</returns>
		public ICoreObjectList< IFilterBar > GetFilterBars( String dataSourceName, IUser user )
		{
			ICoreObjectList< IFilterBar > filterBars = GetFilterBars( dataSourceName );
			return UserSecurityService.ExtractSecureCollection( dataSourceName, user, ObjectType.FilterBar, filterBars );
		}

		/// <summary>
		/// Gets all of the filter bars in the Data Source belonging to a particular application.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="applicationID">The application ID containing the filter bars.</param>
		/// <returns>A collection of cached filter bars.</returns>
		public ICoreObjectList< IFilterBar > GetFilterBarsForApplication( String dataSourceName, Int64 applicationID )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			// Unlike the filter bar ID checks, a non-positive application ID throws instead of
			// returning an empty list.
			Guard.VerifyArgumentGreaterThanZero( applicationID, "applicationID" );

			ICoreObjectList<IFilterBar> coreFilterBars = GetFilterBars( dataSourceName );
			List<Int64> filterBarIDs;

			// An application with no map entry gives an empty list rather than an error.
			if ( !getFilterBarsByApplicationIDMap( dataSourceName ).TryGetValue( applicationID, out filterBarIDs ) )
				filterBarIDs = new List<Int64>();

			CoreObjectList<IFilterBar> retVal = new CoreObjectList<IFilterBar>();

			// The result follows the map's ID order, and IDs with no cached bar are skipped, so
			// the map and the collection can briefly disagree without failing.
			foreach ( long filterBarID in filterBarIDs )
			{
				IFilterBar fb = coreFilterBars.Find( filterBarID );
				if ( fb != null )
					retVal.Add( fb );
			}

			return retVal;
		}

		/// <summary>
		/// Gets all of the filter bars in the Data Source belonging to the application, filtered down 
		/// only to what the current user is allowed to access.
		/// </summary>
		/// <param name="session">The session containing the current user.</param>
		/// <param name="applicationID">The ID of the application for the set of filter bars.</param>
		/// <returns>A collection of filter bars the current user may access.</returns>
		public ICoreObjectList< IFilterBar > GetFilterBarsForApplication( ISession session, Int64 applicationID )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			return GetFilterBarsForApplication( session.DataSourceName, session.User, applicationID );
		}

		/// <summary>
		/// Gets all of the filter bars for the Data Source belonging to a particular application, filtered down 
		/// only to what the current user is allowed to access.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source to get filter bars from.</param>
		/// <param name="user">The user to return filter bars for.</param>
		/// <param name="applicationID">The ID of the application for the set of filter bars.</param>
		/// <returns>A collection of filter bars the current user may access.</returns>
		public ICoreObjectList< IFilterBar > GetFilterBarsForApplication( String dataSourceName, IUser user, Int64 applicationID )
		{
			// The application ID is checked first, so an invalid ID throws even when the name or
			// user is also bad.
			Guard.VerifyArgumentGreaterThanZero( applicationID, "applicationID" );
			Guard.StringIsNotNullOrEmpty( dataSourceName, "dataSourceName" );
			Guard.VerifyArgumentNotNull( user, "user" );

			ICoreObjectList< IFilterBar > secureFilterBars = null;
			ICoreObjectList< IFilterBar > filterBars = GetFilterBarsForApplication( dataSourceName, applicationID );
			// Unlike the filter bar item lookup, there is no fallback here; a user denied every
			// bar gets an empty result.
			secureFilterBars = UserSecurityService.ExtractSecureCollection( dataSourceName, user, ObjectType.FilterBar, filterBars );

			return secureFilterBars;
		}

		/// <summary>
		/// The map comes from the private cache interface and is keyed by application ID, with each
		/// entry listing filter bar IDs.
		/// </summary>
		IDictionary< Int64, List< Int64 > > getFilterBarsByApplicationIDMap( String dataSourceName )
		{
			return GetPrivateDataSourceCacheInterface( dataSourceName ).GetFilterBarsByApplicationIDMap();
		}
	}
}
