using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.Data
{
    /// <summary>
    /// A <see cref="IDataProviderDataAccess"/> interface for accessing the database.
    /// </summary>
    public interface IDataProviderDataAccess
    {
        /// <summary>
        /// Returns a boolean indicating whether or not a data provider exists in the database.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="id">The ID of the data provider to check.</param>
        bool ExistsInsecure(string dataSourceName, long id);

        /// <summary>
        /// Insecurely retrieves a data provider by ID from the database. This method
        /// bypasses permissions checks.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="id">The ID of the data provider to retrieve.</param>
        rptdataprovider GetDataProviderByID(string dataSourceName, long id);

        /// <summary>
        /// Securely retrieves a data provider by ID from the database. This method
        /// checks to see if the current user is authorized to obtain the configuration
        /// via join to the dataproviderxuser table and includes this access level in
        /// the returned configuration.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="productAccessService"></param>
        /// <param name="id"></param>
        rptdataprovider GetDataProviderByID(ISession session, IProductAccessService productAccessService, long id);

        /// <summary>
        /// Retrieves all data providers in the database.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        IEnumerable<IDataProvider> GetAllDataProviders(string dataSourceName);

        /// <summary>
        /// Retrieves all data providers in the database with default permission
        /// if documentID is not specified.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="productAccessService">Product service</param>
        IEnumerable<IDataProvider> GetAllDataProvidersWithDefaultPermission(ISession session, IProductAccessService productAccessService);

        /// <summary>
        /// Get the assigned users access info for the data provider
        /// </summary>
        /// <param name="dataSourceName">Datasource name</param>
        /// <param name="dataprovidernum">data provider number</param>
        /// <param name="usernum">user number to get access info for</param>
        /// <returns>Returns the IDataProviderXUser information for security of the data provider</returns>
        IEnumerable<rptdataproviderxuser> GetDataProviderXUserForUser(string dataSourceName, long dataprovidernum, long usernum);

        /// <summary>
        /// Retrieves a result set containing all columns in a data provider.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="dataprovidernum">The ID of the data provider whose columns should be retrieved.</param>
        /// <param name="restrictTo">Any dashboard column names with this alias will be renamed to their data provider column names.</param>
        IEnumerable<rptdataproviderxcols> GetAllDataProviderColumns(string dataSourceName, long dataprovidernum, Where restrictTo = null);

        /// <summary>
        /// Retrieves all data providers associated with an item.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="itemnum">The ID of the item.</param>
        IEnumerable<Tuple<rptdataprovider, rptdashboardxprovider>> GetAllDataProvidersForItem(string dataSourceName, long itemnum);

        /// <summary>
        /// Retreives the properties associated with the specified data provider.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="dataprovidernum">The ID of the data provider.</param>
        IEnumerable<rptdataproviderprops> GetDataProviderConfigurationProperties(string dataSourceName, long dataprovidernum);
        /// <summary>
        /// Inserts a display column into the SQL database.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="col">The display column to insert.</param>
        void Insert(string dataSourceName, IDataProviderDisplayColumn col);

        /// <summary>
        /// Inserts a input column into the SQL database.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="col">The input column to insert.</param>
        void Insert(string dataSourceName, IDataProviderInputColumn col);

        /// <summary>
        /// Inserts a data provider property into the SQL database.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="dbObject">The database's native config property object.</param>
        void Insert(string dataSourceName, rptdataproviderprops dbObject);

        /// <summary>
        /// Deletes all columns belonging to a data provider.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="id">The ID of the data provider whose columns should be deleted.</param>
        void DeleteColumnsByDataProviderID(string dataSourceName, long id);
        /// <summary>
        /// Deletes all properties belonging to a data provider.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="id">The ID of the data provider whose properties should be deleted.</param>
        void DeletePropertiesByDataProviderID(string dataSourceName, long id);
    }
}
