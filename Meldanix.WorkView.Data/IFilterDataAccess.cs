/*
 * Declares filter reads: all filters, user-defined ones for one user number, or one by id. Insert,
 * update and delete take the filter object, and insert and update return a filter. A separate call
 * deletes a filter's sub-filter items.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.WorkView.Data
{
    internal interface IFilterDataAccess
    {
        ICoreObjectList<IFilter> GetFilters(string dataSourceName);
        ICoreObjectList<IFilter> GetUserDefinedFilters(string dataSourceName, long usernum);
        IFilter GetFilterByID(string dataSourceName, long filterID);
        IFilter InsertFilter(IFilter filter);
        IFilter UpdateFilter(IFilter filter);
        void DeleteFilter(IFilter filter);
        void DeleteSubFilterItems(IFilter filter);
    }
}
