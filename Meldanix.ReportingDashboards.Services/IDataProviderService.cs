namespace Meldanix.ReportingDashboards.Services
{
    using Configuration;
    using Meldanix.ReportingDashboards.Shared.Enumerations;
    using Meldanix.Public;
    using FenteLor;

    /// <summary>
    /// Provider provides services for constructing providers.
    /// Providers are registered with the RDEngine helper class.
    /// </summary>
    public interface IDataProviderService
    {
        /// <summary>
        /// Updates the save configuration on a data provider in the database.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="config">The configuration object that represents all IConfiguration derived configuration props.</param>
        void UpdateConfiguration(ISession session, DataProviderConfigurationEx config);

        /// <summary>
        /// Check to see if the datasource exists as a data provider
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to check against.</param>
        /// <param name="dataProviderID">The assumed ID of the data source.</param>
        /// <returns>True if the datisource exists as a data provider, otherwise false.</returns>
        /// <remark>We are doing it by datasource name instead of ID, because dataset data is saved in the table with a different ID
        /// that is different than in the rptdataprovider table.</remark>
        bool ExistsInsecure(string dataSourceName, long dataProviderID);

        /// <summary>
        /// Check to see if the user has the correct permissions.
        /// </summary>
        /// <param name="session">The current user's session.</param>
        /// <param name="dataProviderID">The data provider to be queried for access.</param>
        /// <param name="permission">The permission the user needs to have to access the data provider.</param>
        /// <returns>True if the user can access the datasource, otherwise false.</returns>
        bool CheckUserPermissions(ISession session, long dataProviderID, DataProviderXUserFlags permission);

        /// <summary>
        /// Verify the user has access to the Data Provider
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="dataProviderID">The data provider to be queried for user access.</param>
        /// <param name="userAccessFlags">The permissions that were granted to the user.</param>
        /// <exception cref="DashboardItemAccessException">
        /// User does not have permission for the Data Provider.
        /// </exception>
        void GuardVerifyUserCanAccess(ISession session, long dataProviderID, out long? userAccessFlags);

        /// <summary>
        /// Verify the user has access to the Data Provider
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="dataProviderID">The data provider to be queried for user access.</param>
        /// <returns>True if the user can access the datasource, otherwise false.</returns>
        rptdataproviderxuser GuardVerifyUserCanAccess(ISession session, long dataProviderID);

        /// <summary>
        /// Serializes the data provider.
        /// </summary>
        /// <param name="session">The user's session.</param>
        /// <param name="dataProviderID">The ID of the data provider.</param>
        /// <param name="dbTables">The tables to return</param>
        /// <returns>The serialized data provider object.</returns>
        IElement SerializeDataProvider(ISession session, long dataProviderID, params string[] dbTables);

        /// <summary>
        /// Gets the user access for data provider.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="dataProviderId">The data provider id.</param>
        /// <param name="userId">The user id.</param>
        /// <returns>The rptdataproviderxuser object for the given parameters.</returns>
        rptdataproviderxuser GetUserAccessForDataProvider(string dataSourceName, long dataProviderId, long userId);
    }
}
