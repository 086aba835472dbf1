/*
 * Declares data set reads, as a list or by ID, with each scoped either by data source name or by
 * ISession.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IDataSetProvider : IProviderBase
    {
	    ICoreObjectList<IDataSet> GetDataSets(string dataSourceName);
        ICoreObjectList<IDataSet> GetDataSets(ISession session);
        IDataSet FromID(string dataSourceName, long dataSetID);
        IDataSet FromID(ISession session, long dataSetID);
    }
}
