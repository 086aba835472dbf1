using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using FenteLor;
using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards
{
    /// <summary>
    /// <para>Specifies members required to access data without having to access raw SQL.</para>
    /// <para>Operations potentially performed at startup on static constructor.</para>
    /// </summary>
    public interface IConfigDataAccess
    {
        /// <summary>
        /// Gets the settings for configured datasource.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <returns>The settings data object.</returns>
        rptsettings GetSettings(string dataSourceName);

        /// <summary>
        /// Gets all data objects of type <typeparamref name="TDataObject"/>.
        /// </summary>
        /// <typeparam name="TDataObject">The Data Object type for the query.</typeparam>
        /// <param name="dataSourceName">The data source name.</param>
        /// <returns>Collection of data objects.</returns>
        IEnumerable<TDataObject> GetAll<TDataObject>(string dataSourceName) where TDataObject : DataObject, new();

        /// <summary>
        /// Gets all data objects of type <typeparamref name="TDataObject"/> satisfying the provided where criteria.
        /// </summary>
        /// <typeparam name="TDataObject">The Data Object type for the query.</typeparam>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="whereList">The where criteria.</param>
        /// <returns>Collection of data objects.</returns>
        IEnumerable<TDataObject> GetAll<TDataObject>(string dataSourceName, IEnumerable<Where> whereList) where TDataObject : DataObject, new();

        /// <summary>
        /// Gets all data objects of type <typeparamref name="TDataObject"/> satisfying the provided where criteria.
        /// </summary>
        /// <typeparam name="TDataObject">The Data Object type for the query.</typeparam>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="whereList">The where criteria.</param>
        /// <param name="order">The order of the fields</param>
        /// <returns>Collection of data objects.</returns>
        IEnumerable<TDataObject> GetAll<TDataObject>(string dataSourceName, IEnumerable<Where> whereList, Order order) where TDataObject : DataObject, new();

        /// <summary>
        /// Gets a count of all data objects of type <typeparamref name="TDataObject"/> satisfying the provided where criteria.
        /// </summary>
        /// <typeparam name="TDataObject">The Data Object type for the query.</typeparam>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="whereList">The where criteria.</param>
        /// <returns>The number of matching data objects.</returns>
        long GetCount<TDataObject>(string dataSourceName, IEnumerable<Where> whereList) where TDataObject : DataObject, new();

        /// <summary>
        /// Gets a count of all data objects of type <typeparamref name="TDataObject"/> satisfying the provided where criteria.
        /// This override is necessary when needing to combine wheres with an OR condition.
        /// </summary>
        /// <typeparam name="TDataObject">The Data Object type for the query.</typeparam>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="whereList">The where criteria.</param>
        /// <returns>The number of matching data objects.</returns>
        long GetCount<TDataObject>(string dataSourceName, IEnumerable<Tuple<Where, Connector>> whereList) where TDataObject : DataObject, new();

        /// <summary>
        /// Gets the dashboardactiondatamap objects for the provided dashboardactionumns and datasourcename.
        /// </summary>
        /// <param name="dashboardactnums">The dashboardactionums.</param>
        /// <param name="dataSourceName">The data source name.</param>
        /// <returns>Collection of data objects.</returns>
        IEnumerable<dashboardactiondatamap> GetAll_dashboardactiondatamap(IEnumerable<long> dashboardactnums, string dataSourceName);

        /// <summary>
        /// Executes the query and returns the most appropriate data object instance to populate.
        /// If more than one is returned then the first one in the set is used.
        /// </summary>
        /// <typeparam name="TDataObject">The Data Object type for the query.</typeparam>
        /// <param name="dataSourceName">The datasourcename.</param>
        /// <param name="whereList">The where criteria.</param>
        /// <returns>The requested data object.</returns>
        TDataObject Get<TDataObject>(string dataSourceName, IEnumerable<Where> whereList) where TDataObject : DataObject, new();

        /// <summary>
        /// Begins a transactional context and returns the disposable object representing the transaction scope.
        /// </summary>
        /// <param name="dataSourceName">the datasource name to create the transaction scope in.</param>
        /// <returns>The transaction scope instance.</returns>
        IDisposable BeginTransaction(string dataSourceName);

        /// <summary>
        /// Determines whether the specified item is viewable by the user.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="itemnum">The itemnum.</param>
        /// <param name="usernum">The usernum.</param>
        /// <returns>True when viewable, otherwise false.</returns>
        bool CanUserViewItemData(string dataSourceName, long itemnum, long usernum);
        /// <summary>
        /// Gets all data providers for associated with provided dashboard item.
        /// </summary>
        /// <param name="dataSourceName">The data source name.</param>
        /// <param name="itemnum">The itemnum.</param>
        /// <returns>The appropriate data providers for this item or an empty collection.</returns>
        IEnumerable<rptdataprovider> GetAllDataProvidersForItem(string dataSourceName, long itemnum);
        /// <summary>
        /// Gets the default parameters values for a user
        /// </summary>
        /// <param name="dataSourceName">The datasourcename.</param>
        /// <param name="dpID">The data provider num</param>
        /// <param name="itemID">The id of the item.</param>
        /// <param name="userID">The usernum</param>
        /// <returns>Collection of userdashboardxcols dataobjects</returns>
        IEnumerable<userdashboardxcols> GetDefaultParametersForUser(string dataSourceName, long dpID, long itemID, long userID);

    }
}
