/*
 * Serves item list entries from a data access layer, either as the full list or filtered in memory
 * by list type, class and application. The filtered overload walks the full list and keeps one
 * pass/fail flag per entry, which each later filter check can overwrite. Application filtering
 * matches each entry's class ID against the application's class list. FromID searches the full
 * list, while the recently viewed and favorite lookups go straight to data access with a fixed
 * list type.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.InterfaceServices.Providers
{
    internal class ItemListEntryProvider : ProviderBase, IItemListEntryProvider
    {
        private readonly IItemListEntryDataAccess _itemListEntryDataAccess;
        private readonly IApplicationProvider _applicationProvider;

        public ItemListEntryProvider(
            IDataSourceCacheProviderPrivate dataSourceCacheProvider,
            IItemListEntryDataAccess itemListEntryDataAccess,
            IApplicationProvider applicationProvider)
            : base(dataSourceCacheProvider)
        {
            // Null dependencies fail here, so the other methods use the fields without checking
            // them.
            Guard.VerifyArgumentNotNull(itemListEntryDataAccess, nameof(itemListEntryDataAccess));
            Guard.VerifyArgumentNotNull(applicationProvider, nameof(applicationProvider));
            _itemListEntryDataAccess = itemListEntryDataAccess;
            _applicationProvider = applicationProvider;
        }

        protected override IEnumerable<string> CacheKeysToClear()
        {
            // This is the only key reported, the collection key for item list entries.
            yield return DataSourceCollectionCacheKey<IItemListEntry>();
        }

        public ICoreObjectList<IItemListEntry> GetItemListEntries(ISession session)
        {
            return _itemListEntryDataAccess.GetItemListEntries(session);
        }

        /// <summary>
        /// A value of 0 turns off the listType, classID or appID filter. classID takes precedence
        /// over appID, and the application's class list is loaded only when it is the only filter.
        /// </summary>
        public ICoreObjectList<IItemListEntry> GetItemListEntries(ISession session, long classID, long appID,
            long listType)
        {
            // Matches go into a new list, so the list returned by the one-argument overload is not
            // changed.
            CoreObjectList<IItemListEntry> entryList = new CoreObjectList<IItemListEntry>();
            ICoreObjectList<IClass> classList = null;
            if ((appID != 0) && (classID == 0))
            {
                classList = _applicationProvider.FromID(session.DataSourceName, appID).Classes;
            }

            // Each element is cast to the concrete ItemListEntry type, so an IItemListEntry of any
            // other class would throw InvalidCastException here.
            foreach (ItemListEntry entry in GetItemListEntries(session))
            {
                bool passedCriteria = false;
                // With every filter at 0, passedCriteria stays false and the result is empty, not
                // every entry.
                if (listType != 0)
                {
                    if (entry.ListType != listType)
                    {
                        // A list type mismatch drops the entry at once. A match only sets the
                        // flag, which the class or application check below can still reset.
                        continue;
                    }

                    passedCriteria = true;
                }

                // Example: with listType 3 and classID 7, an entry with ListType 3 and ClassID 9
                // is set true, then false, and is not added.
                if (classID != 0)
                {
                    if (entry.ClassID == classID)
                    {
                        passedCriteria = true;
                    }
                    else
                    {
                        passedCriteria = false;
                    }
                }
                else if (appID != 0)
                {
                    // Only reached when appID is set and classID is 0, which is the case where
                    // classList was loaded.
                    if (classList.Find(entry.ClassID) != null)
                    {
                        passedCriteria = true;
                    }
                    else
                    {
                        passedCriteria = false;
                    }
                }

                if (passedCriteria)
                {
                    entryList.Add(entry);
                }
            }

            return entryList;
        }

        public ICoreObjectList<IItemListEntry> GetItemListEntries(ISession session, long appID)
        {
            // Passing 0 for class and list type leaves the application as the only filter, which
            // is the one case where its class list is loaded.
            return GetItemListEntries(session, 0, appID, 0);
        }

        public IItemListEntry FromID(ISession session, long entryID)
        {
            // Searches the full, unfiltered list.
            return GetItemListEntries(session).Find(entryID);
        }

        /// <summary>
        /// Recently viewed and favorites differ only in the list type they pass, and neither uses
        /// the in-memory filter above.
        /// </summary>
        public ICoreObjectList<IItemListEntry>
            GetRecentlyViewedObjects(ISession session, long applicationID) =>
            GetObjectListEntriesForType(session, applicationID, ItemListType.RecentlyViewed);

        public ICoreObjectList<IItemListEntry>
            GetFavoriteObjects(ISession session, long applicationID) =>
            GetObjectListEntriesForType(session, applicationID, ItemListType.Favorites);

        private ICoreObjectList<IItemListEntry> GetObjectListEntriesForType(ISession session, long applicationID,
            ItemListType listType)
        {
            return _itemListEntryDataAccess.GetObjectListEntriesForType(session, applicationID, (Enumerations.ItemListType)listType);
        }
    }
}
