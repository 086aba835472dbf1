using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using System.Threading;

namespace Meldanix.Core
{
    /// <summary>
    /// This class is for internal use only.
    /// 
    /// This keeps a cached collection of users (last write time wins) which can be refreshed periodically.
    /// It also provides a method to search an individual user if they are not found in the collection.
    /// 
    /// Failure modes include inserts into the cache affecting other users, and cleanup of stale data (if the user is no longer in the system).
    /// </summary>
    public class CachedUserGroupInfoProvider
    {
        private string _dataSourceName;
        private UserGroupInfoList _ugiList;
        private object _lock = new object();

        private static DatasourceLoader<CachedUserGroupInfoProvider> _loader = new DatasourceLoader<CachedUserGroupInfoProvider>( load );

        internal CachedUserGroupInfoProvider( string dataSourceName, UserGroupInfoList currentUsers )
        {
            _dataSourceName = dataSourceName;
            init( currentUsers );
        }

        private object SyncLock
        {
            get { return _lock; }
        }

        public UserGroupInfoList AllUserGroups
        {
            get { return _ugiList; }
        }

        private void init( UserGroupInfoList users )
        {
            lock ( SyncLock )
            {
                UserGroupInfoList newList = new UserGroupInfoList();
                newList.AddRange( users );

                // The list is rebuilt and swapped whole, so readers of AllUserGroups never see a
                // partly filled list.
                Interlocked.Exchange( ref _ugiList, newList );
            }
        }

        public UserGroupInfo Find( long id )
        {
            // The lock keeps concurrent misses from each swapping in a list that drops the other's
            // addition; the database lookup runs while the lock is held.
            lock ( SyncLock )
            {
                UserGroupInfo info = _ugiList.Find( id );

                // If we didn't find it, let's try to hit the db directly.
                if ( info == null )
                {
                    UserDataAccess access = new UserDataAccess( _dataSourceName );
                    // A database miss is not cached, so repeated lookups of an absent ID hit the
                    // database every time.
                    info = access.GetUserGroupInfo( id );

                    // If we found it, add it to our cache.
                    if ( info != null )
                    {
                        UserGroupInfoList newList = new UserGroupInfoList();

                        // Add existing users first
                        newList.AddRange( _ugiList );

                        // Then add the new one.
                        newList.Add( info );

                        // Assign the cache to a new list.
                        Interlocked.Exchange( ref _ugiList, newList );
                    }
                }

                return info;
            }
        }

        /// <summary>
        /// Refreshes the user group info stored in cache.
        /// </summary>
        public void Refresh()
        {
            UserDataAccess access = new UserDataAccess( _dataSourceName );
            // The database read happens outside the lock, and init replaces the whole cache,
            // discarding entries added by Find.
            init( access.GetAllUserInfoGroups() );
        }

        /// <summary>
        /// Gets the cached user infos, or loads them from the db if they don't exist.
        /// </summary>
        /// <param name="dataSourceName">The database source to load from.</param>
        /// <returns></returns>
        public static CachedUserGroupInfoProvider GetCachedUserInfoGroups( string dataSourceName )
        {
            return CoreUtility.GetDatasourceCollection<CachedUserGroupInfoProvider>( dataSourceName, _loader, CacheKey.CachedUserGroupInfoProvider );
        }

        /// <summary>
        /// Used as the cache loader: it fetches every user group info for the data source once,
        /// when the cache has no entry.
        /// </summary>
        private static CachedUserGroupInfoProvider load( string dsn )
        {
            UserDataAccess access = new UserDataAccess( dsn );
            return new CachedUserGroupInfoProvider( dsn, access.GetAllUserInfoGroups() );
        }
    }
}
