namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for accessing datasource settings
    /// </summary>
    public interface IDataSourceSettingsDataAccess
    {
        /// <summary>
        /// Gets the task operation expiry in seconds.
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <returns>Task operation expiry in seconds</returns>
        long GetTaskOperationExpiryInSeconds(string dataSourceName);
    }
}
