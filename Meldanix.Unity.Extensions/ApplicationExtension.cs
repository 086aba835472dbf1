/*
 * Caches lists of items per element type for an Application in two stores. The private session
 * cache holds one ItemsContainer<T> per type, with user and global items, under a key built from
 * the type's short name. GetContainer creates an empty container on the first write. Whole list
 * objects can also go into the static cache under that key or its Global and Excluded variants,
 * but only while static caching is enabled, and always under the shared static cache lock. Lookups
 * return false, with the out value left at its default, when the type has no container or entry
 * yet.
 */
using System.Collections.Generic;

namespace Meldanix.Unity.Extensions
{
    internal static class ApplicationExtension
    {
        /// <summary>
        /// Stores the list in this type's container as its global list (the true flag), creating
        /// the container if there is none.
        /// </summary>
        internal static void AddGlobalListToCache<T>(this Application application, IList<T> globalList)
        {
            var container = GetContainer<T>(application);
            container.AddList(globalList, true);
        }

        /// <summary>
        /// Stores both lists in one call on the same container, so user and global items are filled
        /// together.
        /// </summary>
        internal static void AddListsToCache<T>(this Application application, IList<T> userList, IList<T> globalList)
        {
            var container = GetContainer<T>(application);
            container.AddLists(userList, globalList);
        }
        
        /// <summary>
        /// Stores the list object as is, with no typed container. The excluded-IDs key is built
        /// from the normal key even when useGlobalKey is true, so for ChartDataField the list goes
        /// to GlobalChartDataFieldList but the IDs go to ExcludedChartDataFieldList.
        /// </summary>
        internal static void AddListToStaticCache<T>(this Application application, object eList, object excludedIDs = null, bool useGlobalKey = false)
        {
            string key = useGlobalKey ? getGlobalKey<T>() : getkey<T>();
            string excludedIDsKey = getExcludedIDsKey<T>();
            // With static caching disabled nothing is stored and no lock is taken.
            if (application.StaticCacheManager.StaticCachingEnabled)
            {
                lock (StaticCacheManager.StaticCacheLock)
                {
                    application.StaticCacheManager.StaticCache[key] = eList;
                    // A null excludedIDs leaves any earlier excluded entry in place.
                    if (excludedIDs != null)
                    {
                        application.StaticCacheManager.StaticCache[excludedIDsKey] = excludedIDs;
                    }
                }
            }
        }

        internal static void AddListToStaticCache(this Application application, string key, object eList)
        {
            if (application.StaticCacheManager.StaticCachingEnabled)
            {
                lock (StaticCacheManager.StaticCacheLock)
                {
                    application.StaticCacheManager.StaticCache[key] = eList;
                }
            }
        }

        /// <summary>
        /// A null item is ignored, so no container is created for it.
        /// </summary>
        internal static void AddItemToCache<T>(this Application application, T item, bool isGlobal)
        {
            if (item != null)
            {
                var container = GetContainer<T>(application);
                container.AddItem(item, isGlobal);
            }
        }

        /// <summary>
        /// Items added through this overload go in as user items, not global ones.
        /// </summary>
        internal static void AddItemToCache<T>(this Application application, T item)
        {
            AddItemToCache(application, item, false);
        }

        private static void AddToPrivateSessionCache(string key, Application application, object dictionary)
        {
            // lock on the cache because we don't want the expiring cache clear
            // to remove all the objects from the cache while we're adding this one
            lock (application.PrivateSessionCache.SyncRoot)
            {
                application.PrivateSessionCache[key] = dictionary;
            }
        }

        internal static void AddUserListToCache<T>(this Application application, IList<T> userList)
        {
            var container = GetContainer<T>(application);
            container.AddList(userList, false);
        }

        /// <summary>
        /// Empties this type's container in place; when there is none, nothing happens and no
        /// container is created.
        /// </summary>
        internal static void ClearCachedList<T>(this Application application)
        {
            string key = getkey<T>();
            object dictionary;

            if (TryGetPrivateSessionCacheDictionary(application, key, out dictionary))
            {
                ((ItemsContainer<T>)dictionary).Clear();
            }
        }

        /// <summary>
        /// Drops the normal list and its excluded IDs, then the global list, each only where
        /// present.
        /// </summary>
        internal static void RemoveListFromStaticCache<T>(this Application application)
        {
            RemoveListFromStaticCache(application, getkey<T>(), getExcludedIDsKey<T>());
            RemoveListFromStaticCache(application, getGlobalKey<T>(), null);
        }

        internal static void RemoveListFromStaticCache(this Application application, string key, string excludedIDsKey = null)
        {
            if (application.StaticCacheManager.StaticCachingEnabled)
            {
                lock (StaticCacheManager.StaticCacheLock)
                {
                    // The excluded entry is removed only when the main key exists, so an excluded
                    // entry stored without its list stays.
                    if (application.StaticCacheManager.StaticCache.ContainsKey(key))
                    {
                        application.StaticCacheManager.StaticCache.RemoveItem(key);
                        if (excludedIDsKey != null)
                            application.StaticCacheManager.StaticCache.RemoveItem(excludedIDsKey);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when T has no container, else the container's own removal result. The
        /// lookups below all cast the stored object to ItemsContainer&lt;T&gt; or
        /// IItemsContainer&lt;T&gt;, so an object of another type under the same key makes the cast
        /// throw.
        /// </summary>
        internal static bool RemoveItem<T>(this Application application, T item)
        {
            object dictionary;

            return TryGetPrivateSessionCacheDictionary(application, getkey<T>(), out dictionary) &&
                   ((ItemsContainer<T>)dictionary).RemoveItem(item);
        }

        internal static bool TryGetGlobalItem<T>(this Application application, string name, out T item)
        {
            string key = getkey<T>();
            item = default(T);
            object dictionary = null;

            return TryGetPrivateSessionCacheDictionary(application, key, out dictionary) &&
                   ((ItemsContainer<T>)dictionary).TryGetGlobalItem(name, out item);
        }

        internal static bool TryGetGlobalItem<T>(this Application application, long id, out T item)
        {
            string key = getkey<T>();
            item = default(T);
            object dictionary = null;

            return TryGetPrivateSessionCacheDictionary(application, key, out dictionary) &&
                   ((ItemsContainer<T>)dictionary).TryGetGlobalItem(id, out item);
        }

        /// <summary>
        /// User lookups go through the IItemsContainer&lt;T&gt; interface, while global lookups use
        /// members of ItemsContainer&lt;T&gt; itself.
        /// </summary>
        internal static bool TryGetUserItem<T>(this Application application, long id, out T item)
        {
            string key = getkey<T>();
            item = default(T);
            object dictionary = null;

            return TryGetPrivateSessionCacheDictionary(application, key, out dictionary) &&
                   ((IItemsContainer<T>)dictionary).TryGetItem(id, out item);
        }

        internal static bool TryGetUserItem<T>(this Application application, string name, out T item)
        {
            string key = getkey<T>();
            item = default(T);
            object dictionary = null;

            return TryGetPrivateSessionCacheDictionary(application, key, out dictionary) &&
                   ((IItemsContainer<T>)dictionary).TryGetItem(name, out item);
        }

        internal static bool TryGetGlobalList<T>(this Application application, out IList<T> list)
        {
            string key = getkey<T>();
            list = null;
            object dictionary;

            return TryGetPrivateSessionCacheDictionary(application, key, out dictionary) &&
                   ((ItemsContainer<T>)dictionary).TryGetGlobalList(out list);
        }

        /// <summary>
        /// Returns true only when both the list and its excluded IDs are found; the &amp;&amp;
        /// skips the excluded lookup when the list is missing.
        /// </summary>
        internal static bool TryGetListFromStaticCache<T>(this Application application, out object eList, out object excludedIDs)
        {
            bool rvalue = false;
            string key = getkey<T>();
            string excludedIDsKey = getExcludedIDsKey<T>();
            eList = null;
            excludedIDs = null;

            if (application.StaticCacheManager.StaticCachingEnabled)
            {
                lock (StaticCacheManager.StaticCacheLock)
                {
                    rvalue = application.StaticCacheManager.StaticCache.TryGetItem(key, out eList)
                             && application.StaticCacheManager.StaticCache.TryGetItem(excludedIDsKey, out excludedIDs);
                }
            }
            return rvalue;
        }

        /// <summary>
        /// Passes the chosen key to the string overload, which does the enabled check and the
        /// locking.
        /// </summary>
        internal static bool TryGetListFromStaticCache<T>(this Application application, out object eList, bool useGlobalKey = false)
        {
            string key = useGlobalKey ? getGlobalKey<T>() : getkey<T>();
            return application.TryGetListFromStaticCache(key, out eList);
        }

        /// <summary>
        /// Returns false with a null eList when static caching is disabled.
        /// </summary>
        internal static bool TryGetListFromStaticCache(this Application application, string key, out object eList)
        {
            bool rvalue = false;
            eList = null;

            if (application.StaticCacheManager.StaticCachingEnabled)
            {
                lock (StaticCacheManager.StaticCacheLock)
                {
                    rvalue = application.StaticCacheManager.StaticCache.TryGetItem(key, out eList);
                }
            }

            return rvalue;
        }

        internal static bool TryGetUserList<T>(this Application application, out IList<T> list)
        {
            string key = getkey<T>();
            list = null;
            object dictionary;

            return TryGetPrivateSessionCacheDictionary(application, key, out dictionary) &&
                   ((IItemsContainer<T>)dictionary).TryGetList(out list);
        }

        /// <summary>
        /// Every add method reaches the container through here, so the first write for a type
        /// creates an empty container and stores it in the private session cache.
        /// </summary>
        private static ItemsContainer<T> GetContainer<T>(Application application)
        {
            string key = getkey<T>();
            ItemsContainer<T> container;
            object dictionary;

            if (!TryGetPrivateSessionCacheDictionary(application, key, out dictionary))
            {
                container = new ItemsContainer<T>();
                AddToPrivateSessionCache(key, application, container);
            }
            else
            {
                container = (ItemsContainer<T>)dictionary;
            }

            return container;
        }

        /// <summary>
        /// For a type named Keyword this gives ExcludedKeywordList.
        /// </summary>
        private static string getExcludedIDsKey<T>()
        {
            string key = getkey<T>();
            return "Excluded" + key;
        }


        private static string getGlobalKey<T>()
        {
            string key = getkey<T>();
            return "Global" + key;

        }
        /// <summary>
        /// Base key for every cache entry of T: the short type name plus List, e.g. ChartDataField
        /// gives ChartDataFieldList. Only the short name is used, with no namespace.
        /// </summary>
        private static string getkey<T>()
        {
            return typeof(T).Name + "List";
        }

        /// <summary>
        /// Every private session cache read in this class goes through this one lookup.
        /// </summary>
        private static bool TryGetPrivateSessionCacheDictionary(Application application, string key, out object dictionary)
        {
            dictionary = null;

            return application.PrivateSessionCache.TryGetItem(key, out dictionary);
        }
    }
}
