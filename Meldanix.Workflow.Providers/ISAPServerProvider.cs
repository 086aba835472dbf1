namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides SAP servers.
    /// </summary>
    public interface ISAPServerProvider {
        /// <summary>
        /// Retrieves all of the SAP servers.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the SAP servers.</returns>
        ICoreObjectList<ISAPServer> GetSAPServers(string dataSourceName);

        /// <summary>
        /// Retrieves the SAP server with the given id.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The id of the SAP server to retrieve</param>
        /// <returns>The requested SAP server.</returns>
        ISAPServer GetSAPServer(string dataSourceName, long id);
    }
}
