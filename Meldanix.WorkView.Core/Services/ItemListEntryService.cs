/*
 * Forwards item list entry work to the injected data access, which must be non-null. It passes
 * class updates for an object through and deletes every entry for an object ID in the session's
 * data source.
 */
using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Core.Services
{
    internal class ItemListEntryService : IItemListEntryService
    {
        private readonly IItemListEntryDataAccess _itemListEntryDataAccess;

        public ItemListEntryService(IItemListEntryDataAccess itemListEntryDataAccess)
        {
            Guard.VerifyArgumentNotNull(itemListEntryDataAccess, nameof(itemListEntryDataAccess));
            _itemListEntryDataAccess = itemListEntryDataAccess;
        }

        public long UpdateObjectsClass(string dataSourceName, IObject wvObject)
        {
            return _itemListEntryDataAccess.UpdateObjectsClass(dataSourceName, wvObject);
        }

        public void DeleteFavoriteAndRecentlyViewedForObject(ISession session, long objectID)
        {
            // ItemListEntryType.Undefined is passed as the entry type, along with the session's
            // data source name.
            _itemListEntryDataAccess.DeleteAllEntriesForItem(session.DataSourceName, ItemListEntryType.Undefined, objectID);
        }
    }
}
