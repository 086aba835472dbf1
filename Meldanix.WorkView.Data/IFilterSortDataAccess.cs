/*
 * Declares filter sort reads with an optional user number defaulting to 0, insert and update of
 * rmfiltersort rows reached through the Schema alias, and delete taking the sort object.
 */
using Schema = FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.WorkView.Data
{
    internal interface IFilterSortDataAccess
    {
        ICoreObjectList<IFilterSort> GetFilterSorts(string dataSourceName, long userNum = 0);
        void InsertFilterSort(string dataSourceName, Schema.rmfiltersort filterSort);
        void UpdateFilterSort(string dataSourceName, Schema.rmfiltersort filterSort);
        void DeleteFilterSort(IFilterSort filterSort);
    }
}
