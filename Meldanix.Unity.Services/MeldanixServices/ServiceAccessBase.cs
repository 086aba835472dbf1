/*
 * Base for the service-access classes: it holds the Application and the UnityServiceClient, and
 * supplies list-fetching helpers that check a cache before executing a request. The static cache
 * holds the raw ElementList, keyed by item type T, optionally together with a pipe-separated
 * string of excluded IDs. Every cache hit is therefore deserialized again into a fresh list. The
 * global-list variants split one full list in two: items the user may see, found by filtering out
 * the excluded IDs, and the unfiltered global list. GetListNoStaticCache instead stores the
 * deserialized list itself in the private session cache.
 */
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services.MeldanixServices.Formatters;
using Meldanix.Unity.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal abstract class ServiceAccessBase
    {
        /// <summary>
        /// Set once in the constructor. It is public so that code outside the derived classes can
        /// reach the same client.
        /// </summary>
        public UnityServiceClient ServiceClient { get; }

        protected Application Application { get; set; }

        protected ServiceAccessBase(Application application, UnityServiceClient serviceClient)
        {
            this.Application = application;
            this.ServiceClient = serviceClient;
        }

        /// <summary>
        /// Shorthand for the provider overload below with the "Unity" provider.
        /// </summary>
        protected TList GetList<T, TList>(string serviceMethod, IElementListDeserializer<T, TList> deserializer, bool useGlobalKey = false) where T : UnityObject where TList : IndexedList<T>
        {
            return GetList("Unity", serviceMethod, deserializer, useGlobalKey);
        }

        /// <summary>
        /// On a cache miss, this fetches "list" from the server and stores the raw list, with no
        /// excluded IDs, under T's key. The key is global when useGlobalKey is set. Both branches
        /// run the same deserializer, so a hit and a miss yield equivalent lists.
        /// </summary>
        protected TList GetList<T, TList>(string serviceProvider, string serviceMethod, IElementListDeserializer<T, TList> deserializer, bool useGlobalKey = false) where T : UnityObject where TList : IndexedList<T>
        {
            // First, check the cache.
            object cacheItem = null;
            if (!this.Application.TryGetListFromStaticCache<T>(out cacheItem, useGlobalKey))
            {
                // Build the request.
                Types.Request request = this.ServiceClient.CreateRequest(serviceProvider, serviceMethod);

                // Parse the response.
                Types.Response response = this.ServiceClient.Execute(request);
                Types.ElementList list = response.Parameters.AccessList("list") as Types.ElementList;
                // The raw list is cached before it is deserialized. If deserialization throws, the
                // entry stays in the cache.
                this.Application.AddListToStaticCache<T>(list, null, useGlobalKey);

                return deserializer.DeserializeList(list);
            }
            else
            {
                return deserializer.DeserializeList((Types.ElementList)cacheItem);
            }
        }

        /// <summary>
        /// Returns only the items the user may see, and hands back the unfiltered list through
        /// globalList. The cache lookup here also returns the excluded-ID string that was saved
        /// with the list.
        /// </summary>
        protected TList GetList<T, TList>(string serviceMethod, IElementListDeserializer<T, TList> deserializer, out TList globalList)
            where T : UnityObject, IIndexedByID
            where TList : IndexedList<T>
        {
            // First, check the cache.
            object cacheItem = null;
            object excludedIDs = null;
            if (!this.Application.TryGetListFromStaticCache<T>(out cacheItem, out excludedIDs))
            {
                // Cache is not there. So we'll need to hit on the server and update the cache.
                return this.GetListFromServer(serviceMethod, out globalList, deserializer);
            }
            else
            {
                var item = deserializer.DeserializeList(cacheItem as Types.ElementList);
                var list = FilterGlobalList<T, TList>(item, excludedIDs as string, deserializer);
                // item is already a TList, so globalList is the same object that was filtered, not
                // a copy.
                globalList = item as TList;
                return list;
            }
        }

        /// <summary>
        /// Splits ID and name lookups into matches from the user's visible list (the return value)
        /// and matches found only in the global list (globalList). globalList starts empty so it is
        /// assigned even on the early return. When TryAddIdsOrNames fails, the result is null,
        /// because TList is a class.
        /// </summary>
        protected TList GetPartialList<T, TList>(string serviceMethod, ICollection<long> ids, ICollection<string> names, IElementListDeserializer<T, TList> deserializer, out TList globalList)
            where T : UnityObject, IIndexedByID
            where TList : SearchableIndexedList<T>
        {
            globalList = deserializer.CreateItemList();

            Types.Request request = this.ServiceClient.CreateRequest(serviceMethod);
            if (!request.TryAddIdsOrNames(ids, names))
            {
                return default(TList);
            }

            // First, check the cache.
            object cacheItem = null;
            object excludedIDs = null;
            TList prefilteredList = default(TList);
            // The request has already been built, but it is executed only on a cache miss. A hit
            // filters the cached list and matches locally.
            if (this.Application.TryGetListFromStaticCache<T>(out cacheItem, out excludedIDs))
            {
                // Copy that cached item over to the modifiable ElementList.
                var item = deserializer.DeserializeList(cacheItem as Types.ElementList);
                var list = FilterGlobalList<T, TList>(item, excludedIDs as string, deserializer);

                prefilteredList = this.GetPartialListByIdsAndNames(ids, names, list, item, deserializer, out globalList);
                return prefilteredList;
            }
            else
            {
                // Parse the response.
                Types.Response response = this.ServiceClient.Execute(request);

                // On a miss the server does the split. Each key is optional: a missing "items"
                // leaves the result null, and a missing "globalItems" keeps the empty globalList.
                if (response.Parameters.Values.Contains("items"))
                {
                    Types.ElementList objectList = (Types.ElementList)response.Parameters.AccessList("items");
                    prefilteredList = deserializer.DeserializeList(objectList);
                }

                if (response.Parameters.Values.Contains("globalItems"))
                {
                    Types.ElementList objectList = (Types.ElementList)response.Parameters.AccessList("globalItems");
                    globalList = deserializer.DeserializeList(objectList);
                }
                return prefilteredList;
            }
        }

        /// <summary>
        /// Builds the request on the default provider and defers to the private overload.
        /// </summary>
        protected TList GetPartialList<T, TList>(string serviceMethod, ICollection<long> ids, ICollection<string> names, IElementListDeserializer<T, TList> deserializer)
            where T : UnityObject, IIndexedByID
            where TList : IndexedList<T>
        {
            Types.Request request = this.ServiceClient.CreateRequest(serviceMethod);
            return this.GetPartialList(request, ids, names, deserializer);
        }

        /// <summary>
        /// Same as above but on the given provider.
        /// </summary>
        protected TList GetPartialList<T, TList>(string serviceProvider, string serviceMethod, ICollection<long> ids, ICollection<string> names, IElementListDeserializer<T, TList> deserializer)
            where T : UnityObject, IIndexedByID
            where TList : IndexedList<T>
        {
            Types.Request request = this.ServiceClient.CreateRequest(serviceProvider, serviceMethod);
            return this.GetPartialList(request, ids, names, deserializer);
        }

        /// <summary>
        /// Same flow as the global-list overload, minus the global split. The cache is read with
        /// the non-global key, and a cached list is matched as is, with no excluded-ID filtering.
        /// </summary>
        private TList GetPartialList<T, TList>(Types.Request request, ICollection<long> ids, ICollection<string> names, IElementListDeserializer<T, TList> deserializer)
            where T : UnityObject, IIndexedByID
            where TList : IndexedList<T>
        {
            if (!request.TryAddIdsOrNames(ids, names))
            {
                return default(TList);
            }

            // First, check the cache.
            object cacheItem = null;
            TList prefilteredList = default(TList);
            // A hit answers from the cache and never executes the request, even though IDs and
            // names were already added to it.
            if (this.Application.TryGetListFromStaticCache<T>(out cacheItem, false))
            {
                // Copy that cached item over to the modifiable ElementList.
                var item = deserializer.DeserializeList(cacheItem as Types.ElementList);
                prefilteredList = this.GetPartialListByIdsAndNames(ids, names, item, deserializer);
            }
            else
            {
                // Parse the response.
                Types.Response response = this.ServiceClient.Execute(request);

                if (response.Parameters.Values.Contains("items"))
                {
                    Types.ElementList objectList = (Types.ElementList)response.Parameters.AccessList("items");
                    prefilteredList = deserializer.DeserializeList(objectList);
                }
            }

            return prefilteredList;
        }

        /// <summary>
        /// Takes serviceMethod before serviceProvider, the reverse of GetList. The entry key is
        /// TList's type name, such as "ScanQueueList", so two methods returning the same list type
        /// share one entry. The deserialized list itself is cached and returned by reference on
        /// every later hit.
        /// </summary>
        protected TList GetListNoStaticCache<T, TList>(string serviceMethod, string serviceProvider, IElementListDeserializer<T, TList> deserializer)
            where T : UnityObject
            where TList : IndexedList<T>
        {
            object cacheItem;
            var typename = typeof(TList).Name;

            if (!this.Application.PrivateSessionCache.TryGetItem(typename, out cacheItem))
            {
                // Build the request.
                Types.Request request = this.ServiceClient.CreateRequest(serviceProvider, serviceMethod);

                // Parse the response.
                Types.Response response = this.ServiceClient.Execute(request);
                Types.ElementList list = response.Parameters.AccessList("list") as Types.ElementList;
                cacheItem = deserializer.DeserializeList(list);

                // Don't use extension method as the private cache has no size limit
                this.Application.PrivateSessionCache[typename] = cacheItem;
            }

            // A cached object that is not a TList comes back as null through the as cast.
            return cacheItem as TList;
        }

        /// <summary>
        /// Builds a new list holding the items of globalList whose ID is not excluded, in their
        /// original order. For example, "4|9|4" becomes the set {4, 9}, and items 4 and 9 are
        /// dropped. A null or empty string keeps every item. A piece that is not a number makes
        /// Convert.ToInt64 throw.
        /// </summary>
        private static TList FilterGlobalList<T, TList>(TList globalList, string excludedIDs, IElementListDeserializer<T, TList> deserializer)
            where T : UnityObject, IIndexedByID
            where TList : IndexedList<T>
        {
            var list = deserializer.CreateItemList();

            // Convert the excludedIDs string to a dictionary that does not allow
            // duplicate keys.
            var excludedIDHash = new Dictionary<long, bool>();
            if (!string.IsNullOrEmpty(excludedIDs))
            {
                foreach (string id in excludedIDs.Split('|'))
                {
                    long ID = Convert.ToInt64(id);
                    if (!excludedIDHash.ContainsKey(ID))
                    {
                        excludedIDHash.Add(ID, false);
                    }
                }
            }

            foreach (T item in globalList)
            {
                if (!excludedIDHash.ContainsKey(item.ID))
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>
        /// Returns the raw "list" element with no caching and no deserialization. The result is
        /// null when the key is missing or is not an ElementList.
        /// </summary>
        internal Types.ElementList GetListNoCache(string serviceMethod, string serviceProvider)
        {
            Types.Request request = this.ServiceClient.CreateRequest(serviceProvider, serviceMethod);
            Types.Response response = this.ServiceClient.Execute(request);

            return response.Parameters.AccessList("list") as Types.ElementList;
        }

        /// <summary>
        /// Fetches the full list on the default provider and returns the user-visible part. The raw
        /// list and its excluded IDs go into the static cache under the non-global key, so later
        /// calls can filter without the server.
        /// </summary>
        private TList GetListFromServer<T, TList>(string serviceMethod, out TList globalList, IElementListDeserializer<T, TList> deserializer) where T : UnityObject, IIndexedByID where TList : IndexedList<T>
        {
            // Build the request.
            Types.Request request = this.ServiceClient.CreateRequest(serviceMethod);

            // Parse the response.
            Types.Response response = this.ServiceClient.Execute(request);
            Types.ElementList list = response.Parameters.AccessList("list") as Types.ElementList;
            globalList = deserializer.DeserializeList(list);
            // A missing or non-string "excludedIDs" value gives null, which FilterGlobalList
            // treats as excluding nothing.
            string excludedIDs = response.Parameters.Values["excludedIDs"] as string;

            // Update the Static Cache before returning the list.
            this.Application.AddListToStaticCache<T>(list, excludedIDs, false);
            return FilterGlobalList<T, TList>(globalList, excludedIDs, deserializer);
        }

        /// <summary>
        /// Null ids or names count as empty. Each key is looked up in userList first. If it is not
        /// found there, it is looked up in globalList, and a match goes to matchedGlobalList. For
        /// ids {5, 8}, where the user list holds 5 and only the global list holds 8, the result is
        /// [5] and matchedGlobalList is [8]. An item asked for twice, or by both ID and name, is
        /// added twice.
        /// </summary>
        private TList GetPartialListByIdsAndNames<T, TList>(ICollection<long> ids, ICollection<string> names, TList userList, TList globalList, IElementListDeserializer<T, TList> deserializer, out TList matchedGlobalList)
            where T : UnityObject, IIndexedByID
            where TList : SearchableIndexedList<T>
        {
            TList list = deserializer.CreateItemList();
            matchedGlobalList = deserializer.CreateItemList();
            T item;

            foreach (long id in ids ?? Enumerable.Empty<long>())
            {
                item = userList.Find(id);
                if (item != null)
                {
                    list.Add(item);
                    continue;
                }

                item = globalList.Find(id);
                if (item != null)
                {
                    matchedGlobalList.Add(item);
                }
            }

            foreach (string name in names ?? Enumerable.Empty<string>())
            {
                item = userList.Find(name);
                if (item != null)
                {
                    list.Add(item);
                    continue;
                }

                item = globalList.Find(name);
                if (item != null)
                {
                    matchedGlobalList.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// Matches IDs and then names against userList only, calling Find through whichever
        /// searchable list type userList turns out to be. Null ids or names count as empty, and
        /// repeated keys add the item again.
        /// </summary>
        private TList GetPartialListByIdsAndNames<T, TList>(ICollection<long> ids, ICollection<string> names, IndexedList<T> userList, IElementListDeserializer<T, TList> deserializer)
            where T : UnityObject, IIndexedByID
            where TList : IndexedList<T>
        {
            TList list = deserializer.CreateItemList();
            T item = default(T);

            foreach (long id in ids ?? Enumerable.Empty<long>())
            {
                // Every class that implements IndexedList implements a class
                // that derives from SearchableIndexedList.
                if (userList is SearchableIndexedList<T>)
                {
                    item = (userList as SearchableIndexedList<T>).Find(id);
                }
                else if (userList is NameOnlySearchableIndexedList<T>)
                {
                    item = (userList as NameOnlySearchableIndexedList<T>).Find(id);
                }

                if (item != null)
                {
                    list.Add(item);
                }
            }
            foreach (string name in names ?? Enumerable.Empty<string>())
            {
                if (userList is SearchableIndexedList<T>)
                {
                    item = (userList as SearchableIndexedList<T>).Find(name);
                }
                else if (userList is NameOnlySearchableIndexedList<T>)
                {
                    item = (userList as NameOnlySearchableIndexedList<T>).Find(name);
                }

                if (item != null)
                {
                    list.Add(item);
                }
            }
            return list;
        }
    }
}
