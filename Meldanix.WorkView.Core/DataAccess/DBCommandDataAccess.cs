using System;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.WorkView.Data;
using System.Linq;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.DataAccess
{

    /// <summary>
    /// DAO for DBCommands.NOTE: Should be kept "shallow" (dataobjects into IDataObjectContainers). Do not marshall business objects.
    /// </summary>
    public class DBCommandDataAccess : DataAccessBase, IDBCommandDataAccess
    {

        #region Private Variables and Properties

        private readonly IDataObjectHelper _dataObjectHelper;

        public DBCommandDataAccess(IDataObjectHelper dataObjectHelper)
        {
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            _dataObjectHelper = dataObjectHelper;
        }

        /// <summary>
        /// Get current data object helper.
        /// </summary>
        protected IDataObjectHelper DataObjectHelper => _dataObjectHelper;

        #endregion

        #region IDBCommandDataAccess Members

        /// <summary>
        /// Gets multiple business objects from a query combining multiple data objects.
        /// </summary>
        /// <typeparam name="TDataObjectInterface">Backing type of the business objects being returned. Should be an interface.</typeparam>
        /// <param name="dataSourceName">Name of db data source to get objects from.</param>
        /// <param name="query">Pre-built query.</param>
        /// <param name="createBusinessObjectFromADO">Helper to convert the returned Multi to the business object.</param>
        /// <param name="placeholderValues">Placeholder values that unique in the query that map to the AggregateData's placeholder values.</param>
        /// <returns>Set of objects.</returns>
        public ICoreObjectList<TDataObjectInterface> GetDataObjects<TDataObjectInterface>(string dataSourceName, IQuery query, Func<AggregateDataObject, TDataObjectInterface> createBusinessObjectFromADO, params object[] placeholderValues) where TDataObjectInterface : class
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            var businessObjectList = new CoreObjectList<TDataObjectInterface>();

            // Each call opens a fresh database context, so rows from this query share no context
            // with later inserts or updates made through this class.
            foreach (AggregateDataObject databaseRow in GetNewDatabaseContext(dataSourceName).Execute(query, placeholderValues))
            {
                // The converter is called once per row in result order; an empty result yields an
                // empty list, never null.
                businessObjectList.Add(createBusinessObjectFromADO(databaseRow));
            }

            return businessObjectList;

        }

        /// <summary>
        /// Gets a list of business objects from a single table data query.
        /// </summary>
        /// <typeparam name="TBusinessObject">Type of business objects to return. Should be an interface.</typeparam>
        /// <typeparam name="TDataObject">The dataobject source table.</typeparam>
        /// <param name="dataSourceName">Name of data source to get objects from.</param>
        /// <param name="createBusinessObjectFromADO">Converter/helper function to get back the business object from the returned </param>
        /// <param name="sorts">Sort order, if any.</param>
        /// <returns>Returns an enumerable list of the objects.</returns>
		public ICoreObjectList<TBusinessObject> GetDataObjects<TBusinessObject, TDataObject>(string dataSourceName, Func<AggregateDataObject, TBusinessObject> createBusinessObjectFromADO, params DatabaseColumn[] sorts) where TBusinessObject : class where TDataObject : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var fromClause = Select.From<TDataObject>();

            IQuery query;

            // Null or empty sorts leave the query unordered, so callers get rows in whatever order
            // the database returns.
            if (sorts != null && sorts.Count() > 0)
            {
                // The first sort starts the ORDER BY and each later column is chained after it, so
                // array order is sort priority and every column sorts ascending.
                var clauseWithOneSort = fromClause.OrderAscendingBy.Column(sorts[0]);
                for (int i = 1; i < sorts.Count(); i++)
                {
                    clauseWithOneSort = clauseWithOneSort.OrderAscendingBy.Column(sorts[i]);
                }

                query = clauseWithOneSort.EndQuery;
            }
            else
            {
                query = fromClause.EndQuery;
            }

            // No placeholder values are passed because this query has no WHERE clause.
            return GetDataObjects<TBusinessObject>(dataSourceName, query, createBusinessObjectFromADO);
        }

        public void Insert<T>(IDataObjectContainer<T> objectContainer) where T : DataObject
        {
            Guard.VerifyArgumentNotNull(objectContainer, nameof(objectContainer));
            var dataSourceName = objectContainer.DataSourceName;
            // The container hands over a copy, so changes made while inserting do not reach the
            // object it holds.
            var dataObject = objectContainer.GetDataObjectCopy();

            Insert(dataSourceName, dataObject);
        }

        public void Insert<T>(string dataSourceName, T dObj) where T : DataObject
        {
           Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
           var dbContext = GetNewDatabaseContext(dataSourceName);
           Insert(dbContext, dObj);
        }

        public void Insert<T>(DatabaseContext _dbContext, T dObj) where T : DataObject 
        {
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));
            // The second argument is passed as false on every insert routed through this class.
            _dbContext.Insert(dObj, false);
        }

        public long Update<T>(IDataObjectContainer<T> objectContainer) where T : DataObject
        {
            // Unlike Insert and Delete, the container is not guarded here, so a null container
            // throws on this dereference rather than through Guard.
            var dataSourceName = objectContainer.DataSourceName;
            var dataObject = objectContainer.GetDataObjectCopy();

            return Update(dataSourceName, dataObject);
        }

		public long Update<T>(string dataSourceName, T dObj) where T : DataObject
		{
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dObj, nameof(dObj));
            var dbContext = GetNewDatabaseContext(dataSourceName);
            return Update(dbContext, dObj);
        }

		private long Update<T>(DatabaseContext _dbContext, T dObj) where T : DataObject
		{
			Guard.VerifyArgumentNotNull(dObj, nameof(dObj));

			// Only objects with dirty columns reach the database; a clean object is logged and
			// reported as zero rows.
			if (dObj.GetDirtyColumns().Any())
			{
				// Clearing IsNew makes the context treat the object as an existing row, even one
				// that was built fresh with changed columns.
				dObj.IsNew = false;
				return _dbContext.Update(dObj);
			}

			TraceLogWriter.Write($"Update call issued for object of {dObj.GetType().FullName} has no dirty columns. Aborting update.");
			return 0L;
		}

		public bool Delete<T>(IDataObjectContainer<T> objectContainer) where T : DataObject
		{
            Guard.VerifyArgumentNotNull(objectContainer, nameof(objectContainer));
            var dataSourceName = objectContainer.DataSourceName;

            var dataObject = objectContainer.GetDataObjectCopy();
            // True when the context reports at least one row removed; a row that is already gone
            // gives false, not an error.
            return GetNewDatabaseContext(dataSourceName).Delete(dataObject) > 0;
		}

		public bool Delete<T>(string dataSourceName, long id) where T : DataObject, new()
        {
            // Requires T to have an integer primary key column; the id is embedded as a constant
            // instead of a placeholder.
            var idColumn = WorkViewUtility.GetPrimaryIntegerKeyColumn<T>();
            var deleteQuery = Meldanix.Data.Delete<T>.Where.Column(idColumn).Equals.ConstantValue(id).EndQuery;
            return GetNewDatabaseContext(dataSourceName).Execute(deleteQuery) > 0;
        }

        public bool Delete<T>(string dataSourceName, T dataObject) where T : DataObject, new()
        {
            // This overload does not check the data source name or the object before handing them
            // to the context.
            return GetNewDatabaseContext(dataSourceName).Delete(dataObject) > 0;
        }

        /// <summary>
		/// Factory method that returns back a business object interface from the backing data object from the id/pk provided.
		/// </summary>
		/// <typeparam name="TDataObjectInterface"></typeparam>
		/// <param name="dataSourceName"></param>
		/// <param name="id">Primary key of DB object.</param>
		/// <param name="fnCreateBusinessObject">Delegate that turns the dataobject into a business object. Will be sent, if found, the backing data object.</param>
		/// <returns>Business object, if found.</returns>
		public TDataObjectInterface FromID<TDataObjectInterface, TDataObject>(string dataSourceName, long id, Func<TDataObject, TDataObjectInterface> fnCreateBusinessObject) where TDataObject : DataObject, new()
        {
			
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var idColumn = WorkViewUtility.GetPrimaryIntegerKeyColumn<TDataObject>();

			// The single Value placeholder is filled by the id passed to Execute below.
			var query = Select
						.From<TDataObject>()
						.Where.Column(idColumn).Equals.Value
						.EndQuery;

			// Only the first row is used; a missing id gives the default of the interface type
			// instead of calling the delegate.
			var objectMulti = GetNewDatabaseContext(dataSourceName).Execute(query, id).FirstOrDefault();

			if (objectMulti == null)
			{
				return default;
			}

			var dataObject = objectMulti.GetDataObject<TDataObject>();
			return fnCreateBusinessObject(dataObject);
           
        }

        /// <summary>
        /// Returns back an unsorted list of raw data objects
        /// </summary>
        /// <returns>list of raw objects, but no businesss objects.</returns>
        public IEnumerable<T> GetRawDataObjects<T>(string dataSourceName) where T : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            // No ordering is applied, so callers must not rely on row order.
            var query = Select.From<T>().EndQuery;

            var resultObj = GetNewDatabaseContext(dataSourceName).Execute(query);

            // The projection is lazy, so GetDataObject runs while the caller enumerates the
            // results.
            return resultObj.Select(o => o.GetDataObject<T>());
        }
        #endregion
    }   
}
