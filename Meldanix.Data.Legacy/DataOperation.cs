/*
 * Maps data objects and hand-written SQL onto database commands for one data access base. Insert,
 * update and delete work out a table definition for the object, build SQL through QueryBuilder,
 * and run it through executeNonQuery. Selects build a CompiledOperation and read it back through a
 * LegacyDataObjectLoader or a results object. Every command goes through one of three execute
 * helpers, which enlist in the access base's current transaction when one is set. The distinct
 * flag and tag set on an instance shape every later select it runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Meldanix.Data.Database;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
namespace Meldanix.Data.Legacy
{
	[Obsolete("This class is deprecated. Refer to DatabaseContext in Meldanix.Data")]
	public sealed class DataOperation
	{
		/// <summary>
		/// Handed to each loader and results object built by this operation; nothing else here
		/// reads it.
		/// </summary>
		private object _tag;

		/// <summary>
		/// Passed to every QueryBuilder.GenerateSelectSql call, so setting UseDistinct changes all
		/// later selects and counts run by this instance.
		/// </summary>
		private bool _distinct;

		private OnBaseDatabase _database;

		/// <summary>
		/// Source of the database, the current transaction, the data source name and session
		/// attachment; the execute helpers check its Transaction on every call.
		/// </summary>
		private AccessBase _dab;
		#region Database accessors
		internal AccessBase DataAccessBase { get { return _dab; } }

		/// <summary>
		/// The data source of the data access this operation was made by.
		/// </summary>
		public string DataSourceName { get { return _dab.DataSourceName; } }

		[Obsolete("This class is deprecated. Refer to DatabaseContext in Meldanix.Data")]
		public bool UseDistinct {
			get { return _distinct; }
			set { _distinct = value; }
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext in Meldanix.Data")]
		public object Tag {
			get { return _tag; }
			set { _tag = value; }
		}

		internal OnBaseDatabase Database { get { return _database; } }

		/// <summary>
		/// The command timeout is set on the database object taken from the access base, so every
		/// command this operation runs afterwards uses it.
		/// </summary>
		internal DataOperation(AccessBase dab, int sqlCommandTimeout) {
			_dab = dab;
			_database = dab.Database;
			_database.SqlCommandTimeout = sqlCommandTimeout;
		}
		#endregion

		#region Insert Methods
		[Obsolete("Deprecated. Consider using DatabaseContext.Insert")]
		public bool Insert<T>(T dataObject) where T : class, IDataState, IDataLoadable {
			// Containers get the private insert as a delegate and decide how to apply it, so the
			// result is whatever InsertDataOperation returns. Plain data objects are inserted
			// directly, and any other type throws.
			if (DataObjectUtility<T>.IsDataObjectContainer) {
				Func<DataObject, bool> insertOperation = insert;
				return ((DataObjectContainerBase)(object)dataObject).InsertDataOperation(insertOperation);
			}

			if (DataObjectUtility<T>.IsDataObject) {
				return insert(dataObject as DataObject);
			}

			throw new InvalidOperationException("Invalid Type");
		}

		private bool insert(DataObject dataObject) {
			// The table definition is looked up from the object instance, so the generated INSERT
			// targets the table mapped to its runtime type.
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<DataObject>(dataObject);

			LoggableCommandBuilder commandBuilder = QueryBuilder.GenerateInsertSql<DataObject>(dataObject, tableDef, Database).LoadCommand(Database);
			// A non-zero affected-row count means success. The new and dirty flags are cleared
			// once the statement returns, so a later Update sees no pending changes.
			bool resultBool = (executeNonQuery(commandBuilder) != 0);
			((IDataState)dataObject).IsNew = false;
			((IDataState)dataObject).IsDirty = false;
			return resultBool;
		}

		[Obsolete("Deprecated. Consider using DatabaseContext.Insert")]
		public void Insert<T>(IList<T> dataObjects) where T : class, IDataState, IDataLoadable {
			Guard.VerifyArgumentNotNull(dataObjects);
			// Each element goes through the single-object Insert, so a list can mix containers and
			// plain data objects. A null list is rejected before any row is written.
			foreach (T dataObject in dataObjects) {
				Insert<T>(dataObject);
			}
		}

		[Obsolete("Deprecated. Consider using DatabaseContext.Insert")]
		public void Insert<T>(IList<T> dataObjects, bool useTransaction) where T : class, IDataState, IDataLoadable {
			if (useTransaction) {
				// The inserts run on a fresh DataOperation from the same access base while the
				// scope is open. Commit is reached only if every insert returns without throwing.
				using (TransactionScope transactionScope = _dab.ObtainTransactionScope()) {
					_dab.NewDataOperation().Insert<T>(dataObjects);
					transactionScope.Commit();
				}
			} else {
				// Without a transaction each insert runs on its own, so a failure part way through
				// leaves the earlier rows in place.
				_dab.NewDataOperation().Insert<T>(dataObjects);
			}
		}
		#endregion

		#region Delete Methods
		[Obsolete("Deprecated. Consider using DatabaseContext.Delete")]
		public bool Delete<T>(T dataObject) where T : class, IDataState, IDataLoadable {
			return Delete<T>(dataObject, null);
		}

		[Obsolete("Deprecated. Consider using Meldanix.Data's IModifierQuery API")]
		public bool Delete<T>(T dataObject, WhereClause whereClause) where T : class, IDataState, IDataLoadable {
			// Dispatch mirrors Insert: containers receive the private delete plus the clause,
			// plain data objects are deleted directly, and anything else throws.
			if (DataObjectUtility<T>.IsDataObjectContainer) {
				Func<DataObject, object, bool> deleteOperation = delete;
				return ((DataObjectContainerBase)(object)dataObject).DeleteDataOperation(deleteOperation, whereClause);
			}

			if (DataObjectUtility<T>.IsDataObject) {
				return delete(dataObject as DataObject, whereClause);
			}

			throw new InvalidOperationException("Invalid Type");
		}

		private bool delete(DataObject dataObject, object wc) {
			// The clause arrives as object because the container delegate is typed that way;
			// anything that is not a WhereClause becomes null and takes the primary-key fallback.
			WhereClause wc2 = wc as WhereClause;
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<DataObject>(dataObject);

			// With no usable clause, the object's primary-key values supply one. If that is also
			// empty the method throws, so no unfiltered DELETE is ever built.
			if ((wc2 == null) || wc2.IsEmpty) {
				wc2 = DataObjectHandler.GetPrimaryWhereClause<DataObject>(dataObject, tableDef);
				if (wc2 == null || wc2.IsEmpty) { throw new InvalidOperationException("Deletes must have a where clause."); }
			}

			// default(TopRowValue) is passed, so the generated DELETE carries no row limit.
			LoggableCommandBuilder commandBuilder = QueryBuilder.GenerateDeleteSql(Database, tableDef, wc2, default(TopRowValue)).LoadCommand(Database);
			return (executeNonQuery(commandBuilder) != 0);
		}

		[Obsolete("Deprecated. Consider using Meldanix.Data's IModifierQuery API")]
		public bool Delete<T>(WhereClause whereClause) where T : class, IDataState, IDataLoadable, new() {
			// A blank T is created only so the table definition can be found. With a null or empty
			// clause, its own key values become the filter.
			return Delete<T>(new T(), whereClause);
		}
		#endregion

		#region Update Methods
		[Obsolete("Deprecated. Consider using DatabaseContext.Delete")]
		public long Update<T>(T dataObject) where T : class, IDataState, IDataLoadable {
			return Update<T>(dataObject, null);
		}

		[Obsolete("Deprecated. Consider using Meldanix.Data's IModifierQuery API")]
		public long Update<T>(T dataObject, WhereClause whereClause) where T : class, IDataState, IDataLoadable {
			return Update(dataObject, whereClause, null);
		}

		[Obsolete("Deprecated. Consider using Meldanix.Data's IModifierQuery API")]
		public long Update<T>(T dataObject, WhereClause whereClause, params string[] setColumns) where T : class, IDataState, IDataLoadable {
			// Same container-or-data-object dispatch as Insert and Delete. Here the delegate also
			// carries the optional column list.
			if (DataObjectUtility<T>.IsDataObjectContainer) {
				Func<DataObject, object, string[], long> updateOperation = update;
				return ((DataObjectContainerBase)(object)dataObject).UpdateDataOperation(updateOperation, whereClause, setColumns);
			}

			if (DataObjectUtility<T>.IsDataObject) {
				return update(dataObject as DataObject, whereClause, setColumns);
			}

			throw new InvalidOperationException("Invalid Type");
		}

		private long update(DataObject dataObject, object wc, string[] setColumns) {
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<DataObject>(dataObject);
			WhereClause whereClause = wc as WhereClause;

			// As with delete, a null or empty clause after the fallback throws, so no UPDATE is
			// ever sent without a filter.
			if ((whereClause == null) || whereClause.IsEmpty) {
				whereClause = DataObjectHandler.GetPrimaryWhereClause<DataObject>(dataObject, tableDef);
			}

			if (whereClause == null || whereClause.IsEmpty) { throw new InvalidOperationException("Updates must have a where clause."); }

			ColumnDefinition[] cols = null;
			// Columns are chosen in order of priority. Explicit setColumns come first; for example
			// {"Name"} updates only Name. Otherwise the dirty columns are used, kept in table
			// order. If neither yields any column, every column in the table is updated.
			if ((setColumns != null) && (setColumns.Length > 0)) {
				//cols from setColumns only
				cols = new ColumnDefinition[setColumns.Length];
				for (int counter = 0; counter < setColumns.Length; counter++) {
					cols[counter] = tableDef.GetColumnDefinition(setColumns[counter]);
				}
			} else {
				//cols from dirty cols
				string[] dirtyColumnNames = dataObject.GetDirtyColumns();
				// For example, dirty columns {"Age","Name"} on a table ordered Id, Name, Age give
				// the columns Name, Age, because the filter walks tableDef.Columns and not the
				// dirty list.
				cols = tableDef.Columns.Where(cd => dirtyColumnNames.Contains(cd.ColumnName)).ToArray();
			}

			if ((cols == null) || (cols.Length == 0)) {
				cols = tableDef.Columns;
			}

			LoggableCommandBuilder commandBuilder = QueryBuilder.GenerateUpdateSql<DataObject>(dataObject, tableDef, cols, whereClause,
				Database).LoadCommand(Database);
			long resultLong = executeNonQuery(commandBuilder);
			// Dirty tracking is cleared after the statement returns, so a repeated Update with no
			// new changes falls back to updating all columns.
			dataObject.ClearDirtyColumns();
			return resultLong;
		}
		#endregion
		#region Execute Methods
		/// <summary>
		/// Runs on the access base's transaction when one exists, so reads inside a
		/// TransactionScope see its uncommitted writes. The caller owns the returned reader.
		/// </summary>
		internal IDataReader executeReader(CompiledOperation co, object[] parameters) {
			Guard.VerifyArgumentNotNull(co);
			LoggableCommandBuilder commandBuilder = co.LoadCommand(Database, parameters);
			if (_dab.Transaction == null) {
				return Database.ExecuteReader(commandBuilder);
			} else {
				return Database.ExecuteReader(commandBuilder, _dab.Transaction);
			}
		}

		/// <summary>
		/// Same transaction routing as executeReader, applied to single-value commands.
		/// </summary>
		internal object executeScalar(LoggableCommandBuilder commandBuilder) {
			if (_dab.Transaction == null) {
				return Database.ExecuteScalar(commandBuilder);
			} else {
				return Database.ExecuteScalar(commandBuilder, _dab.Transaction);
			}
		}

		/// <summary>
		/// Same transaction routing, for commands that return an affected-row count. Insert,
		/// Update, Delete and ExecuteNonQuery all come through here.
		/// </summary>
		internal long executeNonQuery(LoggableCommandBuilder commandBuilder) {
			if (_dab.Transaction == null) {
				return Database.ExecuteNonQuery(commandBuilder);
			} else {
				return Database.ExecuteNonQuery(commandBuilder, _dab.Transaction);
			}
		}


		/// <summary>
		/// Runs before a results object is initialised. It stamps the data source name and attaches
		/// the results to the session only when TResults implements the matching interface.
		/// </summary>
		private void setStateOnResults<TResults>(TResults results) where TResults : DataObjectResultsSkeleton {
			if (DataObjectUtility<TResults>.IsDatasourceState) {
				((IDatasourceState)results).DataSourceName = _dab.DataSourceName;
			}
			if (DataObjectUtility<TResults>.IsSessionState) {
				_dab.OnSessionAttach(results as ISessionState);
			}
		}

		/// <summary>
		/// The list counterpart of setStateOnResults. selectList calls it before the loader fills
		/// the list.
		/// </summary>
		private void setStateOnList<TList>(TList list) where TList : class, IDataLoadable {
			if (DataObjectUtility<TList>.IsDatasourceState) {
				((IDatasourceState)list).DataSourceName = _dab.DataSourceName;
			}
			if (DataObjectUtility<TList>.IsSessionState) {
				_dab.OnSessionAttach(list as ISessionState);
			}
		}

		[Obsolete("Deprecated. Consider using Meldanix.Data's query API")]
		public long ExecuteNonQuery(string sql) {
			// The text is wrapped as a text command with no parameters and run through the
			// transaction-aware helper.
			LoggableCommandBuilder commandBuilder = Database.CreateTextCommandBuilder(sql);
			return executeNonQuery(commandBuilder);
		}

		[Obsolete("Deprecated. Consider using Meldanix.Data's IModifierQuery API")]
		public long ExecuteNonQuery(CompiledOperation cop, params object[] parameters) {
			Guard.VerifyArgumentNotNull(cop);
			// The compiled operation binds the supplied values into its parameters before the
			// command is run.
			LoggableCommandBuilder commandBuilder = cop.LoadCommand(Database, parameters);
			return executeNonQuery(commandBuilder);
		}

		[Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
		public IDataReader ExecuteReader(CompiledOperation co, params object[] parameters) {
			return executeReader(co, parameters);
		}

		[Obsolete("CompiledOperation is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
		public object ExecuteScalar(CompiledOperation cop, params object[] parameters) {
			Guard.VerifyArgumentNotNull(cop);
			// The operation's command is built with the parameters and passed to executeScalar, so
			// it runs in the current transaction when one exists.
			return executeScalar(cop.LoadCommand(Database, parameters));
		}

		// The query API's StaticQueryExt extensions, in the form that callers holding this
		// operation call them: dop.Execute(query, ...) runs query.Execute(dop, ...).
		[Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
		public StaticQuery.AggregateDataObject Execute(StaticQuery.IQuery query, params object[] placeholderValues) {
			return query.Execute(this, placeholderValues);
		}

		[Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
		public long Execute(IModifierQuery query, params object[] placeholderValues) {
			return query.Execute(this, placeholderValues);
		}

		[Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
		public T Execute<T>(StaticQuery.IQuery query, params object[] placeholderValues)
			where T : DataObject, IDataLoadable, new() {
			return query.Execute<T>(this, placeholderValues);
		}

		[Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
		public DataObjectList<T> ExecuteList<T>(StaticQuery.IQuery query, params object[] placeholderValues)
			where T : DataObject, IDataLoadable, new() {
			return query.ExecuteList<T>(this, placeholderValues);
		}

		[Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
		public IEnumerable<StaticQuery.AggregateDataObject> ExecuteList(StaticQuery.IQuery query, params object[] placeholderValues) {
			return query.ExecuteList(this, placeholderValues);
		}

		[Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
		public T ExecuteAs<T>(StaticQuery.IQuery query, params object[] placeholderValues)
			where T : DataObjectContainerBase, IDataLoadable, new() {
			return query.ExecuteAs<T>(this, placeholderValues);
		}

		[Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
		public TList ExecuteListAs<TList>(StaticQuery.IQuery query, params object[] placeholderValues)
			where TList : class, IDataObjectList, IDataLoadable, new() {
			return query.ExecuteListAs<TList>(this, placeholderValues);
		}
		#endregion

		#region CreateResults Methods
		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute")]
		public TResults CreateResults<TResults>(WhereClause whereClause, OrderClause orderClause)
			where TResults : DataObjectResultsSkeleton, new() {
			TResults results = new TResults();
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<TResults>(results);
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, tableDef, whereClause, orderClause, SelectType.SelectColumns, _distinct);
			createResults<TResults>(results, cop);
			return results;
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute")]
		public TResults CreateResults<TResults>(Join join, JoinWhereClause whereClause, JoinOrderClause orderClause)
			where TResults : DataObjectResultsSkeleton, new() {
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, join, whereClause, orderClause, SelectType.SelectColumns, _distinct);
			return CreateResults<TResults>(cop);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute")]
		public TResults CreateResults<TResults>(CompiledOperation co, params object[] parameters)
			where TResults : DataObjectResultsSkeleton, new() {
			TResults results = new TResults();
			createResults<TResults>(results, co, parameters);
			return results;
		}

		private void createResults<TResults>(TResults results, CompiledOperation co, params object[] parameters)
			where TResults : DataObjectResultsSkeleton {
			IDataReader resultReader = null;
			// The reader is not disposed here. It passes, together with the access base, tag and
			// specified columns, to Initialize, which takes over reading it.
			resultReader = executeReader(co, parameters);
			setStateOnResults<TResults>(results);
			// The cast assumes SpecifiedColumns is a List<DatabaseColumn>; any other IEnumerable
			// type would throw InvalidCastException here.
			results.Initialize(this._dab, resultReader, _tag, (List<DatabaseColumn>)co.SpecifiedColumns);
		}
		#endregion

		#region Select[Generic]Count Methods
		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public long SelectCount<T>() where T : class, new() {
			// A null clause counts every row in T's table.
			return SelectCount<T>(null);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public long SelectCount<T>(WhereClause whereClause) where T : class, new() {
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<T>();
			return SelectCount(tableDef, whereClause);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public long SelectCount(Join join, JoinWhereClause whereClause) {
			// The generated SQL is a count query; SelectCount(CompiledOperation) then sums the
			// single column of each returned row.
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, join, whereClause, (JoinOrderClause)null, SelectType.SelectCount, _distinct);
			return SelectCount(cop);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public long SelectCount(JoinClauseBase joinClause) {
			Guard.VerifyArgumentNotNull(joinClause);
			return SelectCount(joinClause.Join, joinClause.JoinWhereClause);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public long SelectCount(TableDefinition tableDef, WhereClause whereClause) {
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, tableDef, whereClause, (OrderClause)null, SelectType.SelectCount, _distinct);
			return SelectCount(cop);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public int SelectCount(string sql) {
			// The SQL runs with no parameters, and the first column of every row is added up as an
			// Int32. For example, rows returning 3 and 4 give 7, and no rows give 0.
			using (IDataReader reader = executeReader(new CompiledOperation(sql, new ParameterInfo[0]), new object[] { })) {
				int sum = 0;
				while (reader.Read()) {
					sum += reader.GetInt32(0);
				}
				return sum;
			}
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public long SelectCount(CompiledOperation co, params object[] parameters) {
			long rows = 0;
			// topRowCount 0 is passed, and selectList hands it to the loader, so every row the
			// query returns is summed.
			foreach (GenericDataObject gen in SelectGenericList(co, 0, parameters)) {
				//the query created by the CompiledOperation has to result in one COUNT column
				if (gen.Count != 1) {
					throw new InvalidOperationException("The SQL query cannot contain other columns when executing COUNT(*)");
				}
				// A row whose single column has no name is skipped. Otherwise its value is
				// converted with the invariant culture and added, so rows of 5 and 2 give 7.
				string columnName = gen.ColumnNames.FirstOrDefault();
				if (null != columnName) {
					object rowCount;
					gen.TryGetValue(columnName, out rowCount);
					rows += Convert.ToInt64(rowCount, CultureInfo.InvariantCulture);
				}
			}
			return rows;
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.ExecuteCount()")]
		public long SelectDistinctCount(Join join, JoinWhereClause whereClause, JoinTable table, string columnName) {
			// The table and column name make this a distinct count. The value returned is read the
			// same way as an ordinary count.
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, join, whereClause, (JoinOrderClause)null,
				SelectType.SelectDistinctCount, table, columnName, _distinct);
			return SelectCount(cop);
		}
		#endregion

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public long SelectMax<T>(WhereClause whereClause, string columnName) where T : class, new() {
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<T>();
			// The MAX query goes through SelectCount, so its single column is converted to long.
			// The query must return exactly one column, or the count path throws.
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, tableDef, whereClause, (OrderClause)null,
				SelectType.SelectMax, columnName, _distinct);
			return SelectCount(cop);
		}

		#region Select Methods
		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public T Select<T>() where T : class, IDataLoadable, new() {
			// Every overload in this chain ends in select, which loads the first row only and
			// returns null when nothing matches.
			return Select<T>((WhereClause)null);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public T Select<T>(WhereClause whereClause) where T : class, IDataLoadable, new() {
			return Select<T>(whereClause, (OrderClause)null);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public T Select<T>(WhereClause whereClause, OrderClause orderClause) where T : class, IDataLoadable, new() {
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<T>();
			// Builds a single-table SELECT for T with the distinct flag, then runs it through the
			// CompiledOperation overload.
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, tableDef, whereClause, orderClause, SelectType.SelectColumns, this._distinct);
			return Select<T>(cop);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public T Select<T>(Join join, JoinWhereClause whereClause) where T : class, IDataLoadable, new() {
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, join, whereClause, (JoinOrderClause)null, SelectType.SelectColumns, _distinct);
			return Select<T>(cop);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public T Select<T>(JoinClauseBase joinClause) where T : class, IDataLoadable, new() {
			Guard.VerifyArgumentNotNull(joinClause);
			return Select<T>(joinClause.Join, joinClause.JoinWhereClause);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public T Select<T>(CompiledOperation co, params object[] parameters) where T : class, IDataLoadable, new() {
			// A new T is created to be filled, and select returns null instead of it when the
			// query has no rows.
			T dataObject = new T();
			return select<T>(dataObject, co, parameters);
		}

		internal Treturn Select<T, Treturn>(CompiledOperation co, params object[] parameters) where T : DataObject, new() where Treturn : class, IDataLoadable, new() {
			// Only Treturn is created and loaded; T appears only in the type constraints, not in
			// the body.
			Treturn dataObject = new Treturn();
			return select<Treturn>(dataObject, co, parameters);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>() where TList : class, IDataLoadable, new() {
			// topRowCount 0 passes through to the loader, and no clause or ordering is applied, so
			// this loads the whole table.
			return SelectList<TList>((WhereClause)null, (OrderClause)null, 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(WhereClause whereClause) where TList : class, IDataLoadable, new() {
			return SelectList<TList>(whereClause, (OrderClause)null, 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(WhereClause whereClause, OrderClause orderClause) where TList : class, IDataLoadable, new() {
			return SelectList<TList>(whereClause, orderClause, 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(WhereClause whereClause, OrderClause orderClause, long topRowCount) where TList : class, IDataLoadable, new() {
			// The list instance both supplies the table definition and receives the loaded rows.
			TList dataList = new TList();
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<TList>(dataList);
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, tableDef, whereClause, orderClause, SelectType.SelectColumns, _distinct);
			return selectList<TList>(dataList, cop, topRowCount);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(JoinClauseBase joinClause) where TList : class, IDataLoadable, new() {
			Guard.VerifyArgumentNotNull(joinClause);
			// The join, its where clause and its order clause all come from the one clause object,
			// which must not be null.
			return SelectList<TList>(joinClause.Join, joinClause.JoinWhereClause, joinClause.JoinOrderClause, 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(Join join, JoinWhereClause whereClause) where TList : class, IDataLoadable, new() {
			return SelectList<TList>(join, whereClause, (JoinOrderClause)null, 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(Join join, JoinWhereClause whereClause, JoinOrderClause orderClause) where TList : class, IDataLoadable, new() {
			return SelectList<TList>(join, whereClause, orderClause, 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(Join join, JoinWhereClause whereClause, JoinOrderClause orderClause, long topRowCount) where TList : class, IDataLoadable, new() {
			// The join SELECT is built here and then passed, with the row limit, to the
			// CompiledOperation overload.
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, join, whereClause, orderClause, SelectType.SelectColumns,
				 this._distinct);
			return SelectList<TList>(cop, topRowCount);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(string sql) where TList : class, IDataLoadable, new() {
			return SelectList<TList>(sql, 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(string sql, long topRowCount) where TList : class, IDataLoadable, new() {
			// Raw SQL becomes a CompiledOperation with no parameters; topRowCount is handed to the
			// loader as its row limit.
			return selectList<TList>(new TList(), new CompiledOperation(sql, new ParameterInfo[0]), topRowCount);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(CompiledOperation co, params object[] parameters) where TList : class, IDataLoadable, new() {
			// No row limit is passed (topRowCount 0), while the given values are bound into the
			// operation's parameters.
			return selectList<TList>(new TList(), co, 0, parameters);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public TList SelectList<TList>(CompiledOperation co, long topRowCount, params object[] parameters) where TList : class, IDataLoadable, new() {
			return selectList<TList>(new TList(), co, topRowCount, parameters);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public GenericDataObject SelectGeneric(TableDefinition tableDef, WhereClause whereClause) {
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, tableDef, whereClause, (OrderClause)null, SelectType.SelectColumns, _distinct);
			// The generic object is built from the given definition, so columns read from the
			// query are matched against tableDef.
			GenericDataObject dataObject = new GenericDataObject(tableDef);
			return select<GenericDataObject>(dataObject, cop);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public GenericDataObject SelectGeneric(TableDefinition tableDef, Join join, JoinWhereClause whereClause, JoinOrderClause orderClause) {
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, join, whereClause, orderClause, SelectType.SelectColumns, _distinct);
			// The SELECT is built from the join, but the returned object is shaped by the separate
			// tableDef that the caller supplies.
			GenericDataObject dataObject = new GenericDataObject(tableDef);
			return select<GenericDataObject>(dataObject, cop);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public GenericDataObjectList SelectGenericList(TableDefinition tableDef, WhereClause whereClause, OrderClause orderClause, long topRowCount) {
			// The list is built from the definition first, and selectList then reads that
			// definition back from the list to set up the loader.
			GenericDataObjectList dataList = new GenericDataObjectList(tableDef);
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, tableDef, whereClause, orderClause, SelectType.SelectColumns, _distinct);
			return selectList<GenericDataObjectList>(dataList, cop, topRowCount);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public GenericDataObjectList SelectGenericList(TableDefinition tableDef, Join join, JoinWhereClause whereClause, JoinOrderClause orderClause, long topRowCount) {
			GenericDataObjectList dataList = new GenericDataObjectList(tableDef);
			CompiledOperation cop = QueryBuilder.GenerateSelectSql(Database, join, whereClause, orderClause, SelectType.SelectColumns, _distinct);
			return selectList<GenericDataObjectList>(dataList, cop, topRowCount);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public GenericDataObjectList SelectGenericList(TableDefinition tableDef, string sql) {
			GenericDataObjectList dataList = new GenericDataObjectList(tableDef);
			return selectList<GenericDataObjectList>(dataList, new CompiledOperation(sql, new ParameterInfo[0]), 0);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public GenericDataObjectList SelectGenericList(CompiledOperation co, int topRowCount, params object[] parameters) {
			// This list is created without a table definition. When selectList then gets
			// TableDefinition.Empty, it leaves the loader columns null.
			GenericDataObjectList dataList = new GenericDataObjectList();
			return selectList<GenericDataObjectList>(dataList, co, topRowCount, parameters);
		}

		[Obsolete("This class is deprecated. Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
		public bool TrySelectGenericSingle<T>(T objectUsedForWhere, out GenericDataObject selectedObject) where T : class {
			bool isFound = false;
			selectedObject = null;
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<T>(objectUsedForWhere);
			// The filter is built from the primary-key values of the object passed in, and every
			// matching row is then loaded.
			WhereClause whereClause = DataObjectHandler.GetPrimaryWhereClause<T>(objectUsedForWhere, tableDef);
			GenericDataObjectList list = SelectGenericList(tableDef, whereClause, null, 0);
			// Success requires exactly one row. No match, or more than one match, returns false
			// with selectedObject left null.
			if (list.Count == 1) {
				isFound = true;
				selectedObject = list[0];
			}
			return isFound;
		}

		private TList selectList<TList>(TList dataList, CompiledOperation co, long topRowCount, params object[] parameters)
				where TList : class, IDataLoadable {
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<TList>(dataList);

			List<DatabaseColumn> loaderColumns = null;
			// Columns are remapped only when the operation names its columns and the list has a
			// real table definition; otherwise the loader gets null.
			if ((co.SpecifiedColumns != null) && tableDef.Equals(TableDefinition.Empty) == false) {
				loaderColumns = new List<DatabaseColumn>();
				foreach (DatabaseColumn dbColumn in co.SpecifiedColumns) {
					// A column already bound to this table definition is kept as it is. Any other
					// column is recreated under tableDef by name, keeping its alias when it has
					// one.
					if (dbColumn.Equals(dbColumn.Name, tableDef, false)) {
						loaderColumns.Add(dbColumn);
					} else {
						DatabaseColumn dbColumn2 = DatabaseColumn.Create(dbColumn.Name, tableDef);
						if (string.IsNullOrEmpty(dbColumn.Alias) == false) {
							dbColumn2 = DatabaseColumn.Create(dbColumn2, dbColumn.Alias);
						}
						// The internal state is set with the original name, alias and this table
						// definition, so the loader can match the rebuilt column to the reader's
						// column.
						dbColumn2.SetInternalState(dbColumn.Name, dbColumn.Alias, tableDef);
						loaderColumns.Add(dbColumn2);
					}
				}
			}
			// The reader comes from executeReader inside the loader's using block, so it is tied
			// to the loader's lifetime. Session and data source state are applied before Load
			// runs.
			using (LegacyDataObjectLoader loader = new LegacyDataObjectLoader(_dab, this.executeReader(co, parameters), tableDef, this._tag, loaderColumns, topRowCount)) {
				setStateOnList<TList>(dataList);
				dataList.Load(loader);
			}
			return dataList;
		}

		private T select<T>(T dataObject, CompiledOperation co, params object[] parameters) where T : class, IDataLoadable {
			TableDefinition tableDef = LegacyTableDefinitionManager.GetTableDefinition<T>(dataObject);
			// The operation's specified columns go to the loader as they are, without the
			// remapping selectList performs.
			using (LegacyDataObjectLoader loader = new LegacyDataObjectLoader(_dab, this.executeReader(co, parameters), tableDef, this._tag, co.SpecifiedColumns)) {
				// Only the first row is loaded into the object; any further rows are ignored. The
				// return inside the using block still disposes the loader.
				if (loader.Read()) {
					loader.Load<T>(dataObject);
				} else {
					return null;
				}
			}
			return dataObject;
		}
		#endregion
	}
}
