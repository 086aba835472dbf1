/*
 * Declares data set value reads: those held for a data source, and those for one data set drawn
 * from an external table column.
 */
using Meldanix.Workflow;

namespace Meldanix.WorkView.Data
{
    internal interface IDataSetValueDataAccess
    {
        ICoreObjectList<IDataSetValue> GetDataSetValues(string dataSourceName);


        /// <summary>
        /// The five trailing connection parameters default to null, so a call may omit any of them.
        /// </summary>
        ICoreObjectList<IDataSetValue> GetExternalDataSetValues(
            string dataSourceName,
            string dataSetName,
            long dataSetID,
            DataSetFlags flags,
            string extTableName,
            string extColumnName,
            string linkedServerName = null,
            string linkedServerDBName = null,
            string odbcSourceName = null,
            string odbcUserName = null,
            string plainTextPassword = null);
    }
}
