using Meldanix.Common;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// The members of ItemListEntryService that its callers use.
    /// </summary>
    public interface IItemListEntryService
    {
        long UpdateObjectsClass(string dataSourceName, IObject wvObject);
        void DeleteFavoriteAndRecentlyViewedForObject(ISession session, long objectID);
    }
}
