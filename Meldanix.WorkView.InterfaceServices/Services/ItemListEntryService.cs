using System;
using Meldanix;
using FenteLor;
using Meldanix.Types;
using Meldanix.Data;
using Meldanix.Common;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.InterfaceServices.Interfaces;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.Services
{
    #region ItemListEntry Service

    /// <summary>
    /// Service to interact with ItemListEntry's
    /// </summary>
    internal class ItemListEntryService : IItemListEntryServicePrivate, IItemListEntryService
    {
        private readonly IApplicationProvider _applicationProvider;
        private readonly IItemListEntryDataAccess _itemListEntryDataAccess;
        private readonly IItemListEntryProvider _itemListEntryProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="applicationProvider">Injected instance</param>
        /// <param name="itemListEntryDataAccess">Injected instance</param>
        /// <param name="itemListEntryProvider">Injected instance</param>
        /// <param name="legacyWorkView">Temporary dependency for legacy methods (See below)</param>
        public ItemListEntryService(
            IApplicationProvider applicationProvider,
            IItemListEntryDataAccess itemListEntryDataAccess,
            IItemListEntryProvider itemListEntryProvider,
            ILegacyWorkView legacyWorkView)
        {
            Guard.VerifyArgumentNotNull(applicationProvider, nameof(applicationProvider));
            Guard.VerifyArgumentNotNull(itemListEntryDataAccess, nameof(itemListEntryDataAccess));
            Guard.VerifyArgumentNotNull(itemListEntryProvider, nameof(itemListEntryProvider));

            _applicationProvider = applicationProvider;
            _itemListEntryDataAccess = itemListEntryDataAccess;
            _itemListEntryProvider = itemListEntryProvider;
        }

        #region Shared Service Methods
        /// <summary>
        /// Record wvObject as recently viewed in the database and creates to itemlistentry if it does not exist.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="wvObject">Object to record as recently viewed</param>
        /// <param name="applicationID">Application the object was recently viewed under</param>
        public void RecordAsRecentlyViewed(ISession session, IObject wvObject, long applicationID)
        {
            // Inactive objects are never recorded.
            if (wvObject.ActiveStatus == ObjectStatus.Inactive)
                return;
            // An application ID of 0 falls back to the first application of the object's class, so
            // that class must belong to at least one application.
            if (applicationID == 0)
                applicationID = wvObject.Class.Applications[0].ID;

            IApplication application = _applicationProvider.FromID(session.DataSourceName, applicationID);
            // Application with Max History of 0 cannot have recently viewed and is disallowed
            if (application.MaxHistory == 0)
                return;

            // The list is read once and scanned in stored order; the last recently viewed entry
            // seen is taken as the oldest, so eviction depends on the provider returning the
            // newest first.
            ICoreObjectList<IItemListEntry> itemListEntries = _itemListEntryProvider.GetItemListEntries(session, applicationID);
            IItemListEntry existingEntry = null;
            long listTypeCount = 0;
            IItemListEntry oldestRecentlyViewedEntry = null;
            foreach (IItemListEntry itemListEntry in itemListEntries)
            {
                // An exact match stops the scan, so the count and the oldest entry are only
                // complete when the object is not already in the list.
                if (itemListEntry.ItemType == 0 && itemListEntry.ListType == 0 &&
                    itemListEntry.ItemID == wvObject.ID && itemListEntry.ClassID == wvObject.ClassID)
                {
                    existingEntry = itemListEntry;
                    break;
                }
                if (itemListEntry.ListType == 0)
                {
                    listTypeCount++;
                    oldestRecentlyViewedEntry = itemListEntry;
                }
            }
            // Update the existing itemlistentry if it exists and hasn't been updated in the last 10 seconds
            if (existingEntry != null)
            {
                // Repeated views within 10 seconds leave the entry untouched and save a database
                // write; an entry viewed 11 seconds ago gets its name and date refreshed.
                if ((DateTime.Now - existingEntry.EntryDate).TotalSeconds > 10)
                {
                    existingEntry.Name = wvObject.Name;
                    existingEntry.EntryDate = DateTime.Now;
                    Update(session, existingEntry);
                }
            }
            // Otherwise...
            else
            {
                // Clean up the oldest recently viewed item if the count exceeds the MaxHistory to insert a new one
                if (listTypeCount > 0
                    && listTypeCount >= application.MaxHistory
                    && oldestRecentlyViewedEntry != null)
                {
                    // Remove Entry from workspace db & wv db
                    Delete(session, oldestRecentlyViewedEntry.ID);
                }
                // Create the recently viewed entry
                string name = GetItemNameForItemListEntry(wvObject);
                // Sequence 0 is stored for recently viewed entries; only favourites carry a
                // sequence.
                AddObjectListEntry(session, wvObject.ID, (long)ItemListEntryType.Object, wvObject.ClassID,
                    (long)ItemListType.RecentlyViewed, applicationID, 0, name);
            }
        }

        /// <summary>
        /// Record wvObject as a favorite in the database and creates an itemlistentry if it does not exist.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="wvObject">Object to record as a favorite</param>
        /// <param name="applicationID">Application the object is a favorite of</param>
        /// <param name="itemName">(Optional) Item name for ItemListEntry</param>
        /// <returns>0 for error, 1 for success, and 2 if add would exceed favorite limit</returns>
        public long RecordAsFavorite(ISession session, IObject wvObject, long applicationID, string itemName = null)
        {
            IApplication application = _applicationProvider.FromID(session.DataSourceName, applicationID);
            // Stays 0 only when the application allows no favourites.
            long returnValue = 0; // 0 for error, 1 for success, and 2 if add would exceed favorite limit
            if (application.MaxFavorites == 0)
                return returnValue;

            ICoreObjectList<IItemListEntry> itemListEntries = _itemListEntryProvider.GetItemListEntries(session, applicationID);
            ItemListEntry existingEntry = null;
            long listTypeCount = 0;
            // Unlike the recently viewed scan, this loop does not stop at a match, so the
            // favourite count covers every entry in the list.
            foreach (ItemListEntry itemListEntry in itemListEntries)
            {
                if (itemListEntry.ItemType == 0 && itemListEntry.ListType == (long)ItemListType.Favorites &&
                    itemListEntry.ItemID == wvObject.ID && itemListEntry.ClassID == wvObject.ClassID)
                {
                    existingEntry = itemListEntry;
                }
                if (itemListEntry.ListType == (long)ItemListType.Favorites)
                {
                    listTypeCount++;
                }
            }
            // Update the existing itemlistentry if it exists
            if (existingEntry != null)
            {
                existingEntry.Name = wvObject.Name;

                existingEntry.EntryDate = DateTime.Now;
                Update(session, existingEntry);
                returnValue = 1;
            }
            // Do not add the itemlistentry if it the number of favorites would exceed the limit
            else if (listTypeCount >= application.MaxFavorites)
            {
                returnValue = 2;
            }
            // Create the favorite entry if one does not already exist and add falls within limits
            else
            {
                // The sequence counts every entry the provider returned for the application,
                // recently viewed ones included, not only favourites. With 3 favourites and 5
                // recently viewed entries, the new favourite gets sequence 9.
                long sequence = itemListEntries.Count + 1;
                // A caller-supplied name wins; otherwise the name is derived from the object.
                if (string.IsNullOrEmpty(itemName))
                {
                    itemName = GetItemNameForItemListEntry(wvObject);
                }

                AddObjectListEntry(session, wvObject.ID, (long)ItemListEntryType.Object, wvObject.ClassID,
                    (long)ItemListType.Favorites, applicationID, sequence, itemName);
                returnValue = 1;
            }
            return returnValue;
        }

        /// <summary>
        /// Get a semi-unique name for an item list entry based on an object based on whether
        /// the object has a name and if the object is reference type. The legacy behavior for
        /// reference typed objects that don't have a name for some reason appends the reference
        /// ID with a space and the name of the reference class.
        /// </summary>
        /// <param name="wvObject">Object to lookup item name for</param>
        /// <returns>Item name</returns>
        private string GetItemNameForItemListEntry(IObject wvObject)
        {
            string itemName = wvObject.Name;
            IClass wvClass = wvObject.Class;
            if (StringUtils.IsNullOrEmpty(itemName))
            {
                // Unnamed objects of other class kinds keep their null or empty name.
                if (wvClass.IsAnyFlagSet(ClassFlags.Reference)
                    || wvClass.IsAnyFlagSet(ClassFlags.Attribute)
                    || wvClass.IsAnyFlagSet(ClassFlags.Log))
                {
                    // Example: an unnamed object with ID -42 in a class displayed as "Note" gets
                    // the name "Note 42".
                    itemName = $@"{wvClass.DisplayNameLocalized} {Math.Abs(wvObject.ID)}";
                }
            }

            return itemName;
        }
        #endregion

        #region Legacy ItemListEntry methods

        /// <summary>
        /// Create instance of ItemListEntry
        /// </summary>
        /// <param name="dataSourceName">Name of datasource</param>
        /// <returns>ItemListEntry instance</returns>
        private ItemListEntry CreateInstance(string dataSourceName)
        {
            return new ItemListEntry(dataSourceName, new rmitemlistentry());
        }

        /// <summary>
        /// Create the item list entry
        /// </summary>
        /// <param name="session">Session object</param>
        /// <param name="itemID">ID of item creating item list entry for</param>
        /// <param name="itemType">Item type</param>
        /// <param name="classID">Class id</param>
        /// <param name="listType">List Type</param>
        /// <param name="applicationID">Application id</param>
        /// <param name="sequence">Sequence Id</param>
        /// <param name="name">Optional Name</param>
        /// <returns>Entry</returns>
        [Obsolete(@"This method will be removed in a future release. Please use the RecordAsFavorite or RecordAsRecentlyViewed instead.")]
        public ItemListEntry AddObjectListEntry(
            ISession session,
            long itemID,
            long itemType,
            long classID,
            long listType,
            long applicationID,
            long sequence,
            string name)
        {
            // Insert assigns a new key, so the returned entry carries its stored ID.
            ItemListEntry itemListEntry = CreateInstance(session.DataSourceName);
            itemListEntry.ClassID = classID;
            itemListEntry.ItemID = itemID;
            itemListEntry.ItemType = itemType;
            itemListEntry.ListType = listType;
            itemListEntry.ApplicationID = applicationID;
            itemListEntry.SequenceID = sequence;
            itemListEntry.UserNum = session.User.ID;
            itemListEntry.EntryDate = DateTime.Now;
            itemListEntry.Name = name;
            Insert(session, itemListEntry);

            return itemListEntry;
        }

        /// <summary>
        /// Remove item from item list
        /// </summary>
        /// <param name="session">Session object</param>
        /// <param name="wvObject">IWVObject to remove from list</param>
        /// <param name="applicationID">Applicaiton ID</param>
        /// <param name="listType">Item type</param>
        /// <returns>Whether item was in the list or not</returns>
        public bool RemoveFromItemList(
            ISession session,
            IObject wvObject,
            long applicationID,
            Meldanix.WorkView.InterfaceServices.Enumerations.ItemListType listType)
        {
            bool exists = false;
            ICoreObjectList<IItemListEntry> itemListEntries = _itemListEntryProvider.GetItemListEntries(session, applicationID);
            foreach (ItemListEntry itemListEntry in itemListEntries)
            {
                // Only entries of the given listType are matched, and at most one
                // matching entry is deleted.
                if (itemListEntry.ItemType == 0 // Object
                    && itemListEntry.ListType == (long)listType
                    && itemListEntry.ApplicationID == applicationID
                    && itemListEntry.ItemID == wvObject.ID
                    && itemListEntry.ClassID == wvObject.ClassID)
                {
                    exists = true;
                    Delete(session, itemListEntry.ID);
                    break;
                }
            }

            return exists;
        }
        #endregion Legacy ItemListEntry methods

        #region IItemListEntryServicePrivate Methods
        /// <summary>
        /// Updates the item list entry so that it has the new object class ID if there is an itemlistentry
        /// for the object provided.  Returns 0 if object was not found, otherwise returns the row count
        /// updated - it should be 1.
        /// </summary>
        /// <param name="dataSourceName">string</param>
        /// <param name="wvObject">WVObject</param>
        /// <returns>1 if updated, 0 if not found</returns>
        public long UpdateObjectsClass(string dataSourceName, IObject wvObject)
        {
            return _itemListEntryDataAccess.UpdateObjectsClass(dataSourceName, wvObject);
        }

        /// <summary>
        /// Delete all favorite and recently viewed ItemListEntries that pertain to an Object from
        /// applications in this Session's Data Source.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="objectID">Object ID</param>
        public void DeleteFavoriteAndRecentlyViewedForObject(ISession session, long objectID)
        {
            _itemListEntryDataAccess.DeleteAllEntriesForItem(session.DataSourceName, ItemListEntryType.Object, objectID);
        }

        /// <summary>
        /// Delete Existing ItemListEntry. EX: Unfavorite Object.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="classID">Class ID</param>
        /// <param name="objectID">Object ID</param>
        /// <returns>Boolean. False indicates Favoriting failed.</returns>
        public bool DeleteFavoriteObject(ISession session, long classID, long objectID)
        {
            return _itemListEntryDataAccess.DeleteFavoritesForObject(session.DataSourceName, session.User.ID, classID, objectID);
        }

        /// <summary>
        /// Update item list entry for an existing one or create a new one.
        /// Use this if you need to update the ItemListEntry with new information, if
        /// the item list entry might or might not exist yet, or if it might be faster
        /// for the database to do a conditional check that the item list entry already
        /// exists.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="application"></param>
        /// <param name="wvObject"></param>
        /// <param name="itemName"></param>
        /// <returns>CreateFavoriteObjectResult</returns>
        public CreateFavoriteObjectResult UpdateExistingOrCreateNewFavoriteObject(ISession session, IApplication application, IObject wvObject, string itemName)
        {
            // The name check runs before any lookup, so a favourite is never stored without a
            // name.
            if (application.MaxFavorites == 0)
            {
                return new CreateFavoriteObjectResult(wvObject, null, CreateFavoriteObjectResult.ReturnCode.FavoritesNotAllowed);
            }
            else if (string.IsNullOrEmpty(itemName) && string.IsNullOrEmpty(wvObject.Name))
            {
                return new CreateFavoriteObjectResult(wvObject, null, CreateFavoriteObjectResult.ReturnCode.NoItemNameSpecified);
            }

            if (string.IsNullOrEmpty(itemName)) itemName = wvObject.Name;

            ICoreObjectList<IItemListEntry> favorites = _itemListEntryProvider.GetFavoriteObjects(session, application.ID);
            foreach (ItemListEntry favorite in favorites)
            {
                // Only the item ID is compared, not the class ID, unlike the other favourite
                // lookups here.
                if (favorite.ItemID == wvObject.ID)
                {
                    favorite.Name = itemName;
                    favorite.EntryDate = DateTime.Now;
                    Update(session, favorite);
                    return new CreateFavoriteObjectResult(wvObject, favorite, CreateFavoriteObjectResult.ReturnCode.Updated);
                }
            }

            // The count is taken after the update check, so renaming an existing favourite still
            // works when the limit is reached.
            if (favorites.Count >= application.MaxFavorites)
            {
                return new CreateFavoriteObjectResult(wvObject, null, CreateFavoriteObjectResult.ReturnCode.MaximumFavoritesReached);
            }

            ItemListEntry newFavorite = CreateInstance(session.DataSourceName);
            // The key is set here and then replaced by Insert, which generates another key because
            // generateId defaults to true.
            newFavorite.ID = getKey(session.DataSourceName);
            newFavorite.ClassID = wvObject.ClassID;
            newFavorite.ItemID = wvObject.ID;
            newFavorite.Name = itemName;
            newFavorite.ItemType = 0; // ITEM_TYPE_OBJECT
            newFavorite.ListType = 1; // ITEM_LIST_FAVORITES
            newFavorite.ApplicationID = application.ID;
            newFavorite.UserNum = session.User.ID;
            newFavorite.EntryDate = DateTime.Now;
            // Here the sequence counts favourites only.
            newFavorite.SequenceID = favorites.Count + 1;
            Insert(session, newFavorite);
            return new CreateFavoriteObjectResult(wvObject, newFavorite, CreateFavoriteObjectResult.ReturnCode.Success);
        }

        /// <summary>
        /// Determine if an AttributeClass already exists as an Item List Entry
        /// for this user in a specified application.
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="objectID">Object ID</param>
        /// <returns>Whether a favorite exists already or not</returns>
        public bool IsObjectAFavorite(ISession session, long objectID)
        {
            return _itemListEntryDataAccess.IsObjectAFavorite(session, objectID);
        }

        /// <summary>
        /// Insert ItemListEntry
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="itemListEntry">ItemListEntry</param>
        /// <param name="generateId">Whether to generate a key for the new Item List Entry or not</param>
        public void Insert(ISession session, IItemListEntry itemListEntry, bool generateId = true)
        {
            // Pass false only when the entry already holds a key that is meant to be kept.
            if (generateId)
            {
                itemListEntry.ID = getKey(session.DataSourceName); 
            }
            _itemListEntryDataAccess.Insert(itemListEntry);
        }

        /// <summary>
        /// Update ItemListEntry
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="itemListEntry">Item List Entry</param>
        public void Update(ISession session, IItemListEntry itemListEntry)
        {
            _itemListEntryDataAccess.Update(itemListEntry);
        }

        /// <summary>
        /// Delete ItemListEntry
        /// </summary>
        /// <param name="session">Session</param>
        /// <param name="itemId">Item ID</param>
        public void Delete(ISession session, long itemId)
        {
            _itemListEntryDataAccess.Delete(session.DataSourceName, itemId);
        }

        /// <summary>
        /// Generate Key
        /// </summary>
        /// <param name="dataSourceName">DataSourceName</param>
        /// <returns>Key</returns>
        private long getKey(string dataSourceName)
        {
            return KeyGenerator.GenerateKey<rmkey>(dataSourceName, TableDefinitionManager.GetTableDefinition<rmitemlistentry>().TableName);
        }
        #endregion IItemListEntryServicePrivate Methods
    }

    #endregion ItemListEntry Service
}
