/*
 * Fills an IndexedList from the application's cached user items, then fetches only the missing IDs
 * through a caller-supplied server function and caches each fetched item. Cached hits are added
 * first, then the server results.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Meldanix.Unity.Extensions
{
    internal static class ListsExtension
    {
        public static void PopulateList<T, TList>(
            this TList listToPopulate,
            Application application,
            ICollection<long> ids,
            Func<ICollection<long>, ICollection<string>, TList> getListFromServer)
            where TList : IndexedList<T>
        {
            // Null or empty ids leave the list untouched and make no server call.
            if (ids == null || ids.Count == 0)
            {
                return;
            }

            List<long> idsToRetrieve;

            MaybePopulateListAndGetIdsToRequest<T, TList>(listToPopulate, application, ids, out idsToRetrieve);

            MaybeMakeRequestAndPopulateResults<T, TList>(listToPopulate, application, idsToRetrieve, getListFromServer);
        }

        private static void MaybePopulateListAndGetIdsToRequest<T, TList>(TList listToPopulate, Application application, ICollection<long> ids, out List<long> idsToRetrieve) where TList : IndexedList<T>
        {
            idsToRetrieve = new List<long>();

            // Example: ids {1, 2, 2, 3} with only 2 cached adds item 2 once and requests [1, 3];
            // repeated IDs are requested once, and a cached item already in the list is not added
            // again.
            foreach (long id in ids)
            {
                T cachedT;

                if (application.TryGetUserItem(id, out cachedT))
                {
                    if (!listToPopulate.Contains(cachedT))
                    {
                        listToPopulate.Add(cachedT);
                    }
                }
                else if (!idsToRetrieve.Contains(id))
                {
                    idsToRetrieve.Add(id);
                }
            }
        }

        private static void MaybeMakeRequestAndPopulateResults<T, TList>(TList listToPopulate, Application application, List<long> idsToRetrieve, Func<ICollection<long>, ICollection<string>, TList> getListFromServer) where TList : IndexedList<T>
        {
            if (idsToRetrieve.Count > 0)
            {
                // The callback receives the missing IDs and null for names, and a null result
                // counts as empty. Fetched items are added without a Contains check and are cached
                // as user items.
                IEnumerable<T> retreived = getListFromServer(idsToRetrieve, null);

                foreach (T item in retreived ?? Enumerable.Empty<T>())
                {
                    application.AddItemToCache(item);
                    listToPopulate.Add(item);
                }
            }
        }
    }
}
