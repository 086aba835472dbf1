/*
 * Declares one read returning the filter bars of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IFilterBarDataAccess
    {
        ICoreObjectList<IFilterBar> GetFilterBars(string dataSourceName);
    }
}
