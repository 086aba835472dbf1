/*
 * Declares data set value reads, listed or by ID, scoped by data source name or ISession. It also
 * declares two previews of external values that take table and column names.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IDataSetValueProvider : IProviderBase
    {
        ICoreObjectList<IDataSetValue> GetDataSetValues(string dataSourceName);
        ICoreObjectList<IDataSetValue> GetDataSetValues(ISession session);
        IDataSetValue FromID(string dataSourceName, long dataSetValueID);
        IDataSetValue FromID(ISession session, long dataSetValueID);
        /// <summary>
        /// Takes the IDataSet object itself rather than its ID.
        /// </summary>
        ICoreObjectList<IDataSetValue> GetDataSetValuesForDataSetID(string dataSourceName, IDataSet dataSet);
        /// <summary>
        /// flags defaults to DataSetFlags.LinkedExternal here and to DataSetFlags.ODBCExternal in
        /// the ODBC overload. The ODBC form also takes a user name and a plain-text password
        /// string.
        /// </summary>
        ICoreObjectList<IDataSetValue> PreviewExternalDataSetValues_LocalOrLinkedServer(ISession session, string linkedServerName, string linkedServerDBName, string tableName, string columnName, DataSetFlags flags = DataSetFlags.LinkedExternal);
        ICoreObjectList<IDataSetValue> PreviewExternalDataSetValues_ODBCConnection(ISession session, string odbcSourceName, string odbcUserName, string tableName, string columnName, string plainTextPassword, DataSetFlags flags = DataSetFlags.ODBCExternal);
    }
}
