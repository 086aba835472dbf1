/*
 * Declares sub-filter reads, either all sub-filters or the Outlook task pane ones, the latter also
 * as raw AggregateDataObject rows. Insert, update and delete take the sub-filter object.
 */
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;

namespace Meldanix.WorkView.Data
{
    internal interface ISubFilterDataAccess
    {
        ICoreObjectList<ISubFilter> GetSubFilters(string dataSourceName);
        ICoreObjectList<ISubFilter> GetOutlookTaskPaneSubFilters(string dataSourceName);
        IEnumerable<AggregateDataObject> GetOutlookTaskPaneSubFiltersADO(string dataSourceName);
        void InsertSubFilter(ISubFilter iSubFilter);
        void UpdateSubFilter(ISubFilter iSubFilter);
        void DeleteSubFilter(ISubFilter iSubFilter);
    }
}
