using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Meldanix.Data.DataOperation;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Query.Functions;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// Base class for auto-generated OnBase data object classes.
    /// </summary>
    [Serializable]
    public abstract class DataObject : IDataState, IDataLoadable, ICloneable
    {
        #region Constructor
        /// <summary>
        /// Constructor. Creates a new instance of a data object.
        /// </summary>
        protected DataObject()
        {
        }
        #endregion

        #region Initialize Columns
        /// <summary>
        /// Initializes all the <see cref="DatabaseColumn"/>s.
        /// </summary>
        /// <param name="builder">The <see cref="DatabaseColumnBuilder"/> to use.</param>
        protected abstract void InitializeColumns(DatabaseColumnBuilder builder);


        #endregion
        /// <summary>
        /// Gets Instance of TableDefinition
        /// </summary>
        /// <returns>The instance of the corresponding <see cref="TableDefinition"/>.</returns>
        protected internal abstract TableDefinition GetTableDefinition();

        /// <summary>
        /// Gets whether or not a MAXNUM key is to be used in the object.
        /// </summary>
        public abstract bool UseNonStandardKeyGeneration { get; }

        /// <summary>
        /// Sets the unique key on the data object.
        /// </summary>
        /// <param name="dataSourceName">DataSource name to pull the new key from.</param>
        public abstract void SetMaxnumKey(string dataSourceName);

        /// <summary>
        /// Dirty flag.
        /// </summary>
        private bool _isDirty = true;

        #region Properties
        /// <summary>
        /// True if the object or any of its columns has been changed.
        /// <para/>If you are reading a data object from the database
        /// and you use IsNew to determine whether or not to
        /// <see cref="Save(DataSource)"/>, please note that the value of
        /// <see cref="IsNew"/> may not be accurate for an object
        /// persisted to a database using <see cref="DataObjectOperation"/>.
        /// <para/>The possibility of this inaccuracy is introduced by the
        /// fact that <see cref="DataObjectOperation"/>.Transfer()
        /// does not respect <see cref="IsNew"/>. To obtain
        /// the right value, you can call either:
        /// 1) Query and load the object, or
        /// 2) After performing Transfer(), manually set the <see cref="IsNew"/> value.
        /// </summary>
        /// <seealso cref="DatabaseReader"/>
        /// <seealso cref="DataSource"/>
        /// <seealso cref="DataSource.Transfer(DataSource, object)"/>
        /// <seealso cref="DataSource.TransferAll(DataSource)"/>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Bug in code analysis. It recognizes it as explicitly implemented.")]
        public virtual bool IsDirty
        {
            get
            {
                // Dirty if the object-level flag is set, any materialized column reports dirty, or
                // any column name was recorded by a setter before the column dictionary was built.
                // Both stores are checked because either one may be the only record of a change.
                return _isDirty ||
                    (_databaseColumns != null && _databaseColumns.Values.Any(x => x.IsDirty)) ||
                    (_dirtyColumns != null && _dirtyColumns.Any());
            }
            set
            {
                _isDirty = value;
                // Clearing only on false keeps recorded columns when the flag is set to true, so
                // setting dirty never loses per-column tracking.
                if (!value)
                {
                    // Assigning false also resets every per-column flag; otherwise the getter
                    // would go on reporting dirty through the column checks.
                    ClearDirtyColumns();
                }
            }
        }

        /// <summary>
        /// Returns true if the record is now in the database. Once you change records in this
        /// object and call Save the object should be not new since it can now be uniquely
        /// identified through the unique ID.
        /// </summary>
        /// <value>True by default.</value>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Bug in code analysis. It recognizes it as explicitly implemented.")]
        public virtual bool IsNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
            }
        }
        /// <summary>
        /// New objects start as new; DataObjectLoader.Load sets this to false after a successful
        /// load.
        /// </summary>
        private bool _isNew = true;
        #endregion

        #region DirtyColumns

        /// <summary>
        /// List of dirty columns in the data object.
        /// </summary>
        [NonSerialized]
        private List<string> _dirtyColumns;

        /// <summary>
        /// Lazily instantiated list of dirty columns.
        /// </summary>
        private List<string> InternalDirtyColumns
        {
            get
            {
                // Created on first use so objects that are never changed do not allocate the list.
                if (_dirtyColumns is null)
                {
                    _dirtyColumns = new List<string>();
                }

                return _dirtyColumns;
            }
        }

        #endregion
        #region Columns

        /// <summary>
        /// Collection of database column objects.
        /// Each column instance corresponds to a 'DatabaseColumn'
        /// field defined on child classes.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, DatabaseColumn> _databaseColumns;

        /// <summary>
        /// Dictionary of function columns for data object.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, SQLFunction> _functionColumns;

        /// <summary>
        /// Once is EachSQLFunctionLoaded = True, you can bypass loading the
        /// SQLFunctionColumns on subsequent Load() calls.
        /// </summary>
        [NonSerialized]
        private bool _isEachSQLFunctionLoaded;

        /// <summary>
        /// Track whether or not the Dictionary of function columns has been loaded by the specifed column list.
        /// </summary>
        [NonSerialized]
        private bool _isValidatedForLoading;

        /// <summary>
        /// Mapper prepared ahead of loading.
        /// </summary>
        [NonSerialized]
        private IDataObjectMapper _dataObjectMapper;

        /// <summary>
        /// Column builder prepared ahead of loading.
        /// </summary>
        [NonSerialized]
        private DatabaseColumnBuilder _databaseColumnBuilder;

        /// <summary>
        /// Lazily instantiated function column list.
        /// </summary>
        private Dictionary<string, SQLFunction> InternalFunctionColumns
        {
            get
            {
                if (_functionColumns is null)
                {
                    _functionColumns = new Dictionary<string, SQLFunction>();
                }

                return _functionColumns;
            }
        }

        /// <summary>
        /// Gets an enumerable function column list for data object.
        /// </summary>
        internal IEnumerable<SQLFunction> FunctionColumns
        {
            get
            {
                return _functionColumns is null
                    ? Enumerable.Empty<SQLFunction>()
                    : _functionColumns.Values;
            }
        }
        #endregion
        #region Column Values

        /// <summary>
        /// Gets an enumerable list of database column objects.
        /// </summary>
        public IEnumerable<DatabaseColumn> DatabaseColumns
        {
            get
            {
                if (_databaseColumns == null)
                {
                    // Built on first access; names recorded as dirty before this point are carried
                    // into the new columns by createColumnDictionary.
                    _databaseColumns = createColumnDictionary();
                }

                // The join keeps only columns whose names appear in the table definition, in
                // dictionary order; mapped columns that are not in the definition are dropped from
                // the result.
                IEnumerable<DatabaseColumn> returnList = _databaseColumns.Join(GetTableDefinition().Columns, key => key.Key, c => c.ColumnName, (key, iitem) => key.Value);
                // The unlocked Any avoids taking the lock in the common case where no function
                // columns exist; it is checked again under the lock.
                if (InternalFunctionColumns.Any())
                {
                    lock (InternalFunctionColumns)
                    {
                        if (InternalFunctionColumns.Any())
                        {
                            returnList = returnList.Concat(InternalFunctionColumns.Values);
                        }
                    }
                }

                return returnList;
            }
        }

        /// <summary>
        /// Collection of column/value pairs.
        /// </summary>
        public virtual IEnumerable<ColumnValue> ColumnValues
        {
            get
            {
                // A fresh mapper is built on every access, so each enumeration reflects the
                // current field values rather than a cached snapshot.
                var mapper = new ColumnValueMapper();
                MapDataObject(mapper);

                return mapper.GetColumnValues();
            }
        }

        internal IEnumerable<string> DirtyColumns
        {
            get
            {
                // Once the column dictionary exists it holds the dirty state, so the name list is
                // consulted only before it is built.
                if (_databaseColumns != null)
                {
                    foreach (DatabaseColumn databaseColumn in _databaseColumns.Values)
                    {
                        if (databaseColumn.IsDirty)
                        {
                            // The explicit string cast turns the column into its name through the
                            // DatabaseColumn conversion operator.
                            yield return (string)databaseColumn;
                        }
                    }
                }
                else if (_dirtyColumns != null)
                {
                    foreach (string column in _dirtyColumns)
                    {
                        yield return column;
                    }
                }
            }
        }

        [NonSerialized]
        private ConcurrentList<string> _notNullColumns;

        internal ConcurrentList<string> NotNullColumns
        {
            get
            {
                if (_notNullColumns is null)
                {
                    _notNullColumns = new ConcurrentList<string>();
                }

                return _notNullColumns;
            }
        }

        /// <summary>
        /// Does the mapping for a <see cref="DataObject"/>.
        /// </summary>
        /// <param name="dataObjectMapper">The <see cref="IDataObjectMapper"/> that is being mapped to.</param>
        internal void MapDataObject(IDataObjectMapper dataObjectMapper)
        {
            createDatabaseColumnBuilder().MapColumns(dataObjectMapper);
        }

        /// <summary>
        /// Instantiates a <see cref="DatabaseColumnBuilder"/> for the columns in this <see cref="DataObject"/>.
        /// </summary>
        /// <returns>A <see cref="DatabaseColumnBuilder"/> for this <see cref="DataObject"/>.</returns>
        private DatabaseColumnBuilder createDatabaseColumnBuilder()
        {
            var builder = new DatabaseColumnBuilder();
            // InitializeColumns is called again for every builder, so derived classes must
            // register the same columns each time.
            InitializeColumns(builder);
            return builder;
        }

        /// <summary>
        /// Instantiates a dictionaryof column names to <see cref="DatabaseColumn"/>s.
        /// </summary>
        /// <returns>A dictionary of column names to <see cref="DatabaseColumn"/>s.</returns>
        private Dictionary<string, DatabaseColumn> createColumnDictionary()
        {
            DatabaseColumnBuilder builder = createDatabaseColumnBuilder();
            // The mapper receives the not-null list so the new columns can tell which values have
            // been set.
            var mapper = new DatabaseColumnMapper(NotNullColumns);

            builder.MapColumns(mapper);

            Dictionary<string, DatabaseColumn> lookup = mapper.GetDatabaseColumnLookup();
            // Carries names recorded by setters before the dictionary existed into the column
            // flags, so no earlier change is lost.
            foreach (string dirtyColumn in InternalDirtyColumns)
            {
                if (lookup.TryGetValue(dirtyColumn, out DatabaseColumn databaseColumn))
                {
                    databaseColumn.IsDirty = true;
                }
            }

            return lookup;
        }

        /// <summary>
        /// Gets Column Collection
        /// </summary>
        /// <returns>Internal collection of dictionaryof database column objects.</returns>
        internal Dictionary<string, DatabaseColumn> GetDatabaseColumnLookUp()
        {
            // Returns null until DatabaseColumns or Clone has built the dictionary.
            return _databaseColumns;
        }

        /// <summary>
        /// Gets function columns
        /// </summary>
        /// <returns>Enumerable collection function column list.</returns>
        internal IEnumerable<SQLFunction> GetFunctionColumns()
        {
            foreach (SQLFunction column in InternalFunctionColumns.Values)
            {
                yield return column;
            }
        }

        /// <summary>
        /// Stores the function column in the internal cache.
        /// </summary>
        /// <param name="funcColumn">Column to be stored.</param>
        internal void AddFunctionColumn(SQLFunction funcColumn)
        {
            // Double-checked: the unlocked test skips the lock for headers that are already
            // present, and the locked test stops two threads adding the same header. A duplicate
            // header keeps the first function.
            if (!InternalFunctionColumns.ContainsKey(funcColumn.Header))
            {
                lock (InternalFunctionColumns)
                {
                    if (!InternalFunctionColumns.ContainsKey(funcColumn.Header))
                    {
                        InternalFunctionColumns.Add(funcColumn.Header, funcColumn);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the list of dirty columns.
        /// <para/>
        /// If IsNew is true, this method will return all columns.
        /// Otherwise, it returns any columns that were changed through
        /// <see cref="SetFieldIfDifferent(ref object,object,string)"/>,
        /// <see cref="SetFieldIfDifferent{T}(ref T,T,string)"/> or those
        /// whose <see cref="DatabaseColumn.IsDirty"/> is true.
        /// <para/>
        /// <para/>But in any case.. this routine will mark all <see cref="Columns"/> as IsDirty = true.
        /// </summary>
        /// <returns>Array of strings representing column aliases.</returns>
        public string[] GetDirtyColumns()
        {
            // A new object reports every column of the table definition as dirty because all of
            // them must be written on insert.
            if (IsNew)
            {
                var list = new List<string>();
                foreach (ColumnDefinition column in GetTableDefinition().Columns)
                {
                    list.Add(column.ColumnName);
                }

                if (_databaseColumns != null)
                {
                    foreach (DatabaseColumn column in _databaseColumns.Values)
                    {
                        // Flags the materialized columns too, so IsDirty and DirtyColumns agree
                        // with the returned list.
                        column.IsDirty = true;
                    }
                }

                return list.ToArray();
            }
            else if (_databaseColumns != null)
            {
                // Uses DatabaseColumns, so only columns in the table definition and any function
                // columns are reported.
                return DatabaseColumns.Where(c => c.IsDirty).Select(c => c.Name).ToArray();
            }
            else if (_dirtyColumns != null)
            {
                return InternalDirtyColumns.ToArray();
            }
            else
            {
                // With nothing tracked yet an empty array is returned, never null.
                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// Clears the cache for dirty columns on the data object.
        /// </summary>
        [Obsolete("This will be made internal in the future do not use")]
        public void ClearDirtyColumns()
        {
            // Tests the field, not the lazy property, so clearing never allocates a list.
            if (_dirtyColumns != null)
            {
                lock (InternalDirtyColumns)
                {
                    InternalDirtyColumns.Clear();
                }
            }
            if (_databaseColumns != null)
            {
                foreach (DatabaseColumn column in _databaseColumns.Values)
                {
                    column.IsDirty = false;
                }
            }
        }

        /// <summary>
        /// Forces all columns to be dirty. Clears any existing dirty column collection.
        /// </summary>
        public void SetAllColumnsAsDirty()
        {
            // Cleared first so a name is never added twice to the dirty list below.
            ClearDirtyColumns();
            if (_databaseColumns != null)
            {
                foreach (DatabaseColumn column in _databaseColumns.Values)
                {
                    column.IsDirty = true;
                }
            }
            else
            {
                lock (InternalDirtyColumns)
                {
                    // Without a column dictionary the names come from TableDefinitionManager and
                    // are kept in the list until the dictionary is built.
                    foreach (ColumnDefinition column in TableDefinitionManager.GetTableDefinition(this, false).Columns)
                    {
                        InternalDirtyColumns.Add(column.ColumnName);
                    }
                }
            }
        }
        #endregion

        #region Database Methods
        internal bool IsEachSQLFunctionLoaded
        {
            get
            {
                return _isEachSQLFunctionLoaded;
            }
        }

        internal bool IsValidatedForLoading
        {
            get
            {
                return _isValidatedForLoading;
            }
        }

        internal void ValidateColumns(IEnumerable<Tuple<DatabaseColumn, int>> specifiedColumns)
        {
            // Runs once per object: after success the flag skips later checks, and null or empty
            // input leaves the object unvalidated.
            if (!_isValidatedForLoading && specifiedColumns != null && specifiedColumns.Any())
            {
                // Validate that the tableDefinition columns are present in the loaded specifiedColumns.
                var tableDef = GetTableDefinition();
                IEnumerable<Tuple<DatabaseColumn, int>> columnsToValidate =
                    specifiedColumns.Where(x => !x.Item1.IsLegacyVirtualColumn && x.Item1.TableDefinition.Equals(tableDef));

                var columnLookup = new HashSet<string>(tableDef.Columns.Select(x => x.ColumnName));
                foreach ((DatabaseColumn column, int columnPosition) in columnsToValidate)
                {
                    if (!columnLookup.Contains(column.Name))
                    {
                        // Fails fast when the query asks for a column this table does not define,
                        // naming the column, its ordinal and the table.
                        throw new InvalidOperationException(StringFormatter.Invariant(
                            "Cannot load column '{0}' at ordinal {1} because it does not exist in table '{2}'",
                            column.Header, columnPosition.ToString(CultureInfo.InvariantCulture), tableDef.TableName));
                    }
                }

                // Set only when no column failed, so a throw leaves the object unvalidated.
                _isValidatedForLoading = true;
            }
        }

        /// <summary>
        /// Loads the data object from the <see cref="IDataObjectLoader"/>.
        /// <br/><strong>NOTE:</strong> It is strongly recommended that you do not use this method to load objects from the database.
        /// Instead you should use the <see cref="DatabaseReader"/> class to query for data objects.
        /// </summary>
        /// <param name="loader">The <see cref="IDataObjectLoader"/> to populate from.</param>
        /// <seealso cref="DatabaseReader"/>
        /// <seealso cref="DataSource"/>
        /// <seealso cref="DataSource.GetDataObject{T}(DataObjectQuery{T})"/>
        /// <seealso cref="DataSource.GetDataObject{T}(DataObjectQuery{T},WhereClause)"/>
        /// <seealso cref="DataSource.GetDataObject{T}(DataObjectQuery{T},String,Object,Boolean)"/>
        /// <seealso cref="DataSource.GetDataObjects{T}(DataObjectQuery{T})"/>
        /// <seealso cref="DataSource.GetDataObjects{T}(DataObjectQuery{T},WhereClause)"/>
        /// <seealso cref="DataSource.GetDataObjects{T}(DataObjectQuery{T},String,Object,Boolean)"/>
        public virtual void Load(IDataObjectLoader loader)
        {
            Guard.VerifyArgumentNotNull(loader, nameof(loader));

            ValidateColumns(loader.SpecifiedColumns);

            // Reuses the builder and mapper prepared by PrepareForLoad so repeated loads avoid
            // rebuilding them.
            var builder = _databaseColumnBuilder ?? createDatabaseColumnBuilder();
            IDataObjectMapper mapper = _dataObjectMapper;
            // We can optimize the load by using a cache once we loaded.
            // We need to prevent the null reference after we have been validated.
            if (loader.SpecifiedColumns != null && _isValidatedForLoading)
            {
                // Guards against a null mapper when PrepareForLoad was not called before loading.
                if (mapper == null)
                {
                    mapper = new LoadDataObjectMapper(loader, NotNullColumns);
                }

                LoadSQLFunctions(loader);
                builder.MapColumns(mapper);

                // Only fully populate if the number of columns loaded equals the table's column count.
                if (GetTableDefinition().Columns.Length == NotNullColumns.Count)
                {
                    // When every column of the table was loaded, the shared FullList replaces the
                    // tracked list so later checks treat every column as set. Example: a 12-column
                    // table with 12 names tracked.
                    _notNullColumns = FullList.Instance;
                }
            }
            else
            {
                int counter = 0;
                // Without validated columns the reader is assumed to follow the table definition
                // order: ordinal 0 is the first defined column, 1 the second, and so on.
                Dictionary<string, int> ordinals = GetTableDefinition().Columns.ToDictionary(col => col.ColumnName, col => counter++);

                mapper = new LegacyLoadDataObjectMapper(loader, ordinals);
                builder.MapColumns(mapper);
                // The legacy path loads every column, so all columns are treated as set.
                _notNullColumns = FullList.Instance;
            }
        }

        internal void LoadSQLFunctions(IDataObjectLoader loader)
        {
            bool isEachSQLFunctionLoaded = false;
            // Skipped once every function column is loaded, or when nothing is specified.
            if (_functionColumns != null && !_isEachSQLFunctionLoaded && loader.SpecifiedColumns != null)
            {
                IEnumerable<Tuple<DatabaseColumn, int>> functionColumns = loader.SpecifiedColumns
                    .Where(x => x.Item1.TableDefinition.Equals(GetTableDefinition()) && !x.Item1.IsLegacyVirtualColumn);
                foreach ((DatabaseColumn column, int ordinal) in functionColumns)
                {
                    // The field is reassigned on every column; it is true only when the header
                    // names a function column that is still null, which is then loaded.
                    if ((_isEachSQLFunctionLoaded = InternalFunctionColumns.TryGetValue(column.Header, out SQLFunction sqlFunction) && sqlFunction.IsNull))
                    {
                        sqlFunction.Load(loader, ordinal);
                    }

                    // The local flag records that some specified column was not loaded by this
                    // pass.
                    if (!_isEachSQLFunctionLoaded && !isEachSQLFunctionLoaded)
                    {
                        isEachSQLFunctionLoaded = true;
                    }
                }

                // The object is marked fully loaded only if every column in the pass loaded a
                // function; one miss leaves it false so the next Load tries again.
                _isEachSQLFunctionLoaded = !isEachSQLFunctionLoaded;
            }
        }

        /// <summary>
        /// Prepares the cached column builder and mapper used by <see cref="Load(IDataObjectLoader)"/>.
        /// </summary>
        /// <param name="dataObjectLoader">The <see cref="IDataObjectLoader"/> that will populate this object.</param>
        internal void PrepareForLoad(IDataObjectLoader dataObjectLoader)
        {
            if (_databaseColumnBuilder == null)
            {
                _databaseColumnBuilder = createDatabaseColumnBuilder();
            }

            if (_dataObjectMapper == null)
            {
                _dataObjectMapper = new LoadDataObjectMapper(dataObjectLoader, NotNullColumns);
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Sets the field to <paramref name="newValue"/> if the old value is
        /// different than <paramref name="newValue"/>; otherwise, does nothing.
        /// <para />It supersedes usage of <see cref="SetFieldIfDifferent(ref object,object,string)"/>,
        /// providing improvements with boxing/unboxing value types.
        /// </summary>
        /// <typeparam name="T">Type of old and new values.</typeparam>
        /// <param name="originalValue">Original value.  Will be set to <paramref name="newValue"/> if they are different.</param>
        /// <param name="newValue">New value to compare against <paramref name="originalValue"/>.</param>
        /// <param name="columnName">The database column name that maps to the code inside DataObject</param>
        protected void setFieldIfDifferent<T>(ref T originalValue, T newValue, [CallerMemberName] string columnName = null) where T : IEquatable<T>
        {
            // Writes when the value changed or the column has never been set, so assigning a
            // default value to an unset column still marks it as set and dirty.
            if (
                // Check to ensure the object value is different before synchronizing.
                !EqualityComparer<T>.Default.Equals(originalValue, newValue) ||
                // Check to ensure the column is in the list of fields because these are in the DataObject and not the ColumnValues yet.
                !NotNullColumns.ContainsWithLocking(columnName)
                )
            {
                originalValue = newValue;
                NotNullColumns.AddWithLocking(columnName);
                // Double-checked so the lock is taken only when the name is missing and the name
                // is added only once.
                if (!InternalDirtyColumns.Contains(columnName))
                {
                    lock (InternalDirtyColumns)
                    {
                        if (!InternalDirtyColumns.Contains(columnName))
                        {
                            InternalDirtyColumns.Add(columnName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the field to <paramref name="newValue"/> if the old value is
        /// different than <paramref name="newValue"/>; otherwise, does nothing.
        /// </summary>
        /// <param name="originalValue">Original value.  Will be set to <paramref name="newValue"/> if they are different.</param>
        /// <param name="newValue">New value to compare against <paramref name="originalValue"/>.</param>
        /// <param name="columnName">The database column name that maps to the code inside DataObject</param>
        [SuppressMessage("Microsoft.Design", "CA1062:PreconditionsRequireALittleExtraCare", Justification = "We do not need to validate parameters from base classes. This method throws and we should not need to worry about it.")]
        [ExcludeFromCodeCoverage]
        [Obsolete("Do not use.  See InitializeColumns(DatabaseColumnBuilder).")]
        protected void setFieldIfDifferent(ref object originalValue, object newValue, string columnName)
        {
            // Throws when the current value is null, so this overload cannot change a null field.
            Guard.VerifyArgumentNotNull(originalValue, "originalValue");

            if (!originalValue.Equals(newValue))
            {
                originalValue = newValue;
                // This overload raises the object flag; the generic overload relies on the column
                // list instead.
                _isDirty = true;
                if (!InternalDirtyColumns.Contains(columnName))
                {
                    lock (InternalDirtyColumns)
                    {
                        if (!InternalDirtyColumns.Contains(columnName))
                        {
                            InternalDirtyColumns.Add(columnName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the field to <paramref name="newValue"/> if the old value is
        /// different than <paramref name="newValue"/>; otherwise, does nothing.
        /// </summary>
        /// <param name="originalValue">Original value.  Will be set to <paramref name="newValue"/> if they are different.</param>
        /// <param name="newValue">New value to compare against <paramref name="originalValue"/>.</param>
        /// <param name="columnName">The database column name that maps to the code inside DataObject</param>
        [ExcludeFromCodeCoverage]
        [Obsolete("Do not use.  DatabaseColumnValues are no longer in use.")]
        protected void setFieldIfDifferent<T>(DatabaseColumnValue<T> originalValue, T newValue, string columnName) where T : IEquatable<T>
        {
            Guard.VerifyArgumentNotNull(originalValue, nameof(originalValue));

            // Check to ensure the object value is different before synchronizing.
            // Check to ensure the column is in the list of fields because these are in the DataObject and not the ColumnValues yet.
            if (!NotNullColumns.ContainsWithLocking(columnName) || !EqualityComparer<T>.Default.Equals(originalValue.Value, newValue))
            {
                _isDirty = true;
                if (!InternalDirtyColumns.Contains(columnName))
                {
                    lock (InternalDirtyColumns)
                    {
                        if (!InternalDirtyColumns.Contains(columnName))
                        {
                            InternalDirtyColumns.Add(columnName);
                        }
                    }
                }

                // Keeps an already-built column flag in step with the name list.
                if (_databaseColumns != null && _databaseColumns.TryGetValue(columnName, out DatabaseColumn column))
                {
                    column.IsDirty = true;
                }
            }
        }
        #endregion

        #region ICloneable - Helper
        /// <summary>
        /// Creates a copy of the data object in a freshly initialized state.
        /// <para/>Performs shallow copy, but deep copies strings.
        /// <para/>The <see cref="DataObject"/> retains the original column values.
        /// A derived data object may be required to override this method and identify which 
        /// DatabaseColumn properties that need to be re-registered. Only required in cases
        /// where the mapping isn't generated inside the data object Load() method.
        /// </summary>
        /// <returns>A copy of the data object in initialized state.
        /// <para/>Caller must cast back to original object.</returns>
        public virtual object Clone()
        {
            // MemberwiseClone shares references, so every cached collection is cleared before the
            // copy rebuilds its own.
            DataObject clone = ((DataObject)this.MemberwiseClone());
            clone._databaseColumns = null;
            clone._dirtyColumns = null;
            clone._functionColumns = null;
            clone._notNullColumns = null;
            clone._dataObjectMapper = null;
            clone._databaseColumnBuilder = null;

            if (_databaseColumns != null)
            {
                // The clone builds its columns from its own copied fields, then takes over the
                // aliases and values of the source columns.
                clone._databaseColumns = clone.createColumnDictionary();
                foreach (KeyValuePair<string, DatabaseColumn> column in _databaseColumns)
                {
                    // We don't want to run the logic that needs to cache the TableDefinition again.
                    if (!String.IsNullOrEmpty(column.Value.TableAlias))
                    {
                        clone._databaseColumns[column.Key].TableAlias = String.Copy(column.Value.TableAlias);
                    }
                    if (!String.IsNullOrEmpty(column.Value.Alias))
                    {
                        clone._databaseColumns[column.Key].Alias = String.Copy(column.Value.Alias);
                    }

                    if (!column.Value.IsNull)
                    {
                        // Take the original value and save the value
                        object columnValue = column.Value.GetValue();
                        // If the original value is a String, Copy the string value
                        if (columnValue is string originalString && originalString != null)
                        {
                            columnValue = String.Copy(originalString);
                        }
                        clone._databaseColumns[column.Key].SetValue(columnValue);
                    }
                }
            }

            if (_functionColumns != null)
            {
                foreach (KeyValuePair<string, SQLFunction> column in InternalFunctionColumns)
                {
                    // Make a SHALLOW copy of the SQLFunction that will have the same parameters
                    SQLFunction functionColumnClone = (SQLFunction)column.Value.Clone();
                    clone.AddFunctionColumn(functionColumnClone);

                    // If a value exists on the original object, regardless of the type, copy just the value and set it into the internal dictionary.
                    if (!functionColumnClone.IsNull)
                    {
                        clone._functionColumns[column.Key].SetValue(functionColumnClone.GetValue());
                    }
                }
            }

            if (_dirtyColumns != null)
            {
                lock (_dirtyColumns)
                {
                    if (_dirtyColumns.Count > 0)
                    {
                        // Locked so another thread cannot change the list while it is copied.
                        clone.InternalDirtyColumns.AddRange(_dirtyColumns);
                    }
                }
            }

            if (_notNullColumns != null)
            {
                if (_notNullColumns.AnyItemsWithLocking())
                {
                    // An empty not-null list is not copied; the clone creates its own on first
                    // use.
                    clone._notNullColumns = _notNullColumns.CloneWithLocking();
                }
            }
            return clone;
        }

        internal DataObject CopyAfterLoading()
        {
            // Used after a load: the copy keeps the loaded function columns and values, and this
            // object keeps empty copies so it can load the next row.
            DataObject clone = ((DataObject)this.MemberwiseClone());
            // Null out the data object mapper.
            clone._dataObjectMapper = null;
            clone._databaseColumnBuilder = null;
            clone._dirtyColumns = null;

            if (_functionColumns != null)
            {
                // The loaded function columns move to the copy; this object gets value-free
                // copies, and its loaded flag is reset.
                clone._functionColumns = _functionColumns;
                _functionColumns = new Dictionary<string, SQLFunction>();
                foreach (KeyValuePair<string, SQLFunction> column in clone.InternalFunctionColumns)
                {
                    AddFunctionColumn(column.Value.CopyWithoutValue());
                }
                _isEachSQLFunctionLoaded = false;
            }

            if (_notNullColumns != null)
            {
                clone._notNullColumns = _notNullColumns.CopyAfterLoading();
            }

            return clone;
        }
        #endregion
    }
}
