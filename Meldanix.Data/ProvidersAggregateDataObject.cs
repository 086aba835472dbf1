using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Query.Functions;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// Holds one loaded DataObject per table alias for a row produced by a multi-table query, plus
    /// the aggregate values loaded with it.
    /// </summary>
    internal class ProvidersAggregateDataObject : AggregateDataObject
    {
        #region Private Fields

        private DataObjectDictionary _data;
        private IEnumerable<AliasedTable> _aliases;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidersAggregateDataObject"/> class.
        /// </summary>
        internal ProvidersAggregateDataObject(DataObjectDictionary dataObjects, IEnumerable<AliasedTable> aliases)
        {
            _data = dataObjects;
            _aliases = aliases;
        }

        #endregion

        #region Properties


        #region IsNew

        /// <summary>
        /// A computed flag that is True if all contained data objects are new, otherwise is False
        /// </summary>
        public override bool IsNew
        {
            // All on an empty dictionary yields true, so an aggregate with no entries counts as
            // new.
            get { return _data.Values.All(o => o.IsNew); }
            set
            {
                // The setter pushes the flag down to every contained object; this aggregate keeps
                // no flag of its own.
                foreach (DataObject o in _data.Values)
                    o.IsNew = value;
            }
        }

        #endregion

        #region IsDirty

        /// <summary>
        /// A computed flag that is True if all of the contained data objects in the dictionary are dirty, otherwise is False.
        /// </summary>
        public override bool IsDirty
        {
            // True only when every part is dirty; a single changed part does not make the
            // aggregate dirty.
            get { return _data.Values.All(o => o.IsDirty); }
            set
            {
                foreach (DataObject o in _data.Values)
                    o.IsDirty = value;
            }
        }

        #endregion

        #endregion

        #region other methods

        /// <summary>
        /// Creates a cloned deep copy of the data object.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The alias list is shared with the copy, not duplicated; only the data objects are
            // cloned.
            ProvidersAggregateDataObject copy = new ProvidersAggregateDataObject(new DataObjectDictionary(_data.Count), _aliases);
            foreach (var o in _data)
                copy._data.Add(o.Key, (DataObject)o.Value.Clone());
            
            return copy;
        }

        /// <summary>
        /// Loads data objects using the specified <see cref="IDataObjectLoader"/>
        /// </summary>
        /// <param name="loader">the data object loader to populate with</param>
        public override void Load(IDataObjectLoader loader)
        {
            // A null loader is ignored silently and nothing is loaded.
            if (loader != null)
            {
                DataObjectLoader dataObjectLoader = loader as DataObjectLoader;
                foreach (var o in _data)
                {
                    if (dataObjectLoader != null)
                    {
                        // Point the loader at the current alias before each load so every data
                        // object reads only its own aliased columns.
                        if (dataObjectLoader.FilterAlias == null || !dataObjectLoader.FilterAlias.Equals(o.Key))
                        {
                            dataObjectLoader.FilterAlias = o.Key;
                        }
                    }
                    o.Value.Load(loader);
                    // Aggregate values are loaded only when a function column exists and this
                    // object has not already loaded each of them.
                    if (HasFunctionColumns && !o.Value.IsEachSQLFunctionLoaded)
                    {
                        o.Value.LoadSQLFunctions(loader);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the mapping information in the given IDataObjectLoader and caches it for performance purposes
        /// </summary>
        /// <param name="dataObjectLoader">the data object loader to prepare the loader for load</param>
        internal override void PrepareForLoad(IDataObjectLoader dataObjectLoader)
        {
            foreach (var entry in _data)
            {
                entry.Value.PrepareForLoad(dataObjectLoader);
            }
        }

        /// <summary>
        /// Creates a deep clone of this instance after it has been loaded from the database
        /// object as the new base of data.
        /// </summary>
        /// <returns></returns>
        internal override AggregateDataObject CopyAfterLoading()
        {
            // Keys stay the same, so alias lookups on the copy still match.
            ProvidersAggregateDataObject copy = new ProvidersAggregateDataObject(new DataObjectDictionary(_data.Count), _aliases);
            foreach (var o in _data)
                copy._data.Add(o.Key, o.Value.CopyAfterLoading());

            return copy;
        }

        #endregion

        #region AggregateDataObject methods (Interface, see QueryBuilder documentation)

        #region SQL Functions

        /// <summary>
        /// Determines whether this instance has any formula columns attached to it.
        /// </summary>
        public override bool HasFunctionColumns
        {
            // True if any contained object has at least one function column.
            get { return _data.Values.Any(x => x.FunctionColumns.Any()); }
        }

        /// <summary>
        /// Gets the SQL Count of the column
        /// </summary>
        /// <param name="column">the database column to get the value from</param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public override long? GetSqlCount(DatabaseColumn column, string alias = null)
        {
            // An alias that is not present yields 0 instead of an error, unlike a missing function
            // column, which throws.
            if(alias != null && !_data.ContainsKey(alias))
                return 0;

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Count, false, alias);
            validateSQLFunction(sqlFuncData, column, "COUNT", false);
            // The unboxing cast requires GetValue to return a boxed long; any other boxed type
            // throws InvalidCastException.
            return (long)sqlFuncData.GetValue();
        }

        private SQLFunction getSQLFunction(DatabaseColumn column, SQLFunctionType sqlFunctionType, bool isDistinct, string alias)
        {
            var dataObject = getDataObject(column, alias);

            if (dataObject == null)
                return null;

            // SingleOrDefault throws when two function columns share the name, type and distinct
            // flag.
            return dataObject.GetFunctionColumns().SingleOrDefault(func => String.Equals(func.Name, column.Name) && func.SQLFunctionType == sqlFunctionType && func.IsDistinct == isDistinct);
        }

        /// <summary>
        /// Returns data this column is mapped to.
        /// </summary>
        /// <param name="column">The column to look for.</param>
        /// <param name="alias">The alias to get from.</param>
        /// <returns></returns>
        private DataObject getDataObject(DatabaseColumn column, string alias)
        {
            // Without an alias, the object is matched by table name; the same table under two
            // aliases makes SingleOrDefault throw.
            if (string.IsNullOrEmpty(alias))
            {
                return _data.Values.SingleOrDefault(z => String.Equals(z.GetTableDefinition().TableName, column.TableDefinition.TableName));
            }
            else
            {
                DataObject dataObj;
                // A missing alias leaves dataObj null, which callers turn into the "does not
                // exist" error.
                _data.TryGetValue(alias, out dataObj);
                return dataObj;
            }
        }

        /// <summary>
        /// Gets the SQL DISTINCT Count of the column
        /// </summary>
        /// <param name="column">the database column</param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public override long? GetSqlDistinctCount(DatabaseColumn column, string alias = null)
        {
            if (alias != null && !_data.ContainsKey(alias))
                return 0;

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Count, true, alias);
            validateSQLFunction(sqlFuncData, column, "COUNT", true);
            // Same unboxing rule as GetSqlCount, with the distinct flag set.
            return (long)sqlFuncData.GetValue();
        }

        /// <summary>
        /// Gets the SQL Max of the column
        /// </summary>
        /// <param name="column">the database column</param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public override object GetSqlMax(DatabaseColumn column, string alias = null)
        {
            // Unlike the counts, an absent alias gives null here, because MAX has no neutral
            // value.
            if (alias != null && !_data.ContainsKey(alias))
                return null;

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Max, false, alias);
            validateSQLFunction(sqlFuncData, column, "MAX", false);
            return sqlFuncData.GetValue();
        }

        /// <summary>
        /// Gets the SQL Max of the column, as the same column type
        /// </summary>
        /// <typeparam name="T">the resulting column type</typeparam>
        /// <param name="column">the database column</param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public override T GetSqlMaxColumn<T>(T column, string alias = null)
        {
            if (alias != null && !_data.ContainsKey(alias))
                return default(T);

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Max, false, alias);
            validateSQLFunction(sqlFuncData, column, "MAX", false);
            // The result is a clone of the column given, carrying the MAX value; the argument
            // itself is not changed.
            T returnColumn = (T)column.Clone();
            returnColumn.SetValue(sqlFuncData.GetValue());
            return returnColumn;
        }

        /// <summary>
        /// Gets the SQL Min of the column
        /// </summary>
        /// <param name="column">the database column</param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public override object GetSqlMin(DatabaseColumn column, string alias = null)
        {
            if (alias != null && !_data.ContainsKey(alias))
                return null;

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Min, false, alias);
            validateSQLFunction(sqlFuncData, column, "MIN", false);
            return sqlFuncData.GetValue();
        }

        /// <summary>
        /// Gets the SQL Min of the column, as the same column type
        /// </summary>
        /// <typeparam name="T">the resulting column type</typeparam>
        /// <param name="column">the database column to get the value from</param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public override T GetSqlMinColumn<T>(T column, string alias = null)
        {
            if (alias != null && !_data.ContainsKey(alias))
                return default(T);

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Min, false, alias);
            validateSQLFunction(sqlFuncData, column, "MIN", false);
            T returnColumn = (T)column.Clone();
            returnColumn.SetValue(sqlFuncData.GetValue());
            return returnColumn;
        }

        /// <summary>
        /// Gets the SQL sum of the column
        /// </summary>
        /// <param name="column">the database column to get the value from</param>
        /// <returns></returns>
        public override decimal? GetSqlSum(DatabaseColumn column, string alias = null)
        {
            // An absent alias gives a sum of 0, not null.
            if (alias != null && !_data.ContainsKey(alias))
                return 0;

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Sum, false, alias);
            validateSQLFunction(sqlFuncData, column, "SUM", false);
            // InvariantCulture keeps the conversion independent of the thread culture; GetValue
            // must hold a value Convert can turn into a decimal.
            return Convert.ToDecimal(sqlFuncData.GetValue(), CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Gets the SQL Sum of the column, as the same column type
        /// </summary>
        /// <typeparam name="T">the resulting column type</typeparam>
        /// <param name="column">the database column to get the value from</param>
        /// <param name="alias"></param>
        /// <returns></returns>
        public override T GetSqlSumColumn<T>(T column, string alias = null)
        {
            if (alias != null && !_data.ContainsKey(alias))
                return default(T);

            var sqlFuncData = getSQLFunction(column, SQLFunctionType.Sum, false, alias);
            validateSQLFunction(sqlFuncData, column, "SUM", false);
            // Same pattern as GetSqlMaxColumn: a clone of the column given, carrying the loaded
            // value.
            T returnColumn = (T)column.Clone();
            returnColumn.SetValue(sqlFuncData.GetValue());
            return returnColumn;
        }

        private static void validateSQLFunction(SQLFunction funcCol, DatabaseColumn column, String functionName, bool isDistinct)
        {
            // Null means no function column was requested for this column with this type and
            // distinct flag.
            if (funcCol == null)
            {
                // The message renders, for example, COUNT( DISTINCT Docs.Id ).
                throw new InvalidOperationException(StringFormatter.Invariant("Value does not exist for {2}({3} {0}.{1} ).  Check column name and SQL function type.", column.TableDefinition.TableName, column.Name, functionName, isDistinct ? " DISTINCT" : ""));
            }
            // The function column exists but no value was read into it during load.
            if (funcCol.IsNull)
            {
                throw new InvalidOperationException(StringFormatter.Invariant("Value has not been loaded for {2}({3} {0}.{1} ).", column.TableDefinition.TableName, column.Name, functionName, isDistinct ? " DISTINCT" : ""));
            }
        }

        #endregion

        /// <summary>
        /// Get the data object for the given alias or if an alias is not given, the first one with matching type.
        /// </summary>
        /// <typeparam name="T">the type of the data object to get</typeparam>
        /// <param name="alias"></param>
        public override T GetDataObject<T>(string alias = null)
        {
            // A blank or whitespace alias falls through to the lookup by type.
            if (!string.IsNullOrWhiteSpace(alias))
            {
                DataObject result;
                // The cast throws if the object under this alias is not of type T.
                return _data.TryGetValue(alias, out result) ? (T) result : null;
            }
            else
            {
                // Only entries with a generated default alias qualify, so an object registered
                // under an explicit alias is never found by type.
                var firstInstanceOf = _aliases
                    .Where(z => z.UseDefaultAlias && z.TableDefinition.Equals(TableDefinitionManager.GetTableDefinition<T>()));

                DataObject result;
                if (firstInstanceOf.Any() && _data.TryGetValue(firstInstanceOf.First().Alias, out result))
                    return (T) result;
                return null;
            }
        }

        public override DataObject GetDataObject(DataObject inputDataObj, string alias = null)
        {
            // Same lookup rules as the generic overload, but matched against the given object's
            // table definition.
            if (!string.IsNullOrWhiteSpace(alias))
            {
                DataObject result;
                return _data.TryGetValue(alias, out result) ? result : null;
            }
            else
            {
                var firstInstanceOf = _aliases
                    .Where(z => z.UseDefaultAlias && z.TableDefinition.Equals(inputDataObj.GetTableDefinition()));

                DataObject result;
                if (firstInstanceOf.Any() && _data.TryGetValue(firstInstanceOf.First().Alias, out result))
                    return result;
                return null;

            }
        }

        public override IEnumerable<KeyValuePair<string, DataObject>> GetDataObjects()
        {
            // Returns the live dictionary, so callers see the data objects themselves, not copies.
            return _data;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Create an instance of this object for test purposes.
        /// </summary>
        /// <returns>the instance</returns>
        internal static ProvidersAggregateDataObject CreateMockQueryObject(IEnumerable<DataObject> dataObjects)
        {
            // Build a paired array by auto-generating aliases, use the other method to reduce complexity
            var out_dataObjects = new List<Tuple<string, DataObject>>();
            // A null alias in each pair asks the array overload to generate tbl1, tbl2 and so on.
            foreach (var dobj in dataObjects)
            {
                out_dataObjects.Add(new Tuple<string, DataObject>(null, dobj));
            }
            return CreateMockQueryObject(out_dataObjects.ToArray());
        }

        /// <summary>
        /// Create an instance of this object for test purposes, based on the given aliases/data objects
        /// </summary>
        /// <returns>the instance</returns>
        internal static ProvidersAggregateDataObject CreateMockQueryObject(System.Tuple<String, DataObject>[] dataObjects)
        {
            DataObjectDictionary out_dataObjects = new DataObjectDictionary(dataObjects.Length);
            List<AliasedTable> aliases = new List<AliasedTable>(dataObjects.Length);
            // Pre-incremented, so the first generated alias is "tbl1".
            int autoAliasIndex = 0; //Autogenerated aliases start at 1.
            foreach (var dataObjPair in dataObjects)
            {
                var alias = dataObjPair.Item1;
                var dataObj = dataObjPair.Item2;
                var aliasModel = new AliasedTable(dataObj.GetTableDefinition());
                if (String.IsNullOrEmpty(alias))
                {
                    alias = String.Format("tbl{0}", ++autoAliasIndex);
                    aliasModel.UseDefaultAlias = true;
                }
                aliasModel.Alias = alias;
                // Mock objects start out neither dirty nor new, like rows just loaded.
                dataObj.IsDirty = false;
                dataObj.IsNew = false;

                // check if already added
                if (aliases.Any(z => z.UseDefaultAlias && aliasModel.UseDefaultAlias && String.Equals(z.TableDefinition.TableName, aliasModel.TableDefinition.TableName) || String.Equals(z.Alias, alias)))
                    throw new ArgumentException("Cannot create a mock AggregateDataObject with more than one of the same DataObject");

                // Alias keys ignore case while the duplicate check above compares
                // case-sensitively, so "A" and "a" pass that check and Add throws
                // ArgumentException here.
                out_dataObjects.Add(alias, dataObj);
                aliases.Add(aliasModel);
            }

            return new ProvidersAggregateDataObject(out_dataObjects, aliases);
        }

        /// <summary>
        /// Create a list of instances of this object for test purposes
        /// </summary>
        /// <returns>the instances for use in testing</returns>
        internal static IEnumerable<ProvidersAggregateDataObject> CreateMockQueryObjects(DataObject[][] dataObjects)
        {
            var out_dataObjects = new List<ProvidersAggregateDataObject>();
            foreach (var dobjs in dataObjects)
            {
                // Each inner array becomes one aggregate, with aliases numbered from tbl1 inside
                // each one.
                out_dataObjects.Add(CreateMockQueryObject(dobjs));
            }
            return out_dataObjects;
        }


        /// <summary>
        /// Create a list of instances of this object for test purposes, with the given alias/data pairs.
        /// </summary>
        /// <returns>the instances for use in testing</returns>
        internal static IEnumerable<ProvidersAggregateDataObject> CreateMockQueryObjects(System.Tuple<String, DataObject>[][] dataObjects)
        {
            var out_dataObjects = new List<ProvidersAggregateDataObject>();
            foreach (var dobjs in dataObjects)
            {
                out_dataObjects.Add(CreateMockQueryObject(dobjs));
            }
            return out_dataObjects;
        }
        #endregion
    }
}
