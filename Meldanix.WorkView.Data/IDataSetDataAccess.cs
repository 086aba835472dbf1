/*
 * Declares one read returning the data sets of a data source.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IDataSetDataAccess
    {
        ICoreObjectList<IDataSet> GetDataSets(string dataSourceName);
    }
}
