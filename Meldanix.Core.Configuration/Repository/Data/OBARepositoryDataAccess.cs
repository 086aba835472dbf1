using Meldanix.Common;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Guard = Meldanix.Common.Guard;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// OnBase Database operations for Responsive Applications repository
    /// </summary>
    internal class OBARepositoryDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null unless the transaction constructor is used. GetDatabaseContext checks it to
        /// decide whether new contexts join that transaction.
        /// </summary>
        private readonly TransactionScope _transactionScope;

        #region Constructors

        /// <summary>
        /// Constructor used in all cases unless a transaction scope is desired
        /// </summary>
        /// <param name="repositoryDataAccess">RepositoryDataAccess whose data source name is used</param>
        public OBARepositoryDataAccess(RepositoryDataAccess repositoryDataAccess)
            : base(repositoryDataAccess.DataSourceName)
        {

        }

        /// <summary>
        /// Constructor used in transaction scope
        /// </summary>
        /// <param name="repositoryDataAccess">RepositoryDataAccess</param>
        /// <param name="transactionScope">TransactionScope associated with a current transaction</param>
        public OBARepositoryDataAccess(RepositoryDataAccess repositoryDataAccess, TransactionScope transactionScope)
            : base(transactionScope)
        {
            // Kept so that contexts made later by GetDatabaseContext enlist in the same
            // transaction as the base data operations.
            this._transactionScope = transactionScope;
        }

        /// <summary>
        /// Constructor for the given data source.
        /// </summary>
        /// <param name="dataSourceName">string name of the data source the provider should be configured with</param>
        public OBARepositoryDataAccess(string dataSourceName)
            :base(dataSourceName)
        {
            // Base constructor calls.
        }

        #endregion

        /// <summary>
        /// Get Database Context.
        /// </summary>
        public DatabaseContext GetDatabaseContext(string dataSourceName)
        {
            // Throws before any context is created if the name is null, empty or whitespace.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            DatabaseContext databaseContext = null;
            if (this._transactionScope == null)
            {
                databaseContext = new DatabaseContext(dataSourceName);
            }
            else
            {
                databaseContext = new DatabaseContext(dataSourceName);
                // Enlisting lets dynamic queries see this scope's uncommitted changes and roll
                // back with it. Without this, they would run outside the transaction.
                databaseContext.UseTransaction(this._transactionScope.Transaction);
            }
            return databaseContext;
        }

        #region CRUD
        public long CreateOBAConfigurationObject<T>(T dbobject) where T : class, IDataState, IDataLoadable
        {
            // insert the object to the DB
            this.NewDataOperation().Insert(dbobject);

            return 0;
        }


        public T GetOBAConfigurationObjectByID<T>(string primaryKeyName, object value) where T : DataObject, new()
        {
            // get the object from the DB using the ID
            DataOperation dataOperation = this.NewDataOperation();
            WhereClause whereClause = new WhereClause();
            // Matches by equality on the named key. Select returns a single object, not a list.
            whereClause.Add(primaryKeyName, value);
            return dataOperation.Select<T>(whereClause);
        }

        public DataObjectList<T> GetOBAConfigurationObjectByIDList<T>(DatabaseColumn columnaName, object value) where T : DataObject, new()
        {
            DataOperation dataOperation = this.NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(columnaName, value);
            return dataOperation.SelectList<DataObjectList<T>>(whereClause);
        }

        public DataObjectList<T> GetOBAConfigurationObjectByIDList<T>(DatabaseColumn columnaName, object value, OrderClause orderClause) where T : DataObject, new()
        {
            DataOperation dataOperation = this.NewDataOperation();
            WhereClause whereClause = new WhereClause();
            whereClause.Add(columnaName, value);
            return dataOperation.SelectList<DataObjectList<T>>(whereClause, orderClause);
        }

        public DataObjectList<T> GetSeqNumOrderedChildren<T>(DatabaseColumn parentIDColumnName, long parentID)
            where T : DataObject, new()
        {
            // return results sorted by seqnum
            OrderClause seqNumSort = new OrderClause();
            // The sort always uses obacomponent's SEQNUM column whatever T is, so T's table must
            // have a column of that name.
            seqNumSort.Add(obacomponent.Columns.SEQNUM.ColumnName, OrderType.Ascending);

            // The parent ID is boxed and matched by equality, so only direct children of that
            // parent are returned, lowest sequence first.
            return this.GetOBAConfigurationObjectByIDList<T>(parentIDColumnName, parentID, seqNumSort);
        }

        /// <summary>
        /// Null where and setColumns are passed straight to Update. The shown code always returns
        /// true.
        /// </summary>
        public bool UpdateOBAConfigurationObject<T>(T dbobject, WhereClause where = null, string[] setColumns = null) where T : class, IDataState, IDataLoadable
        {
            //Only call this function if an entity needs to be updated
            // update the DB
            this.NewDataOperation().Update(dbobject, where, setColumns);

            return true;
        }

        /// <summary>
        /// Updates the one given column, as the component handler writes a component's sequence.
        /// </summary>
        public bool UpdateOBAConfigurationObject<T>(T dbobject, WhereClause where, DatabaseColumn setColumn) where T : class, IDataState, IDataLoadable
        {
            return UpdateOBAConfigurationObject(dbobject, where, new[] { setColumn.ColumnName });
        }

        public bool DeleteOBAConfigurationObject<T>(T dbobject) where T : class, IDataState, IDataLoadable
        {
            // delete the provided object if it exists in the table
            this.NewDataOperation().Delete(dbobject);

            return true;
        }

        public void DeleteOBAConfigurationObjectByIDList<T>(DatabaseColumn primaryKeyName, IEnumerable<long> idList) where T : DataObject, new()
        {
            // Every ID goes into a single IN clause, so the whole list is removed by one
            // statement.
            Meldanix.Data.Delete<T>.Where.Column(primaryKeyName).In.Values.EndQuery.Execute(this.NewDataOperation(), new InClauseList(idList)); ;
        }

        /// <summary>
        /// Orders are added after the select in list order, so the first entry is the primary sort.
        /// A null list throws in the foreach.
        /// </summary>
        internal IEnumerable<obaugxcomponent> GetAllUserGroupObjects(IList<Order> orderBy)
        {
            // get the DatabaseContext used for dynamic queries
            DatabaseContext databaseContext = this.GetDatabaseContext(DataSourceName);

            // build the query
            var query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<obaugxcomponent>().End);

            foreach (Order order in orderBy)
            {
                query.Add(order);
            }

            // execute the query
            return databaseContext.Execute(query.Compile()).Select(x => x.GetDataObject<obaugxcomponent>()).AsEnumerable();
        }

        public long GetMaximumSeqNum(DatabaseColumn columnName, object columnValue)
        {
            // convert the value to something the query can accept
            TableDefinition obacomponentTableDefinition = TableDefinitionManager.GetTableDefinition<obacomponent>(false);
            // The maximum is always taken over obacomponent's SEQNUM, filtered by columnName equal
            // to columnValue. For example, sequence numbers 1, 2 and 5 give 5.
            DatabaseColumn seqNumDatabaseColumn = DatabaseColumn.Create(obacomponent.Columns.SEQNUM, obacomponentTableDefinition);

            // get the object from the DB using the ID
            AggregateDataObject seqNumResults = Meldanix.Data.StaticQuery.Select.Columns(seqNumDatabaseColumn.SQLMaxOf()).From<obacomponent>()
                .Where.Column(columnName).Equals.Value
                .EndQuery.Execute(this.NewDataOperation(), columnValue);

            // Convert.ToDecimal turns a null maximum into 0, so when no rows match the method
            // returns 0.
            decimal? seqNumResult = Convert.ToDecimal(seqNumResults.GetSqlMax(seqNumDatabaseColumn));

            return seqNumResult == null ? 0 : Convert.ToInt64(seqNumResult);
        }

        #endregion
    }
}
