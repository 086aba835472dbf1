using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	/// <summary>
	/// Defines the caching behavior and low level management of filter bars and filter bar items.
	/// </summary>
	internal class FilterBarItemProvider : ProviderBase, IFilterBarItemProvider
	{
		readonly IFilterBarItemDataAccess _filterBarItemDataAccess;
		readonly ILegacyWorkView _legacyWorkView;

		public FilterBarItemProvider( IDataSourceCacheProvider dataSourceCacheProvider,
										Internal.IUserSecurityService userSecurityService,
										IFilterBarItemDataAccess filterBarItemDataAccess,
										ILegacyWorkView legacyWorkView )
			: base( dataSourceCacheProvider, userSecurityService )
		{
			Guard.VerifyArgumentNotNull( filterBarItemDataAccess, "filterBarItemDataAccess" );
			Guard.VerifyArgumentNotNull( legacyWorkView, "legacyWorkView" );

			_filterBarItemDataAccess = filterBarItemDataAccess;
			_legacyWorkView = legacyWorkView;
		}

		/// <summary>
		/// Gets a set of globally accessible cache keys that should be cleared when clearing 
		/// the entire cache.  We also clear FilterBarItemMap here, because there seems to be 
		/// no way to directly clear its naturally occurring cache keys.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IFilterBarItem>();
			yield return "FilterBarItemMap";
		}

		/// <summary>
		/// Gets the filter bar item with the given ID.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="filterBarItemID">The filter bar item ID.</param>
		/// <returns>The filter bar item, or null if not found.</returns>
		public IFilterBarItem FromID( String dataSourceName, Int64 filterBarItemID )
		{
			// Non-positive IDs return null before the data source name is validated, so a blank
			// name with an ID of 0 is not rejected.
			if ( filterBarItemID <= 0 )
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			// Searches the full cached collection for the data source; no security trimming
			// happens on this overload.
			return GetFilterBarItems( dataSourceName ).Find( filterBarItemID );
		}

		/// <summary>
		/// Gets all of the filter bar items in the Data Source, without filtering and without user settings.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <returns>A complete collection of cached filter bar items.</returns>
		public ICoreObjectList< IFilterBarItem > GetFilterBarItems( String dataSourceName )
		{
			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			return GetDataSourceCache( dataSourceName ).GetFilterBarItems();
		}

		/// <summary>
		/// Gets all of the filter bar items in the Data Source belonging to a particular filter bar.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="filterBarID">The ID of the filter bar to get filter bar items for.</param>
		/// <returns>A collection of cached filter bar items.</returns>
		public ICoreObjectList< IFilterBarItem > GetFilterBarItemsForFilterBar( String dataSourceName, Int64 filterBarID )
		{
			// A non-positive filter bar ID yields an empty list instead of null, so callers can
			// enumerate the result without a null check.
			if ( filterBarID <= 0 )
			{
				return new CoreObjectList< IFilterBarItem >();
			}

			Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
			return GetDataSourceCache( dataSourceName ).GetFilterBarItemsForFilterBar( filterBarID );
		}

		/// <summary>
		/// Gets the filter bar item with the given ID by checking security on data source defined as well as
		/// user defined filter bar items ( if it's not found in the data source's collection ).
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="filterBarItemID">The filter bar item ID.</param>
		/// <returns>The filter bar item, or null if not found.</returns>
		public IFilterBarItem FromID( ISession session, Int64 filterBarItemID )
		{
			// Checked before the session guard, so a null session with a non-positive ID returns
			// null instead of throwing.
			if ( filterBarItemID <= 0 )
			{
				return null;
			}

			Guard.VerifyArgumentNotNull( session, "session" );

			IFilterBarItem fbi = FromID( session.DataSourceName, filterBarItemID );
			if ( fbi != null )
			{
				// Only items found in the data source cache are security-checked; a denied item
				// becomes null and is not looked up among the user's own items.
				if ( !UserSecurityService.AccessAllowedForUserAndTypeAndID( session, ObjectType.FilterBarItem, filterBarItemID ) )
				{
					_legacyWorkView.GetSessionDiagnosticsHelper( session, Fake.SessionLoggingType.FilterBar ).WriteToLog( Fake.LogLevel.Warning, () => String.Format( "Access to FilterBarItem with ID {0} was denied for Current User.", filterBarItemID ) );
					fbi = null;
				}
			}
			else
			{
				// An item missing from the data source cache is looked up only in the current
				// user's own items, which are returned without a security check.
				fbi = GetUserDefinedCache( session.DataSourceName ).GetUserDefinedFilterBarItems( session.User.ID ).Find( filterBarItemID );
			}

			return fbi;
		}

		/// <summary>
		/// Gets all of the filter bar items in the first defined data source, filtered down to what the 
		/// current user is allowed to access.
		/// </summary>
		/// <param name="session">The session containing the current user.</param>
		/// <returns>A complete collection of cached filter bar items.</returns>
		public ICoreObjectList< IFilterBarItem > GetFilterBarItems( ISession session )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			return GetFilterBarItems( session.DataSourceName, session.User );
		}

		/// <summary>
		/// Gets all of the filter bar items in the Data Source, filtered down only to what the user
		/// is allowed to access.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="user">The user to filter to.</param>
		/// <returns>The collection of filter bar items the user may access.</returns>
		public ICoreObjectList< IFilterBarItem > GetFilterBarItems( String dataSourceName, IUser user )
		{
			// Security trimming is applied to the full cached list, so the result holds only items
			// the user may access.
			ICoreObjectList< IFilterBarItem > filterBarItems = GetFilterBarItems( dataSourceName );
			return UserSecurityService.ExtractSecureCollection( dataSourceName, user, ObjectType.FilterBarItem, filterBarItems );
		}

		/// <summary>
		/// Gets the filter bar items in the Data Source for the given filter bar, filtered down 
		/// only to what the user is allowed to access.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="user">The user to filter to.</param>
		/// <param name="filterBarID">The ID of the filter bar to get filter bar items for.</param>
		/// <returns>The collection of filter bar items the user may access.</returns>
		public ICoreObjectList< IFilterBarItem > GetFilterBarItemsForFilterBar( String dataSourceName, IUser user, Int64 filterBarID )
		{
			// A non-positive filter bar ID returns an empty list before the name and user guards
			// run.
			if ( filterBarID <= 0 )
			{
				return new CoreObjectList<IFilterBarItem>();
			}

			Guard.StringIsNotNullOrEmpty( dataSourceName, "dataSourceName" );
			Guard.VerifyArgumentNotNull( user, "user" );

			ICoreObjectList< IFilterBarItem > secureDataSourceFilterBarItems = null;

			ICoreObjectList< IFilterBarItem > filterBarItems = GetFilterBarItemsForFilterBar( dataSourceName, filterBarID );
			secureDataSourceFilterBarItems = UserSecurityService.ExtractSecureCollection( dataSourceName, user, ObjectType.FilterBarItem, filterBarItems );

			// If no items were retrieved from the database ( or the user doesn't have access to any of them ),
			// then default to the user-defined filter bar items
			if ( (secureDataSourceFilterBarItems == null) || (secureDataSourceFilterBarItems.Count == 0) )
			{
				secureDataSourceFilterBarItems = GetUserDefinedFilterBarItems( dataSourceName, user, filterBarID );
			}

			return secureDataSourceFilterBarItems;
		}

		/// <summary>
		/// Gets all of the filter bar items in the Data Source for the given session and filter bar, filtered down 
		/// only to what the current user is allowed to access.
		/// </summary>
		/// <param name="session">The session containing the current user.</param>
		/// <param name="filterBarID">The ID of the filter bar to get filter bar items for.</param>
		/// <returns>The collection of filter bar items the current user may access.</returns>
		public ICoreObjectList< IFilterBarItem > GetFilterBarItemsForFilterBar( ISession session, Int64 filterBarID )
		{
			Guard.VerifyArgumentNotNull( session, "session" );
			return GetFilterBarItemsForFilterBar( session.DataSourceName, session.User, filterBarID );
		}

		/// <summary>
		/// Gets the filter bar items that are not stored in the database for the filter bar specified by id.
		/// </summary>
		/// <param name="session">The session containing the current user.</param>
		/// <param name="forFilterBarID">The id of the filter bar to return the filter bar items for.</param>
		/// <returns>A collection of filter bar items that are not stored in the database.</returns>
		public ICoreObjectList<IFilterBarItem> GetUserDefinedFilterBarItems( ISession session, Int64 forFilterBarID = 0 )
		{
			// No null guard here; a null session fails when its properties are read.
			return GetUserDefinedFilterBarItems( session.DataSourceName, session.User, forFilterBarID );
		}

		/// <summary>
		/// Gets the filter bar items that are not stored in the database for the filter bar specified by id.
		/// </summary>
		/// <param name="dataSourceName">The name of the data source.</param>
		/// <param name="user">The user to filter to.</param>
		/// <param name="forFilterBarID">The id of the filter bar to return the filter bar items for.</param>
		/// <returns>A collection of filter bar items that are not stored in the database.</returns>
		public ICoreObjectList<IFilterBarItem> GetUserDefinedFilterBarItems( String dataSourceName, IUser user, Int64 forFilterBarID = 0 )
		{
			//get user defined filter bar items
			ICoreObjectList<IFilterBarItem> coreFilterBarItems = GetUserDefinedCache( dataSourceName ).GetUserDefinedFilterBarItems( user.ID );

			//filter them down to those for the given filter bar iff a filter bar id is given
			if ( forFilterBarID != 0 )
			{
				// Builds a new list so the cached list for the user is not changed by the filter.
				coreFilterBarItems = new CoreObjectList<IFilterBarItem>( coreFilterBarItems.Where( fbi => fbi.FilterBarID == forFilterBarID ) );
			}

			return coreFilterBarItems;
		}

		/// <summary>
		/// Retrieves a filter bar item by ID from the database and returns the core object list version if it is found.
		/// </summary>
		/// <param name="session">The session containing the current user.</param>
		/// <param name="filterBarItemId">The id of the filter bar item to retrieve.</param>
		/// <returns>The core object for the filter bar item if it is found and the user has security access to it; Otherwise, null.</returns>
		public IFilterBarItem FromIDInDatabase( ISession session, Int64 filterBarItemId )
		{
			// The database lookup only confirms that the item exists; the returned object comes
			// from the cache path with its security check. An item in the database but not yet
			// cached resolves to null.
			IFilterBarItem filterBarItemAddedToTheDatabase = _filterBarItemDataAccess.FromID( session.DataSourceName, filterBarItemId );
			return filterBarItemAddedToTheDatabase == null ? null : FromID( session, filterBarItemId );
		}
	}
}
