/*
 * Declares filter bar item reads (all items, the user-defined items of one user, or one by id),
 * plus insert, update and delete against a data source. The general read takes an optional user
 * number defaulting to 0.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IFilterBarItemDataAccess
    {
        ICoreObjectList<IFilterBarItem> GetFilterBarItems(string dataSourceName, long userNum = 0);
        ICoreObjectList<IFilterBarItem> GetUserDefinedFilterBarItems(string dataSourceName, long forUserNum);
        IFilterBarItem FromID(string dataSourceName, long filterBarItemId);
        void Insert(string dataSourceName, rmfilterbaritem item);
        void Update(string dataSourceName, rmfilterbaritem item);
        void Delete(string dataSourceName, long id);
    }
}
