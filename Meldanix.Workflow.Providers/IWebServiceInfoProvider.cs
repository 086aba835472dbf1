namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides web service information.
    /// </summary>
    public interface IWebServiceInfoProvider {
        /// <summary>
        /// Retrieves the web service with the given id.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The id of the web service to retrieve</param>
        /// <returns>The requested web service information</returns>
        IWebServiceInfo GetWebServiceInfo(string dataSourceName, long id);

        /// <summary>
        /// Retrieves all of the web services.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the web services.</returns>
        ICoreObjectList<IWebServiceInfo> GetWebServiceInfos(string dataSourceName);
    }
}
