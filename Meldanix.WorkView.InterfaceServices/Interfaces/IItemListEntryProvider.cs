/*
 * Public read side of item lists, returning entries for a session, optionally narrowed by
 * application, class and list type, the recently viewed or favorite lists of an application, or a
 * single entry by ID.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IItemListEntryProvider
    {
        ICoreObjectList<IItemListEntry> GetItemListEntries(Meldanix.ISession session);

        /// <summary>
        /// listType is a raw long here, where the data-access layer takes an ItemListType.
        /// </summary>
        ICoreObjectList<IItemListEntry> GetItemListEntries(Meldanix.ISession session, long classID, long appID, long listType);

        ICoreObjectList<IItemListEntry> GetItemListEntries(Meldanix.ISession session, long appID);

        ICoreObjectList<IItemListEntry> GetRecentlyViewedObjects(Meldanix.ISession session, long applicationID);

        ICoreObjectList<IItemListEntry> GetFavoriteObjects(Meldanix.ISession session, long applicationID);

        IItemListEntry FromID(Meldanix.ISession session, long entryID);
    }
}
