/*
 * Public write side of item lists: records objects as recently viewed or favorite within an
 * application, removes them from a list, deletes their favorite and recently viewed entries, and
 * answers whether an object is a favorite.
 */
namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IItemListEntryService
    {
        void RecordAsRecentlyViewed(Meldanix.ISession session, IObject wvObject, long applicationID);

        bool RemoveFromItemList(Meldanix.ISession session, IObject wvObject,
            long applicationID, Meldanix.WorkView.InterfaceServices.Enumerations.ItemListType listType);

        /// <summary>
        /// Takes a data source name rather than a session, unlike every other member of this
        /// interface, and matches the data-access signature.
        /// </summary>
        long UpdateObjectsClass(string dataSourceName, Meldanix.WorkView.IObject wvObject);

        void DeleteFavoriteAndRecentlyViewedForObject(Meldanix.ISession session, long objectID);

        bool DeleteFavoriteObject(Meldanix.ISession session, long classID, long objectID);

        CreateFavoriteObjectResult UpdateExistingOrCreateNewFavoriteObject(Meldanix.ISession session, IApplication application, Meldanix.WorkView.IObject wvObject, string itemName);

        /// <summary>
        /// itemName is optional and defaults to null; this returns a long, whereas
        /// UpdateExistingOrCreateNewFavoriteObject returns a CreateFavoriteObjectResult.
        /// </summary>
        long RecordAsFavorite(Meldanix.ISession session, IObject wvObject, long applicationID, string itemName = null);

        bool IsObjectAFavorite(Meldanix.ISession session, long objectID);
    }
}
