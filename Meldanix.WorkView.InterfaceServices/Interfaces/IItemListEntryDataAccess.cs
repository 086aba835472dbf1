/*
 * Internal data-access contract for item list entries: reads entries for a session or for one
 * application and list type, checks whether an object is a favorite, writes through
 * rmitemlistentry containers, and deletes by entry ID, by application history, by item, or by a
 * user's favorite of an object.
 */
using Meldanix.WorkView.InterfaceServices.Enumerations;
using FenteLor;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IItemListEntryDataAccess
    {
        ICoreObjectList<IItemListEntry> GetItemListEntries(Meldanix.ISession session);

        ICoreObjectList<IItemListEntry> GetObjectListEntriesForType(Meldanix.ISession session, long applicationID, Meldanix.WorkView.InterfaceServices.Enumerations.ItemListType listType);

        bool IsObjectAFavorite(Meldanix.ISession session, long objectID);

        void Insert(IDataObjectContainer<rmitemlistentry> objectContainer);

        void Update(IDataObjectContainer<rmitemlistentry> objectContainer);

        void Delete(string dataSourceName, long id);

        void DeleteHistoryItemsForApplication(string dataSourceName, long appId);

        /// <summary>
        /// The ItemListEntryType says whether itemId names an object or a filter.
        /// </summary>
        bool DeleteAllEntriesForItem(string dataSourceName, ItemListEntryType entryType, long itemId);

        bool DeleteFavoritesForObject(string dataSourceName, long userId, long classId, long objectId);

        long UpdateObjectsClass(string dataSourceName, Meldanix.WorkView.IObject wvObject);
    }
}
