/*
 * Maps legacy query and conversion calls onto DatabaseContext and the data object types. The query
 * extensions build a context from a DataOperation through createDatabaseContext and execute it.
 * Some return the resulting aggregates or data objects directly. Others feed the data objects to
 * the nested ADOLoader, whose Load sets new, dirty, data source and session state on a target and
 * then lets the target load itself from the loader. ADOLoader walks its sequence with Read and
 * exposes the current object's column values by ordinal or by column. The ConvertTo overloads run
 * the same loader over data objects obtained elsewhere, and take a data source name and a session
 * object in place of an access base.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Meldanix.Data.Legacy
{
    [Obsolete("This class is deprecated.  Refer to DatabaseContext in Meldanix.Data. ")]
    public static class StaticQueryExt
  {
    #region ADOLoader

    /// <summary>
    /// Presents a fixed sequence of data objects as if they were reader rows: Read moves Current
    /// forward, the getters read Current's column values, and DataReader exposes the whole sequence
    /// as an in-memory reader.
    /// </summary>
    internal class ADOLoader : IDataObjectLoader, IDisposable, IDataResult
    {
      /// <summary>
      /// Stays null when the constructor receives an empty sequence, which makes Read return false
      /// at once.
      /// </summary>
      private IEnumerator<DataObject> _dataObjectEnumerator;

      private IEnumerable<DataObject> _dataObjects;

      private DataObject _currentDataObject;

      /// <summary>
      /// The two constructors fill either this field or _dataSourceName and _sessionObject, and
      /// setState checks this one first.
      /// </summary>
      private AccessBase _accessBase;

      private object _tag;

      private string _prefix;

      private IEnumerable<DatabaseColumn> _projectedColumns;

      /// <summary>
      /// Filled lazily by SpecifiedColumns.
      /// </summary>
      private IEnumerable<Tuple<DatabaseColumn, int>> _specifiedColumns;

      /// <summary>
      /// Built on first access to DataReader and then reused.
      /// </summary>
      private IDataReader _reader;

      private object _sessionObject;

      private string _dataSourceName;

      /// <summary>
      /// Fields are assigned only when the sequence has at least one item, so for an empty one
      /// every field stays null. Any and GetEnumerator each start their own enumeration, so a
      /// deferred sequence such as a Select is evaluated again.
      /// </summary>
      internal ADOLoader(AccessBase accessBase, IEnumerable<DataObject> dataObjects, object tag, IEnumerable<DatabaseColumn> projectedColumns)
      {
        if (dataObjects.Any<DataObject>())
        {
          _accessBase = accessBase;

          _dataObjects = dataObjects;

          _tag = tag;

          _projectedColumns = projectedColumns;

          _dataObjectEnumerator = _dataObjects.GetEnumerator();
        }
      }

      /// <summary>
      /// Has the same emptiness rule. It is used where no AccessBase exists, so setState takes the
      /// data source name and session object from here instead.
      /// </summary>
      internal ADOLoader(string dataSourceName, object sessionObject, object tag, IEnumerable<DataObject> dataObjects, IEnumerable<DatabaseColumn> projectedColumns)
      {
        if (dataObjects.Any<DataObject>())
        {
          _dataSourceName = dataSourceName;

          _sessionObject = sessionObject;

          _dataObjects = dataObjects;

          _tag = tag;

          _projectedColumns = projectedColumns;

          _dataObjectEnumerator = _dataObjects.GetEnumerator();
        }
      }

      /// <summary>
      /// Gives the CLR type for a DataTable column: for example Int32 maps to long and Bool to
      /// decimal, and any DataType not listed yields null.
      /// </summary>
      private static Type GetSystemTypeFromDataType(DataType dataType)
      {
        switch (dataType)
        {
          case DataType.StringAny:
          case DataType.StringAnsi:
            return typeof(string);

          case DataType.Int32:
            return typeof(long);

          case DataType.Double:
            return typeof(double);

          case DataType.Decimal:
          case DataType.Currency:
          case DataType.Bool:
            return typeof(decimal);

          case DataType.DateTime:
          case DataType.QsDate:
            return typeof(DateTime);

          case DataType.DateTimeOffset:
            return typeof(DateTimeOffset);

          default:
            {
              return null;
            }
        }
      }

      #region Interface Members

      public IDataReader DataReader
      {
        get
        {
          // The table and reader are built only on the first call, and later calls return the same
          // reader instance.
          if (_reader == null)
          {
            var ds = new DataSet();

            var dt = new DataTable();

            foreach (var col in _projectedColumns)
            {
              // The column is named by its alias when one is set and by its name otherwise; for
              // example, column Name with alias N becomes column N.
              var dc = new DataColumn { DataType = GetSystemTypeFromDataType(col.DataType), ColumnName = col.Alias ?? col.Name };

              dt.Columns.Add(dc);
            }

            foreach (var dataObject in _dataObjects)
            {
              var dr = dt.NewRow();

              foreach (var pc in _projectedColumns)
              {
                // The value is looked up by the column's Name, not its alias. Single throws if the
                // data object has no value of that name or has several.
                var value =
                    dataObject
                        .ColumnValues
                        .Where(cv => cv.ColumnName.Equals(pc.Name))
                        .Single()
                        .Value;

                // The value is stored under the same alias-or-name key used when the DataTable
                // column was created above.
                dr[pc.Alias ?? pc.Name] = value;
              }
              dt.Rows.Add(dr);
            }
            ds.Tables.Add(dt);

            // Rows are added in the order of _dataObjects, so the reader yields them in that
            // order.
            _reader = ds.CreateDataReader();
          }
          return _reader;
        }
      }

      public int FieldCount
      {
        get
        {
          // Counts the projected columns; the ConvertTo paths pass an empty sequence, which makes
          // this 0 there.
          return _projectedColumns.Count<DatabaseColumn>();
        }
      }

      public DataObjectLoaderType LoaderType
      {
        get
        {
          // Reports Single for every instance, which is why DataObjectContainerBase.Load tests for
          // ADOLoader before it looks at LoaderType.
          return DataObjectLoaderType.Single;
        }
      }

      public string Prefix
      {
        set
        {
          _prefix = value;
        }
      }

      public object Tag
      {
        get
        {
          return _tag;
        }
      }

      internal DataObject Current
      {
        get
        {
          // Null before the first Read and again after Read returns false.
          return _currentDataObject;
        }
      }

      internal T CastCurrent<T>() where T : class
      {
        // Throws InvalidCastException both when the current object is of another type and when
        // there is no current object.
        T castObj = _currentDataObject as T;
        if (castObj == null)
        {
          throw new InvalidCastException(string.Format("Cannot cast current DataObject to type {0}", typeof(T)));
        }
        else
        {
          return castObj;
        }
      }

      public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns
      {
        get
        {
          if (_specifiedColumns == null)
          {
            // Pairs each projected column with its zero-based position, for example [Id, Name]
            // becomes (Id,0) and (Name,1); GetValue(int) looks the column up by that position.
            _specifiedColumns = _projectedColumns.Select((c, index) => Tuple.Create(c, index));
          }
          return _specifiedColumns;
        }
      }

      public IEnumerable<DatabaseColumn> Fields
      {
        get
        {
          return _projectedColumns;
        }
      }

      public void Dispose()
      {
        ;
      }

      public string GetName(int ordinal)
      {
        throw new NotImplementedException();
      }

      public object GetValue(int ordinal)
      {
        if (_currentDataObject == null)
        {
          throw new NullReferenceException("The current data object has not been loaded");
        }
        // Single throws if no projected column has this ordinal; with two projected columns, for
        // example, ordinal 2 fails here.
        var column = this.SpecifiedColumns.Single((Tuple<DatabaseColumn, int> x) => x.Item2 == ordinal).Item1;
        var table = TableDefinitionManager.GetTableDefinition(_currentDataObject, false);
        // The value is returned only when column.Equals, given the column's own name and the
        // current object's table definition, returns true; otherwise the ordinal is reported as
        // out of range.
        if (column.Equals(column.Name, table, false))
        {
          return
              _currentDataObject
                  .ColumnValues
                  .Where(cv => cv.ColumnName.Equals(column.Name))
                  .Single()
                  .Value;
        }
        else
        {
          throw new IndexOutOfRangeException("Cannot find ColumnValue at ordinal " + ordinal);
        }
      }

      /// <summary>
      /// Works like the ordinal overload but takes the column directly; on a mismatch it throws
      /// ArgumentException that names the column and the table.
      /// </summary>
      public object GetValue(DatabaseColumn column)
      {
        if(_currentDataObject == null)
        {
          throw new NullReferenceException("The current data object has not been loaded");
        }
        var table = TableDefinitionManager.GetTableDefinition(_currentDataObject, false);
        if (column.Equals(column.Name, table, false))
        {
          return
              _currentDataObject
                  .ColumnValues
                  .Where(cv => cv.ColumnName.Equals(column.Name))
                  .Single()
                  .Value;
        }
        else
        {
          throw new ArgumentException(string.Format("Column '{0}' does not exist in loaded DataObject '{1}')", column.Name, table.TableName));
        }
      }

      public void Load<T>(T dataObject) where T : class
      {
        // State is applied before loading, so the target already has its data source, session and
        // flags when its own Load runs.
        setState(dataObject);

        // A DataObject target, when objects are present, receives only what setState gave it. An
        // IDataLoadable target calls back into its Load(IDataObjectLoader) with this loader;
        // DataObjectContainerBase, for example, then takes Current as its wrapped object.
        if (typeof(DataObject).IsAssignableFrom(dataObject.GetType()) && _dataObjects.Any())
        {

        }
        else if (DataObjectUtility<T>.IsDataLoadable)
        {
          (dataObject as IDataLoadable).Load(this);
        }
        else
        {
          // Reached only for a target that is neither a DataObject with data present nor
          // IDataLoadable.
          throw new InvalidOperationException("Unable to load database object because it does not implement IDataLoadable");
        }
      }

      private void setState<T>(T dataObject) where T : class
      {
        // Marks the target as existing and unchanged, because it comes from loaded data.
        if (DataObjectUtility<T>.IsDataState)
        {
          var stateDO = dataObject as IDataState;
          stateDO.IsNew = false;
          stateDO.IsDirty = false;
        }

        // When an access base is present it wins, and the session is attached through
        // OnSessionAttach rather than by assigning SessionObject.
        if(_accessBase != null)
        {
          if (DataObjectUtility<T>.IsDatasourceState)
          {
            (dataObject as IDatasourceState).DataSourceName = _accessBase.DataSourceName;
          }

          if (DataObjectUtility<T>.IsSessionState)
          {
            _accessBase.OnSessionAttach(dataObject as ISessionState);
          }
        }
        else if(!string.IsNullOrEmpty(_dataSourceName) || _sessionObject != null)
        {
          // This branch runs when either a name or a session object is present, and then assigns
          // both, including whichever one is missing. With neither present, no source or session
          // state is touched.
          if (DataObjectUtility<T>.IsDatasourceState)
          {
            (dataObject as IDatasourceState).DataSourceName = _dataSourceName;
          }

          if (DataObjectUtility<T>.IsSessionState)
          {
            var sso = dataObject as ISessionState;
            if(sso != null)
            {
              sso.SessionObject = _sessionObject;
            }
          }
        }
      }

      public bool Read()
      {
        // Keeps returning false once the sequence is exhausted, and from the start for a loader
        // built on an empty sequence.
        if (_dataObjectEnumerator != null && _dataObjectEnumerator.MoveNext())
        {
          _currentDataObject = _dataObjectEnumerator.Current;
          return true;
        }
        else
        {
          _currentDataObject = null;
          return false;
        }
      }

      public long GetInt64(int ordinal)
      {
        // The typed getters pass the GetValue result through Convert, so a stored decimal 12.6,
        // for example, comes back from GetInt64 as 13 after rounding.
        return Convert.ToInt64(this.GetValue(ordinal));
      }

      public string GetString(int ordinal)
      {
        return Convert.ToString(this.GetValue(ordinal));
      }

      public double GetDouble(int ordinal)
      {
        return Convert.ToDouble(this.GetValue(ordinal));
      }

      public decimal GetDecimal(int ordinal)
      {
        return Convert.ToDecimal(this.GetValue(ordinal));
      }

      public DateTime GetDateTime(int ordinal)
      {
        return Convert.ToDateTime(this.GetValue(ordinal));
      }

      public int GetOrdinal(string columnName)
      {
        throw new NotImplementedException();
      }

      public DateTimeOffset GetDateTimeOffset(int ordinal)
      {
        throw new NotImplementedException();
      }

      #endregion Interface Members
    }

    #endregion ADOLoader

    /// <summary>
    /// Chooses how the context reaches the database, in this order: the access base's open
    /// transaction, then the access base's data source when its database properties match the
    /// operation's, and otherwise the operation database's connection string settings.
    /// </summary>
    private static DatabaseContext createDatabaseContext(DataOperation dOp)
    {
      DatabaseContext context;

      // The context is opened by the access base's data source name and joined to its transaction,
      // so the query runs inside that transaction.
      if(dOp.DataAccessBase.Transaction != null)
      {
        context = new DatabaseContext(dOp.DataAccessBase.Database.Properties.DataSourceName);

        context.UseTransaction(dOp.DataAccessBase.Transaction);
      }
      else if (dOp.Database.Properties.Equals(dOp.DataAccessBase.Database.Properties))
      {
        context = new DatabaseContext(dOp.DataAccessBase.Database.Properties.DataSourceName);
      }
      else
      {
        // Used when the operation's database differs from the access base's and no transaction is
        // open.
        context = new DatabaseContext(dOp.Database.Properties.ConnectionStringSettings);
      }

      return context;
    }

    #region Queries
    [Obsolete("Deprecated.Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable() in Meldanix.Data")]
    public static AggregateDataObject Execute(this IQuery query, DataOperation dOp, params object[] placeholderValues)
    {
      // Only the first aggregate is returned, and null when the query yields none.
      return createDatabaseContext(dOp).Execute(query, placeholderValues).FirstOrDefault();
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static T ExecuteAs<T>(this IQuery query, DataOperation dOp, params object[] placeholderValues)
      where T : DataObjectContainerBase, IDataLoadable, new()
    {
      var context = createDatabaseContext(dOp);
      T currentDataObject = default(T);
      // Only the first aggregate is used; any further ones are ignored.
      var agObj = context.Execute(query, placeholderValues).FirstOrDefault();

      if (agObj != null)
      {
        // The loader carries the access base, so setState takes the data source and session from
        // it, along with the aggregate's data objects and the query's projected columns.
        var adLoader = new ADOLoader
                (
                    dOp.DataAccessBase,
                    agObj.GetDataObjects().Select (x => x.Value),
                    dOp.Tag,
                    query.ProjectedColumns
                );

        using (adLoader)
        {
          // With no data objects the result is default(T), which is null because T is a class.
          if (!adLoader.Read())
          {
            return currentDataObject;
          }
          else
          {
            currentDataObject = new T();

            if (typeof(DataObjectContainerBase).IsAssignableFrom(typeof(T)))
            {
              // For types other than DataObjectContainer<X> itself, such as subclasses, the
              // wrapped object is set to Current by reflection before loading.
              // DataObjectContainer<X> instead receives it in its own Load when adLoader.Load
              // calls back.
              if (!typeof(T).IsGenericType || !(typeof(T).GetGenericTypeDefinition().Equals(typeof(DataObjectContainer<>))))
              {
                typeof(T)
                 .GetProperty("baseDataObject", BindingFlags.Instance | BindingFlags.NonPublic)
                 .SetValue(currentDataObject, adLoader.Current);
              }
            }
            // Applies the state and then lets the container load from the loader.
            adLoader.Load(currentDataObject);
          }
        }
      }
      return currentDataObject;
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static T ConvertTo<T, D>(this DataTable dataTable, string dataSource, object thisSession = null, object tag = null)
      where T : class, IDataObjectList, IDataLoadable, new()
      where D : DataObject, new()
    {
      // A new T is returned even for an empty table, but in that case it has no data source or
      // session state.
      T currentDataObject = new T();

      var dos = new List<DataObject>();
      using (var dr = dataTable.CreateDataReader())
      {
        // Each row is read into its own new D through DataTableObjectLoader before any state is
        // set on the list.
        var dloader = DataTableObjectLoader.Create<D>(dr);
        while (dloader.Read())
        {
          var dataObject = new D();
          dataObject.Load(dloader);
          dos.Add(dataObject);
        }
      }

      if (dos.Any())
      {
        if (DataObjectUtility<T>.IsDatasourceState)
        {
          (currentDataObject as IDatasourceState).DataSourceName = dataSource;
        }

        if (DataObjectUtility<T>.IsSessionState)
        {
          var sso = currentDataObject as ISessionState;
          if (sso != null)
          {
            sso.SessionObject = thisSession;
          }
        }

        // The loader gets no projected columns, so FieldCount is 0 and the ordinal getters find no
        // column; the list receives the objects only through its Load.
        var adLoader = new ADOLoader
                (
                    dataSource,
                    thisSession,
                    tag,
                    dos,
                    Enumerable.Empty<DatabaseColumn>()
                );

        using (adLoader)
        {
          currentDataObject.Load(adLoader);
        }
      }

      return currentDataObject;
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static T ConvertTo<T>(this IEnumerable<AggregateDataObject> dataObjects, string dataSource, object thisSession = null, object tag = null)
      where T : class, IDataObjectList, IDataLoadable, new()
    {
      T currentDataObject = new T();

      // The list gets its source and session only when there is at least one aggregate; otherwise
      // it is returned empty.
      if (dataObjects.Any())
      {
        if (DataObjectUtility<T>.IsDatasourceState)
        {
          (currentDataObject as IDatasourceState).DataSourceName = dataSource;
        }

        if (DataObjectUtility<T>.IsSessionState)
        {
          var sso = currentDataObject as ISessionState;
          if (sso != null)
          {
            sso.SessionObject = thisSession;
          }
        }

        // Flattens every aggregate's data objects, in order, into one sequence for the loader.
        var adLoader = new ADOLoader
                (
                    dataSource,
                    thisSession,
                    tag,
                    dataObjects.SelectMany(x => x.GetDataObjects()).Select(x => x.Value),
                    Enumerable.Empty<DatabaseColumn>()
                );

        using (adLoader)
        {
          currentDataObject.Load(adLoader);
        }
      }

      return currentDataObject;
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static TContainer ConvertTo<TDataObject, TContainer>(this IEnumerable<TDataObject> dataObjects, string dataSource, object thisSession = null, object tag = null)
      where TDataObject : DataObject, new()
      where TContainer : class, IDataObjectList, IDataLoadable, new()
    {
      TContainer currentDataObject = new TContainer();

      // Follows the same pattern as the other list overloads, but the caller's data objects go to
      // the loader without any flattening.
      if (dataObjects.Any())
      {
        if (DataObjectUtility<TContainer>.IsDatasourceState)
        {
          (currentDataObject as IDatasourceState).DataSourceName = dataSource;
        }

        if (DataObjectUtility<TContainer>.IsSessionState)
        {
          var sso = currentDataObject as ISessionState;
          if (sso != null)
          {
            sso.SessionObject = thisSession;
          }
        }

        var adLoader = new ADOLoader
                (
                    dataSource,
                    thisSession,
                    tag,
                    dataObjects,
                    Enumerable.Empty<DatabaseColumn>()
                );

        using (adLoader)
        {
          currentDataObject.Load(adLoader);
        }
      }

      return currentDataObject;
    }

    public static GenericDataObjectList ConvertToGenericList<TDataObject>(this IDisposableResults results)
      where TDataObject : DataObject, new()
    {
      // Every row becomes a GenericDataObject built on the table definition of TDataObject.
      var table = TableDefinitionManager.GetTableDefinition<TDataObject>(false);

      var list = new GenericDataObjectList(TableDefinitionManager.GetTableDefinition<TDataObject>(false));

      // MoveNext advances the results one row at a time, so an empty result gives an empty list.
      while (results.MoveNext())
      {
        var gdo = new GenericDataObject(table);
        gdo.Load(results);

        list.Add(gdo);
      }
      return list;
    }

    public static GenericDataObjectList ConvertToGenericList(this IDisposableResults results)
    {
      // Uses the same loop without a table definition, so each GenericDataObject takes its shape
      // from the results alone.
      var list = new GenericDataObjectList();

      while (results.MoveNext())
      {
        var gdo = new GenericDataObject();
        gdo.Load(results);

        list.Add(gdo);
      }
      return list;
    }

    public static GenericDataObject ConvertToGeneric(this IDisposableResults results)
    {
      // Consumes only the first row, returns null when there is none, and leaves any later rows
      // unread.
      if (!results.MoveNext())
      {
        return null;
      }

      var gdo = new GenericDataObject();
      gdo.Load(results);

      return gdo;
    }

    public static GenericDataObject ConvertToGeneric<TDataObject>(this IDisposableResults results)
      where TDataObject : DataObject, new()
    {
      if (!results.MoveNext())
      {
        return null;
      }

      // Works like the untyped overload, but the object is built on the table definition of
      // TDataObject.
      var gdo = new GenericDataObject(TableDefinitionManager.GetTableDefinition<TDataObject>(false));
      gdo.Load(results);

      return gdo;
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static T ConvertTo<T>(this AggregateDataObject dataObject, string dataSource, object thisSession = null, object tag = null)
      where T : DataObjectContainerBase, IDataLoadable, new()
    {
      T currentDataObject = default(T);

      // Follows the same steps as ExecuteAs, but the source is the given aggregate, and the state
      // comes from dataSource and thisSession instead of an access base.
      using (var adLoader = new ADOLoader
                (
                    dataSource,
                    thisSession,
                    tag,
                    dataObject.GetDataObjects().Select(x => x.Value),
                    Enumerable.Empty<DatabaseColumn>()
                ))
      {
        if (!adLoader.Read())
        {
          return currentDataObject;
        }
        else
        {
          currentDataObject = new T();

          if (typeof(DataObjectContainerBase).IsAssignableFrom(typeof(T)))
          {
            if (!typeof(T).IsGenericType || !(typeof(T).GetGenericTypeDefinition().Equals(typeof(DataObjectContainer<>))))
            {
              typeof(T)
                  .GetProperty("baseDataObject", BindingFlags.Instance | BindingFlags.NonPublic)
                  .SetValue(currentDataObject, adLoader.Current);
            }
          }
          adLoader.Load(currentDataObject);
        }

      }
      return currentDataObject;
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static TBusiness ConvertTo<TDataObject, TBusiness>(this TDataObject dataObject, string dataSource, object thisSession = null, object tag = null)
       where TDataObject : DataObject, new()
       where TBusiness : DataObjectContainerBase, IDataLoadable, new()
    {
      TBusiness currentDataObject = default(TBusiness);

      // Wraps the single object in a one-element list, so the first Read succeeds once and Current
      // becomes that object.
      using (var adLoader = new ADOLoader
                (
                    dataSource,
                    thisSession,
                    tag,
                    new List<TDataObject> { dataObject },
                    Enumerable.Empty<DatabaseColumn>()
                ))
      {
        if (!adLoader.Read())
        {
          return currentDataObject;
        }
        else
        {
          currentDataObject = new TBusiness();
          if(typeof(DataObjectContainerBase).IsAssignableFrom(typeof(TBusiness)))
          {
            if(!typeof(TBusiness).IsGenericType || !(typeof(TBusiness).GetGenericTypeDefinition().Equals(typeof(DataObjectContainer<>))))
            {
              typeof(TBusiness)
                  .GetProperty("baseDataObject", BindingFlags.Instance | BindingFlags.NonPublic)
                  .SetValue(currentDataObject, adLoader.Current);
            }
          }
          adLoader.Load(currentDataObject);
        }

      }
      return currentDataObject;
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static TList ExecuteListAs<TList>(this IQuery query, DataOperation dOp, params object[] placeholderValues)
      where TList : class, IDataObjectList, IDataLoadable, new()
    {
      var context = createDatabaseContext(dOp);

      var list = new TList();

      var results = context.Execute(query, placeholderValues);

      // When the query yields nothing, the new list is returned without a data source or session.
      if (results.Any())
      {
        if (DataObjectUtility<TList>.IsDatasourceState)
        {
          (list as IDatasourceState).DataSourceName = dOp.DataAccessBase.DataSourceName;
        }

        if (DataObjectUtility<TList>.IsSessionState)
        {
          dOp.DataAccessBase.OnSessionAttach(list as ISessionState);
        }

        // Feeds the data objects of all aggregates, flattened in order, to one loader that also
        // carries the access base and the projected columns.
        var loader = new ADOLoader
                    (
                    dOp.DataAccessBase,
                    results.SelectMany(x => x.GetDataObjects())
                           .Select(x => x.Value),
                    dOp.Tag,
                    query.ProjectedColumns
                    );

        using (loader)
        {
          list.Load(loader);
        }
      }

      return list;
    }

    [Obsolete("Unless you need to hold the database connection open, you should use ExecuteList", false)]
    public static TList ExecuteResultsAs<TList>(this IQuery query, DataOperation dOp, params object[] placeholderValues)
      where TList : DataObjectResultsSkeleton, new()
    {
      // The context is built straight from the operation database's data source name, not through
      // createDatabaseContext.
      var context = new DatabaseContext(dOp.Database.Properties.DataSourceName);

      var list = new TList();

      // State is set before the query runs, so the list carries it even if the reader has no rows.
      if (DataObjectUtility<TList>.IsDatasourceState)
      {
        (list as IDatasourceState).DataSourceName = dOp.DataAccessBase.DataSourceName;
      }

      if (DataObjectUtility<TList>.IsSessionState)
      {
        dOp.DataAccessBase.OnSessionAttach(list as ISessionState);
      }

      var results = context.ExecuteDataReader(query, placeholderValues);

      // The open data reader goes to the list together with the access base, the tag and a copied
      // list of projected columns; it is not disposed here.
      list.Initialize
      (
          dOp.DataAccessBase,
          results,
          dOp.Tag,
          query.ProjectedColumns.ToList()
      );

      return list;
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static T Execute<T>(this IQuery query, DataOperation dOp, params object[] placeholderValues)
      where T : DataObject, IDataLoadable, new()
    {
      var aggregateObject = createDatabaseContext(dOp)
                              .Execute(query, placeholderValues)
                              .FirstOrDefault();

      // Returns the T data object of the first aggregate, or null when there is none.
      return aggregateObject != null ? aggregateObject.GetDataObject<T>() : default(T);
    }

    [Obsolete("Deprecated. Consider using DatabaseContext in Meldanix.Data")]
    public static DataObjectList<T> ExecuteList<T>(this IQuery query, DataOperation dOp, params object[] placeholderValues)
      where T : DataObject, IDataLoadable, new()
    {
      // Takes one T from each aggregate through GetDataObject<T> and wraps them all in a
      // DataObjectList<T>.
      return new DataObjectList<T>(createDatabaseContext(dOp).Execute(query, placeholderValues).Select(x => x.GetDataObject<T>()));
    }

    public static IEnumerable<AggregateDataObject> ExecuteList(this IQuery query, DataOperation dOp, params object[] placeholderValues)
    {
      // Returns the aggregates exactly as the context produced them.
      return createDatabaseContext(dOp).Execute(query, placeholderValues);
    }

    #endregion Queries

    #region Modifiers

    [Obsolete("Deprecated.Refer to DatabaseContext.Execute(), ExecuteDataSet() or ExecuteDataTable()")]
    public static long Execute(this IModifierQuery query, DataOperation dOp, params object[] placeholderValues)
    {
      // Runs the modifier query on the chosen context and returns the long result of that
      // execution.
      return createDatabaseContext(dOp).Execute(query, placeholderValues);
    }

    #endregion Modifiers
  }
}
