using Meldanix.Data.DataProvider.DatabaseOperation;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// An aggregate data object for SqlCount, and SqlMax Queries
    /// </summary>
    public abstract class AggregateDataObject : IDataState, IDataLoadable, ICloneable
    {
        /// <summary>
        /// Get a strongly type DataObject by alias
        /// </summary>
        /// <typeparam name="T">Strongly type DataObject</typeparam>
        /// <param name="alias">DataObject alias</param>
        /// <returns>DataObject instance that is associated with the alias</returns>
        public abstract T GetDataObject<T>(string alias = null) where T : DataObject;

        /// <summary>
        /// Gets a value indicating whether the query returned function columns.
        /// </summary>
        public abstract bool HasFunctionColumns { get; }

        /// <summary>
        /// Get result of SqlCount, COUNT(column)
        /// </summary>
        /// <param name="column">Column whose alias needs to be queried for results</param>
        /// <param name="alias">Data Object alias (if it is explicit in extended select query)</param>
        /// <returns>Result of SqlCount statement</returns>
        public abstract long? GetSqlCount(DatabaseColumn column, string alias = null);

        /// <summary>
        /// Get result of SELECT DISTINCT COUNT(column). Use <see cref="Meldanix.Data.StaticQuery.Select.Distinct"/> to build this query.
        /// </summary>
        /// <param name="column">Column whose alias needs to be queried for results</param>
        /// <param name="alias">Data Object alias (if it is explicit in extended select query)</param>
        /// <returns>Result of SELECT DISTINCT COUNT(column) statement</returns>
        public abstract long? GetSqlDistinctCount(DatabaseColumn column, string alias = null);

        /// <summary>
        /// Get result of SqlMax, MAX(column)
        /// </summary>
        /// <param name="column">Column whose alias needs to be queried for results</param>
        /// <param name="alias">Data Object alias (if it is explicit in extended select query)</param>
        /// <returns>Result of SqlMax statement</returns>
        public abstract object GetSqlMax(DatabaseColumn column, string alias = null);

        /// <summary>
        /// Get result of SqlMax, MAX(column)
        /// </summary>
        /// <typeparam name="T">Column type to query for value matching.</typeparam>
        /// <param name="column">Column needed to query for value matching.</param>
        /// <param name="alias">DataObject alias</param>
        /// <returns>Column that has value to match against in selected rows.</returns>
        public abstract T GetSqlMaxColumn<T>(T column, string alias = null) where T : DatabaseColumn;

        /// <summary>
        /// Get result of SqlMin, MIN(column)
        /// </summary>
        /// <param name="column">Column whose alias needs to be queried for results</param>
        /// <param name="alias">Data Object alias (if it is explicit in extended select query)</param>
        /// <returns>Result of SqlMin statement</returns>
        public abstract object GetSqlMin(DatabaseColumn column, string alias = null);

        /// <summary>
        /// Get result of SqlMin, MIN(column)
        /// </summary>
        /// <typeparam name="T">Column type to query for value matching.</typeparam>
        /// <param name="column">Column needed to query for value matching.</param>
        /// <param name="alias">DataObject alias</param>
        /// <returns>Column that has value to match against in selected rows.</returns>
        public abstract T GetSqlMinColumn<T>(T column, string alias = null) where T : DatabaseColumn;

        /// <summary>
        /// Get result of SqlSum, SUM(column)
        /// </summary>
        /// <param name="column">Column whose alias needs to be queried for results</param>
        /// <param name="alias">Data Object alias (if it is explicit in extended select query)</param>
        /// <returns>Result of SqlSum statement</returns>
        public abstract decimal? GetSqlSum(DatabaseColumn column, string alias = null);

        /// <summary>
        /// Get result of SqlSum, SUM(column)
        /// </summary>
        /// <typeparam name="T">Column type to query for value matching.</typeparam>
        /// <param name="column">Column needed to query for value matching.</param>
        /// <param name="alias">DataObject alias</param>
        /// <returns>Column that has value to match against in selected rows.</returns>
        public abstract T GetSqlSumColumn<T>(T column, string alias = null) where T : DatabaseColumn;

        /// <summary>
        /// Get a data object required bye the extended select query.
        /// </summary>
        /// <param name="inputDataObj">Data Object used to pass table name information regarding the alias</param>
        /// <param name="alias">Data Object alias</param>
        /// <returns>Data Object associated with the alias used in the extended select query.</returns>
        public abstract DataObject GetDataObject(DataObject inputDataObj, string alias = null);

        /// <summary>
        /// Gets all of the joined data objects
        /// </summary>
        public abstract IEnumerable<KeyValuePair<string, DataObject>> GetDataObjects();

        /// <summary>
        /// IClonable implementation.  It is recommended to use this instead of .Clone() for IClonable implementation.
        /// </summary>
        /// <returns>ExtendedSelectQueryResultObject clone.</returns>
        public abstract object Clone();

        /// <summary>
        /// Check to see if it is new object or not.
        /// </summary>
        public abstract bool IsNew { get; set; }
        /// <summary>
        /// Check to see if it is dirty object or not.
        /// </summary>
        public abstract bool IsDirty { get; set; }

        /// <summary>
        /// Using the provided loader, fills the data object with the results of a query.
        /// </summary>
        /// <param name="loader">Data Object loader</param>
        public abstract void Load(IDataObjectLoader loader);

        /// <summary>
        /// Called before a loader fills this object, so the per-query setup happens ahead of any
        /// Load call.
        /// </summary>
        internal abstract void PrepareForLoad(IDataObjectLoader dataObjectLoader);
        /// <summary>
        /// Produces a separate copy once loading is done, so a result handed to the caller is not
        /// changed when the same instance is reused for the next row.
        /// </summary>
        internal abstract AggregateDataObject CopyAfterLoading();

        /// <summary>
        /// Creates a mock ExtendedSelectQueryResultObject.  To be used in test code.
        /// </summary>
        /// <param name="dataObjects">Data Objects that will populate the ExtendedSelectQueryResultObject.</param>
        /// <returns>ExtendedSelectQueryResultObject initialized with the provided data Objects.</returns>
        public static AggregateDataObject CreateMockObject(IEnumerable<DataObject> dataObjects)
        {
            // A null collection is rejected here, before the provider-specific factory sees it; an
            // empty collection is passed through as is.
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));

            // The abstract type exposes no constructor for tests, so mocks are built by the
            // provider implementation.
            return ProvidersAggregateDataObject.CreateMockQueryObject(dataObjects);
        }

        /// <summary>
        /// Creates a mock ExtendedSelectQueryResultObject.  To be used in test code.
        /// </summary>
        /// <param name="dataObjects">array of tuples of data objects with their respective aliases that will populate the ExtendedSelectQueryResultObject.</param>
        /// <returns>ExtendedSelectQueryResultObject initialized with the provided data Objects.</returns>
        public static AggregateDataObject CreateMockObject(Tuple<string, DataObject>[] dataObjects)
        {
            // The tuple form carries an explicit alias per object, for tests that look up results
            // through the alias overloads.
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));

            return ProvidersAggregateDataObject.CreateMockQueryObject(dataObjects);
        }

        /// <summary>
        /// This method is used for creating mock objects(used in test cases).
        /// </summary>
        /// <param name="dataObjects">Collection Of Data objects with their respective aliases</param>
        /// <returns>ExtendedSelectQueryResultObject</returns>
        public static IEnumerable<AggregateDataObject> CreateMockObjects(DataObject[][] dataObjects)
        {
            // Only the outer array is checked; each inner array becomes one mock result row.
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));

            return ProvidersAggregateDataObject.CreateMockQueryObjects(dataObjects);
        }

        /// <summary>
        /// This method is used for creating mock objects(used in test cases).
        /// </summary>
        /// <param name="dataObjects">Collection Of Data objects with their respective aliases</param>
        /// <returns>ExtendedSelectQueryResultObject</returns>
        public static IEnumerable<AggregateDataObject> CreateMockObjects(Tuple<string, DataObject>[][] dataObjects)
        {
            // Each inner array of alias and object pairs becomes one mock result row.
            Guard.VerifyArgumentNotNull(dataObjects, nameof(dataObjects));

            return ProvidersAggregateDataObject.CreateMockQueryObjects(dataObjects);
        }
    }
}
