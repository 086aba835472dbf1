using Meldanix.Core;
using System;
using System.Collections.Generic;
using System.Text;

namespace Meldanix.Entity
{
    /// <summary>
    /// Container of cache used with ISession object model.
    /// </summary>
    public class SessionData : IDisposable
    {
        /// <summary>
        /// The SessionData instance is stored in the session's own cache under this fixed key, so
        /// there is one per session.
        /// </summary>
        private const CacheKey SessionDataCacheKey = CacheKey.SessionDataEntity;

        private TimeSpan _clientTimeOffset = new TimeSpan(0);
        private CacheMap _cache;
        private bool disposed;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="session">The ISession container.</param>
        public SessionData(ISession session) 
        {
            _cache = new CacheMap();
        }

        /// <summary>
        /// Gets the cache.
        /// </summary>
        public CacheMap Cache 
        { 
            get 
            { 
                return _cache; 
            } 
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public void Clear()
        {
            _cache.Clear();
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes all elements contained in the list.
        /// </summary>
        /// <param name="disposing">If true, cleans up managed AND native code.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    _cache.Dispose();
                }

                disposed = true;
            }
        }

        /// <summary>
        /// Gets the ISession container from an ISession.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        public static SessionData GetSessionData(ISession session)
        {
            SessionData ret = null;
            Session castSession = Utility.BadCast(session);
            // This is a check-then-add with no lock. Two threads on one session can each create a
            // SessionData.
            if (castSession.Cache.TryGetItem(SessionDataCacheKey, out ret) == false)
            {
                ret = new SessionData(session);
                castSession.Cache.AddItem(SessionDataCacheKey, ret);
            }
            return ret;
        }

        /// <summary>
        /// Gets the cache from an ISession.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        public static CacheMap GetCache(ISession session)
        {
            return GetSessionData(Utility.BadCast(session)).Cache;
        }

        /// <summary>
        /// Gets the string value for the given key, returning null if the key is not found.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static string GetString(ISession session, string key)
        {
            object tmpData = GetObject(session, key);

            if (tmpData != null)
            {
                return tmpData.ToString();
            }

            return null;
        }

        /// <summary>
        /// Gets the object value for the given key.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static object GetObject(ISession session, string key)
        {
            object item = null;
            GetCache(session).TryGetValue(key, out item);
            return item;
        }

        /// <summary>
        /// Saves the item.
        /// </summary>
        /// <param name="session">Current session.</param>
        /// <param name="key">Save By Key</param>
        /// <param name="item">Item to save from cache.</param>
        public static void SaveItem(ISession session, string key, object item)
        {
            // We'd like to throw an exception here if the key already exists, but it's possible for a race condition to occur where two separate threads on the
            // same session need to check the same key.  
            GetCache(session)[key] = item;
        }

        /// <summary>
        /// Gets the difference in time between the client (this) and the server (other).
        /// </summary>
        /// <value>The client time offset.</value>
        public TimeSpan ClientTimeOffset
        {
            get
            {
                return this._clientTimeOffset;
            }
            set
            {
                this._clientTimeOffset = value;
            }
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        /// <param name="session">Session where cache will be cleared from.</param>
        public static void Clear(ISession session)
        {
            GetCache(session).Clear();
        }

        /// <summary>
        /// Remove item from cache
        /// </summary>
        /// <param name="session">Session where cache will be cleared from.</param>
        /// <param name="key">Key to item in the cache we want to remove.</param>
        public static void Clear(ISession session, string key)
        {
            GetCache(session).Remove(key);
        }

        /// <summary>
        /// Gets the usersGroupList string for the session user by looking at the user object retrieved from that session.
        /// </summary>
        /// <param name="session">Session to retrieve data from.</param>
        /// <returns>Comma Delimited sets of group ids.</returns>
        public static string GetUsersGroupList(ISession session)
        {
            CacheMap cache = GetCache(session);
            var groupList = "";
            // The list is wrapped in parentheses for SQL IN use. A user with no groups gets "(0)";
            // groups 3 and 7 give "(3,7)".
            cache.TryGetValue("UserGroupList", out groupList);
            // Only a null value means not cached. This relies on TryGetValue setting the value to
            // null on a miss, since it starts as "".
            if (groupList == null)
            {
                bool bFirst = true;
                StringBuilder sb = new StringBuilder("(");
                foreach (long userId in GetUsersGroupIDList(session))
                {
                    if (bFirst)
                    {
                        bFirst = false;
                    }
                    else
                    {
                        sb.Append(",");
                    }
                    sb.Append(userId.ToString());
                }
                if (bFirst)
                {
                    sb.Append("0");
                }
                sb.Append(')');
                groupList = sb.ToString();
                cache["UserGroupList"] = groupList;
            }
            return groupList;
        }

        /// <summary>
        /// Gets the usersGroupList for the session user by looking at the user object retrieved from that session.
        /// </summary>
        /// <param name="session">Session to retrieve data from.</param>
        /// <returns>List of group ids user belongs to.</returns>
        public static List<long> GetUsersGroupIDList(ISession session)
        {
            CacheMap cache = GetCache(session);
            var groupIdList = (List<long>)null;
            cache.TryGetValue("UserGroupIDList", out groupIdList);
            if (groupIdList == null)
            {
                groupIdList = new List<long>();
                foreach (IUserGroup userGroup in session.User.UserGroups)
                {
                    groupIdList.Add(userGroup.ID);
                }
                // The ID list is cached for the session, so later changes to the user's groups are
                // not seen until the cache is cleared.
                cache["UserGroupIDList"] = groupIdList;
            }
            return groupIdList;
        }

        /// <summary>
        /// Creates and returns the comma delimited list of secure IDs for the entity type passed in for the current user.
        /// </summary>
        /// <param name="session">Session to retrieve user's secure ids list.</param>
        /// <param name="type">Type to retrieve secure id list for.</param>
        /// <returns>Returns comma seperated list of secure ids.</returns>
        public static string GetUsersSecureIDList(ISession session, EntityType type)
        {
            string ids = string.Empty;
            string cacheKey = type.Name + ".SecureIDs";
            ids = GetString(session, cacheKey);

            if (ids == null)
            {
                EntityType securityType = type.SecurityType;
                if (securityType == null)
                {
                    throw new Exception("Specified entity type does NOT have a security type specified: " + type.Name);
                }
                Query query = type.Repository.CreateQuery(session, securityType);
                EntityField field = securityType.Fields.Find("entitytypenum");
                // Results are filtered by entity type only when the security type has an
                // "entitytypenum" field.
                if (field != null)
                {
                    query.AddConstraint("entitytypenum", type.ID);
                }
                // The query fills ids by reference and returns the rights map. Both are cached so
                // the map lookup below can be served by this call.
                Dictionary<long, long> idMacp = query.ExecuteForSecureIDs(ref ids);
                SaveItem(session, cacheKey, ids);
                if (idMacp == null)
                {
                    // An empty string is stored in place of a missing map so the key exists and
                    // later lookups do not run the query again. GetUsersRightsMap then returns
                    // null for it.
                    SaveItem(session, type.Name + ".SecurityMap", "");
                }
                else
                {
                    SaveItem(session, type.Name + ".SecurityMap", idMacp);
                }
            }
            return ids;
        }

        /// <summary>
        /// Creates and returns the comma delimited list of secure IDs for the entity type passed in for the current user.
        /// </summary>
        /// <param name="session">Session to retrieve user's secure ids list.</param>
        /// <param name="typeName">Type name to retrieve secure id list for.</param>
        /// <returns>Returns comma seperated list of secure ids.</returns>
        public static string GetUsersSecureIDList(ISession session, string typeName)
        {
            TypeRepository repo = TypeRepository.GetRepository(session.DataSourceName);
            return GetUsersSecureIDList(session, repo.GetType(typeName));
        }

        /// <summary>
        /// Returns the users rights map for the passed in entity type and the current user
        /// </summary>
        /// <param name="session">Session to retrieve the user's rights map.</param>
        /// <param name="type">Type to retrieve security map for current user and session.</param>
        /// <returns>Returns dictionary of ids and the users rights for that id mapping.</returns>
        public static Dictionary<long, long> GetUsersRightsMap(ISession session, EntityType type)
        {
            var cacheKey = type.Name + ".SecurityMap";
            object userRightsMap = GetObject(session, cacheKey);
            if (userRightsMap == null)
            {
                // Building the secure ID list also stores the map, so the map is read again after
                // the call.
                GetUsersSecureIDList(session, type);
                userRightsMap = GetObject(session, cacheKey);
                if (userRightsMap == null)
                {
                    throw new Exception(string.Format("Unable to get or create rights map for type \"{0}\"", type.Name));
                }
            }
            // An empty-string placeholder is not a dictionary, so null is returned for it.
            return (userRightsMap as Dictionary<long, long>);
        }

        /// <summary>
        /// Gets the users rights for the object ID passed in based on the entity type.
        /// </summary>
        /// <param name="session">Session to retrieve user's rights id to user right mapping.</param>
        /// <param name="type">Entity Type</param>
        /// <param name="id">ID of the object to look up in the users rights map to retrieve the user's rights.</param>
        /// <returns>Returns the user rights.</returns>
        public static long GetUsersRightsForID(ISession session, EntityType type, long id)
        {
            var rights = 0L;
            var userRightsMap = GetUsersRightsMap(session, type);

            if (userRightsMap != null)
            {
                // IDs missing from the map, or a null map, give rights of 0.
                userRightsMap.TryGetValue(id, out rights);
            }

            return rights;
        }

        /// <summary>
        /// Gets the time offset between the HxAnywhere client machine and the server
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        public static TimeSpan GetClientTimeOffset(ISession session)
        {
            SessionData sessionData = GetSessionData(session);
            return sessionData.ClientTimeOffset;
        }

        /// <summary>
        /// Sets the HxAnywhere client machine time offset for this server thread
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="delta">The delta.</param>
        public static void SetClientTimeOffset(ISession session, TimeSpan delta)
        {
            SessionData sessionData = GetSessionData(session);
            sessionData.ClientTimeOffset = delta;
        }
    }
}
