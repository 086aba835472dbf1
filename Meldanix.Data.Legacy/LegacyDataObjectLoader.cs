/*
 * Reads rows from either an IDataReader or an IDisposableResults and feeds each row into data
 * objects. Each instance holds one of the two sources, chosen by the constructor used, and the
 * accessors branch on whether _reader is null. Construction maps every reader column name to its
 * ordinal and builds the projected column list; Read advances the source, optionally capped at a
 * row count; Load hands this loader to the object's IDataLoadable.Load, which pulls values back
 * through GetValue and the typed getters, and then copies virtual columns in. Dispose releases
 * whichever source is held.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Meldanix.Data.Legacy
{
    internal sealed class LegacyDataObjectLoader : IDataObjectLoader
    {
        private AccessBase _dab;
        private TableDefinition _tableDef;
        /// <summary>
        /// Case-insensitive map from each reader column name to its ordinal, holding every reader
        /// column; a duplicate name aborts construction.
        /// </summary>
        private Dictionary<string, int> _columnNameMap;
        /// <summary>
        /// Projected columns paired with their reader ordinal; only columns that were specified or
        /// that match the table definition appear here.
        /// </summary>
        private List<Tuple<DatabaseColumn, int>> _specifiedColumns;

        private IDataReader _reader;
        private IDisposableResults _dispReader;
        private object _tag;
        /// <summary>
        /// Per-row buffer for the IDataReader path, one slot per column, filled on demand by
        /// GetValue.
        /// </summary>
        private object[] _values;
        /// <summary>
        /// True once _values holds the current row.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// The row cap, null when uncapped; _currentRowCount counts down the rows still allowed and
        /// is set on the first Read.
        /// </summary>
        private long? _topRowCount;
        private long? _currentRowCount;

        private bool _isDisposed;

        /// <summary>
        /// A topRowCount of zero or less leaves reading uncapped; only this IDataReader overload
        /// accepts a cap.
        /// </summary>
        internal LegacyDataObjectLoader(AccessBase dab, IDataReader reader, TableDefinition tableDef, object tag, IList<DatabaseColumn> specifiedColumns, long topRowCount = 0)
        {
            Guard.VerifyArgumentNotNull(dab);
            Guard.VerifyArgumentNotNull(reader);
            Guard.VerifyArgumentNotNull(tableDef);

            _dab = dab;
            _reader = reader;
            _tableDef = tableDef;
            // _tableDef must be assigned before this call, because mapColumns consults it to
            // decide which columns get a generated entry; mismatched or duplicate columns throw
            // here.
            this.mapColumns(reader, specifiedColumns);
            _tag = tag;
            if(topRowCount >0)
            {
                _topRowCount = topRowCount;
            }
        }

        internal LegacyDataObjectLoader(AccessBase dab, IDisposableResults reader, TableDefinition tableDef, object tag, IList<DatabaseColumn> specifiedColumns)
        {
            Guard.VerifyArgumentNotNull(dab);
            Guard.VerifyArgumentNotNull(reader);
            Guard.VerifyArgumentNotNull(tableDef);

            _dab = dab;
            _dispReader = reader;
            _tableDef = tableDef;
            this.mapColumns(reader, specifiedColumns);
            _tag = tag;
        }

        /// <summary>
        /// Invokes a reader method group with the ordinal; the typed getters route their reads
        /// through it.
        /// </summary>
        private T executeFunction<T>(Func<int, T> func, int ordinal)
        {
            return func(ordinal);
        }
        #region IDataObjectLoader
        public object GetValue(int ordinal)
        {
            object data = null;
            if (_reader != null)
            {
                // The first value requested on a row copies the whole row into _values with one
                // GetValues call; later requests on that row only index the buffer.
                if (!_loaded)
                {
                    _reader.GetValues(_values);
                    _loaded = true;
                }
                data = _values[ordinal];
            }
            else
            {
                data = _dispReader.DataRecord.GetValue(ordinal);
            }

            // DBNull from either source is returned as null.
            return Convert.IsDBNull(data) ? null : data;
        }

        public object GetValue(DatabaseColumn column)
        {
            string name = column.Name;
            Int32 i = 0;
            // The map ignores case, so "Name" and "name" find the same ordinal.
            if (!_columnNameMap.TryGetValue(name, out i))
                throw new InvalidOperationException("Expected column " + name + " not found in reader.");

            return GetValue(i);
        }

        public bool Read()
        {
            bool result;
            if (_reader != null)
            {

                // Without a cap, every Read goes straight to the reader.
                if (!_topRowCount.HasValue)
                {
                    result = _reader.Read();
                }
                else
                {
                    // With topRowCount 3, the first Read sets the counter to 3; the first three
                    // calls lower it to 2, 1 and 0 and read, and the fourth returns false without
                    // touching the reader. The counter is never reset, so the cap covers the
                    // loader's whole life.
                    if (!_currentRowCount.HasValue)
                    {
                        _currentRowCount = _topRowCount;
                    }
                    if(_currentRowCount> 0)
                    {
                        _currentRowCount--;
                        result = _reader.Read();
                    }
                    else
                    {
                        result = false;
                    }
                }
                if (result)
                {
                    if (_values == null)
                    {
                        // One slot per mapped column, which equals the reader's field count
                        // because every field is added to the map.
                        _values = new object[this._columnNameMap.Count];
                    }
                    // Resetting _loaded makes the next GetValue fetch the new row; clearing drops
                    // references to the previous row's values.
                    if (_loaded)
                    {
                        _loaded = false;
                        Array.Clear(_values, 0, _values.Length);
                    }
                }
                else
                {
                    // Once reading ends, the buffer and its flag are dropped.
                    _values = null;
                    _loaded = false;
                }
            }
            else
            {
                // The IDisposableResults path has no row cap and no buffering.
                result = _dispReader.MoveNext();
            }
            return result;
        }

        public int FieldCount
        {
            get { return _reader == null ? _dispReader.FieldCount : _reader.FieldCount; }
        }

        public IEnumerable<DatabaseColumn> Fields
        {
            // Lists every projected column even when there are none, unlike SpecifiedColumns.
            get { return _specifiedColumns.Select(c => c.Item1); }
        }

        public IDataReader DataReader
        {
            // Null when the loader was built on an IDisposableResults.
            get { return _reader; }
        }

        public object Tag
        {
            get { return _tag; }
        }

        public void Load<T>(T dataObject) where T : class
        {
            // The flags are cleared here and again after IDataLoadable.Load, so the object ends
            // neither new nor dirty whatever its Load sets.
            if (DataObjectUtility<T>.IsDataState)
            {
                IDataState stateObject = dataObject as IDataState;
                stateObject.IsNew = false;
                stateObject.IsDirty = false;
            }

            // The data source name and session attachment are applied before the object's Load
            // runs, and stay applied even when the InvalidOperationException below is thrown.
            if (null != _dab)
            {
                if (DataObjectUtility<T>.IsDatasourceState)
                    (dataObject as IDatasourceState).DataSourceName = _dab.DataSourceName;

                if (DataObjectUtility<T>.IsSessionState)
                    _dab.OnSessionAttach(dataObject as ISessionState);
            }

            if (DataObjectUtility<T>.IsDataLoadable)
            {
                IDataLoadable dataLoadable = dataObject as IDataLoadable;
                // The object reads its values back through this loader's getters, so Read must
                // have positioned the loader on a row first.
                dataLoadable.Load(this);

                // only virt load if not GDO
                if(!DataObjectUtility<T>.IsGenericDataObject)
                {
                    // GenericDataObject and AggregateDataObject skip this step; other types get
                    // their virtual columns from the current row through the name map built at
                    // construction.
                    DataObjectUtility<T>.LoadVirtual(_reader, _tableDef, _columnNameMap, dataObject);
                }

                IDataState state = dataLoadable as IDataState;
                if (null != state)
                {
                    state.IsNew = false;
                    state.IsDirty = false;
                }
            }
            else
            {
                throw new InvalidOperationException("Unable to load database object because it does not implement IDataLoadable");
            }
        }

        public DataObjectLoaderType LoaderType
        {
            get { return DataObjectLoaderType.Basic; }
        }

        public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns
        {
            // Returns null rather than an empty sequence when no column was projected.
            get { return _specifiedColumns.Any() ? _specifiedColumns : null; }
        }

        private void mapColumns(IDataReader reader, IList<DatabaseColumn> specifiedColumns)
        {
            // Keys ignore case, so columns "Id" and "ID" count as duplicates.
            _columnNameMap = new Dictionary<string, int>(reader.FieldCount, StringComparer.OrdinalIgnoreCase);
            _specifiedColumns = new List<Tuple<DatabaseColumn, int>>(reader.FieldCount);

            // When projected columns are given, they must line up with the reader by ordinal, one
            // per reader field.
            bool hasSpecifiedColumns = (null != specifiedColumns && specifiedColumns.Any());

            for (int i = 0; i < reader.FieldCount; i++)
            {
                string columnNameFromReader = reader.GetName(i);

                if (hasSpecifiedColumns)
                {
                    DatabaseColumn specifiedColumn = specifiedColumns[i];

                    // The column's ToString text is compared with the reader's name ignoring case;
                    // the first mismatch throws with its ordinal.
                    if (!(string.Equals(specifiedColumn.ToString(), columnNameFromReader, StringComparison.OrdinalIgnoreCase)))
                        throw new ArgumentException(string.Format("Column mismatch between IDataReader and projected columns from query at ordinal {0}", i));

                    this.addSpecifiedColumn(i, specifiedColumn);
                }
                else if (shouldGenerateSpecifiedColumns(columnNameFromReader))
                {
                    this.generateSpecifiedColumn(i, columnNameFromReader);
                }

                // if errors, there are duplicate columns.  
                // this was thrown to deal with queries that do duplicate selects by 
                // accident (e.g. "Select * from DataProvider".)
                // (Note: Use of GenericDataObject will allow duplicate columns because 
                //  it has self check logic for it)
                if (!_columnNameMap.ContainsKey(columnNameFromReader))
                    _columnNameMap.Add(columnNameFromReader, i);
                else
                    throw new ApplicationException(@"Query contains a duplicate column with name: " + columnNameFromReader);
            }
        }

        private void addSpecifiedColumn(int ordinal, DatabaseColumn specifiedColumn)
        {
            _specifiedColumns.Add(Tuple.Create(specifiedColumn, ordinal));
        }

        private void generateSpecifiedColumn(int ordinal, string columnName)
        {
            // ToLower uses the current culture, and the lowercased name is used for every name
            // given to the generated column.
            string columnNameLower = columnName.ToLower();
            DatabaseColumn columnGenerated = DatabaseColumn.Create(columnNameLower, _tableDef);
            columnGenerated.SetInternalState(columnNameLower, columnNameLower, _tableDef);
            this.addSpecifiedColumn(ordinal, columnGenerated);
        }

        private bool shouldGenerateSpecifiedColumns(string columnName)
        {
            // should only generate if the column name exists in the table definition
            // that is asking for the results... if it does not, this is some sort of 
            // special column (for example CoreLinkCount from using ExpandAll())
            return _tableDef.Columns.Any(c => string.Equals(c.ColumnName, columnName, StringComparison.OrdinalIgnoreCase)) ||
                _tableDef.VirtualColumns.Any(vc => string.Equals(vc.ColumnName, columnName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Same mapping as the IDataReader overload, with the names and count read from the
        /// IDisposableResults.
        /// </summary>
        private void mapColumns(IDisposableResults reader, IList<DatabaseColumn> specifiedColumns)
        {
            _columnNameMap = new Dictionary<string, int>(reader.FieldCount, StringComparer.OrdinalIgnoreCase);
            _specifiedColumns = new List<Tuple<DatabaseColumn, int>>(reader.FieldCount);

            bool hasSpecifiedColumns = (null != specifiedColumns && specifiedColumns.Any());

            for (int i = 0; i < reader.FieldCount; i++)
            {
                string columnNameFromReader = reader.GetName(i);

                if (hasSpecifiedColumns)
                {
                    DatabaseColumn specifiedColumn = specifiedColumns[i];

                    if (!(string.Equals(specifiedColumn.ToString(), columnNameFromReader, StringComparison.OrdinalIgnoreCase)))
                        throw new ArgumentException(string.Format("Column mismatch between IDataReader and projected columns from query at ordinal {0}", i));

                    this.addSpecifiedColumn(i, specifiedColumn);
                }
                else if (shouldGenerateSpecifiedColumns(columnNameFromReader))
                {
                    this.generateSpecifiedColumn(i, columnNameFromReader);
                }

                // if errors, there are duplicate columns.  
                // this was thrown to deal with queries that do duplicate selects by 
                // accident (e.g. "Select * from DataProvider".)
                // (Note: Use of GenericDataObject will allow duplicate columns because 
                //  it has self check logic for it)
                if (!_columnNameMap.ContainsKey(columnNameFromReader))
                    _columnNameMap.Add(columnNameFromReader, i);
                else
                    throw new ApplicationException(@"Query contains a duplicate column with name: " + columnNameFromReader);
            }
        }
        #endregion

        public void Dispose()
        {
            // A second Dispose does nothing; the first disposes whichever source is held and drops
            // the row buffer.
            if (!_isDisposed)
            {
                if (_reader != null)
                {
                    _reader.Dispose();
                    _reader = null;
                }

                if (_dispReader != null)
                {
                    _dispReader.Dispose();
                    _dispReader = null;
                }

                _values = null;
                _loaded = false;
                _isDisposed = true;
            }
        }

        #region IDataResult implementation
        public string GetString(int ordinal)
        {
            // DBNull is checked only on the IDataReader path, where it yields an empty string; the
            // IDisposableResults path reads straight from its DataRecord.
            if (_reader != null && _reader.IsDBNull(ordinal))
                return string.Empty;

            if(_reader != null)
                return this.executeFunction(_reader.GetString, ordinal);

            return this.executeFunction(_dispReader.DataRecord.GetString, ordinal);
        }

        private static DateTime _onBaseDT = new DateTime(1964, 1, 1);
        public DateTime GetDateTime(int ordinal)
        {
            // On DBNull the IDataReader path returns the fixed base date held in _onBaseDT.
            if (_reader != null && _reader.IsDBNull(ordinal))
                return _onBaseDT;

            if(_reader != null)
                return this.executeFunction(_reader.GetDateTime, ordinal);

            return this.executeFunction(_dispReader.DataRecord.GetDateTime, ordinal);
        }

        public long GetInt64(int ordinal)
        {
            if (_reader != null && _reader.IsDBNull(ordinal))
                return 0;

            // Legacy hard coded weirdness for Oracle...
            if (_dab.Database.Properties.DatabaseProvider == DatabaseProvider.Oracle)
            {
                // For Oracle the value is read as decimal, and Convert.ToInt64 rounds to the
                // nearest integer with halves to even, so 2.5 gives 2 and 3.5 gives 4.
                if(_reader != null)
                    return Convert.ToInt64(this.executeFunction(_reader.GetDecimal, ordinal));

                return Convert.ToInt64(this.executeFunction(_dispReader.DataRecord.GetDecimal, ordinal));
            }

            // Otherwise the database's Supports64BitNumbers property picks GetInt64 or a GetInt32
            // widened to long; the IDisposableResults path always uses GetInt64.
            if(_reader != null)
                return _dab.Database.Properties.Supports64BitNumbers ? (long)this.executeFunction(_reader.GetInt64, ordinal) : (long)this.executeFunction(_reader.GetInt32, ordinal);

            return this.executeFunction(_dispReader.DataRecord.GetInt64, ordinal);
        }

        /// <summary>
        /// The value is returned as read, with any fractional part kept.
        /// </summary>
        public double GetDouble(int ordinal)
        {
            // This getter and GetDecimal return 0 for DBNull, but only on the IDataReader path.
            if (_reader != null && _reader.IsDBNull(ordinal))
                return 0;

            if (_reader != null)
                return this.executeFunction(_reader.GetDouble, ordinal);

            return this.executeFunction(_dispReader.DataRecord.GetDouble, ordinal);
        }

        /// <summary>
        /// The value is returned as read, with any fractional part kept.
        /// </summary>
        public decimal GetDecimal(int ordinal)
        {
            if (_reader != null && _reader.IsDBNull(ordinal))
                return 0;

            if (_reader != null)
                return executeFunction(_reader.GetDecimal, ordinal);

            return executeFunction(_dispReader.DataRecord.GetDecimal, ordinal);
        }

        public int GetOrdinal(string columnName)
        {
            Int32 ordinal;
            // Unlike a reader's own GetOrdinal, the lookup ignores case and a missing name raises
            // InvalidOperationException.
            if (!_columnNameMap.TryGetValue(columnName, out ordinal))
                throw new InvalidOperationException("Expected column " + columnName + " not found in reader.");

            return ordinal;
        }
        /// <summary>
        /// Reads the value as GetValue does; a date without an offset is taken as local time.
        /// </summary>
        public DateTimeOffset GetDateTimeOffset(int ordinal)
        {
            object value = GetValue(ordinal);
            // A DateTime whose Kind is Utc gets a zero offset and any other Kind gets the local
            // offset; a value that is neither DateTime nor DateTimeOffset, including null from
            // DBNull, makes the cast throw.
            return value is DateTime dateTime ? new DateTimeOffset(dateTime) : (DateTimeOffset)value;
        }

        public string GetName(int ordinal)
        {
            // Reads the name from whichever source is held.
            return _reader != null ? _reader.GetName(ordinal) : _dispReader.GetName(ordinal);
        }
        #endregion IDataResult implementation
    }
}
