namespace Meldanix.ReportingDashboards.Providers
{
    using System.Collections.Generic;
    using FenteLor;

    /// <summary>
    /// Defines a service to retrieve IDataProviders from the datasource
    /// </summary>
    public interface IDataProviderProvider
    {
        /// <summary>
        /// Constructs an IDataProvider baseed on the provided database object
        /// </summary>
        /// <param name="dataSourceName">The datasource to retrieve the data from</param>
        /// <param name="data">rptdataprovider object with default form</param>
        /// <returns>IDataProvider</returns>
        IDataProvider CreateDataProvider(string dataSourceName, rptdataprovider data);

        /// <summary>
        /// Retrieve an IDataProvider from the datasource.  
        /// IMPORTANT: This method does not gurantee the caller has access to the IDataProvider.
        /// </summary>
        /// <param name="dataSourceName">The data source to retrieve the IDataProvider from</param>
        /// <param name="id">The IDataProvider ID to retrieve</param>
        /// <returns>The IDataProvider</returns>
        IDataProvider FromIDInsecure(string dataSourceName, long id);

        /// <summary>
        /// Retrieve an IDataProvider from the datasource.  
        /// </summary>
        /// <param name="session">The user's session</param>
        /// <param name="id">The IDataProvider ID to retrieve</param>
        /// <returns>The IDataProvider</returns>
        IDataProvider FromID(ISession session, long id);

        /// <summary>
        /// Retrieve all IDataProvider object
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <returns>An IEnumerable<IDataProvider>.</returns>
        IEnumerable<IDataProvider> GetAllDataProviders(ISession session);

        /// <summary>
        /// Retrieve all IDataProvider object with the keep user permission flag
        /// Iterating over the collection may be prone to concurrent collection issues.
        /// If there are concurrency issues, the method may return a collection of fewer than KeepUserPermission set DataProviders.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <returns>An IEnumerable<IDataProvider>.</returns>
        IEnumerable<IDataProvider> GetAllDataProvidersWithDefaultPermission(ISession session);
    }
}
