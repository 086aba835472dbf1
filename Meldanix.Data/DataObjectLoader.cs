/*
 * Wraps a DatabaseReader so data objects can pull typed values for the current row by ordinal or
 * by column header. Construction builds a case-insensitive header-to-ordinal map and, when columns
 * are specified, pairs each with its reader position after checking that the headers line up. Read
 * advances the reader and resets a per-row value buffer, which GetValue fills on first access.
 * Load hands the loader to an IDataLoadable object and then marks it as neither new nor dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Meldanix.Data.DataOperation;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;

namespace Meldanix.Data
{
    /// <summary>
    /// Handles loading <see cref="DataObject"/>s.
    /// </summary>
    internal sealed class DataObjectLoader : IDataObjectLoader, IDisposable, IDataResult
    {
        #region Static Fields
        /// <summary>
        /// Fixed value returned by GetDateTime and GetDateTimeOffset in place of a null date
        /// column, at a zero UTC offset.
        /// </summary>
        internal static readonly DateTimeOffset OnBaseDefaultDateTime = new DateTimeOffset(1964, 1, 1, 0, 0, 0, TimeSpan.Zero);
        #endregion

        #region Constructors (2)

        /// <summary>
        /// Unlike the other constructor, this one rejects null specifiedColumns and requires a
        /// logger.
        /// </summary>
        internal DataObjectLoader(DatabaseReader reader, object tag, IEnumerable<DatabaseColumn> specifiedColumns, Logger logger)
        {
            Guard.VerifyArgumentNotNull(reader);
            Guard.VerifyArgumentNotNull(specifiedColumns);
            Guard.VerifyArgumentNotNull(logger, nameof(logger));

            _reader = reader;
            _tag = tag;
            _logger = logger;
            mapColumns(reader, specifiedColumns);
        }
        /// <summary>
        /// specifiedColumns may be null here, in which case SpecifiedColumns stays empty and only
        /// the name map is built; _logger is left null.
        /// </summary>
        internal DataObjectLoader(DatabaseReader reader, IEnumerable<DatabaseColumn> specifiedColumns)
        {
            Guard.VerifyArgumentNotNull(reader);

            _reader = reader;
            mapColumns(_reader, specifiedColumns);
            _tag = null;
        }
        #endregion

        #region Private Methods (3)
        /// <summary>
        /// Specified columns are matched to reader fields by position, so the i-th specified column
        /// must describe the i-th field of the result set.
        /// </summary>
        private void mapColumns(DatabaseReader reader, IEnumerable<DatabaseColumn> specifiedColumns)
        {
            _columnNameMap = new Dictionary<string, int>(reader.FieldCount, StringComparer.OrdinalIgnoreCase);
            _specifiedColumns = new List<Tuple<DatabaseColumn, int>>(reader.FieldCount);
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string columnName = reader.GetName(i);

                if (specifiedColumns != null && specifiedColumns.Any())
                {
                    // Determine correct case of string.
                    DatabaseColumn column = specifiedColumns.ElementAt(i);
                    // The header comparison ignores case, so a header "Name" matches a reader
                    // field "NAME", but a different name at that position throws.
                    if (!String.Equals(column.Header, columnName, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException(StringFormatter.Invariant("Incorrect column: Expected {0} but found {1}", column.Header, columnName));
                    }
                    _specifiedColumns.Add(Tuple.Create(column, i));
                }

                if (!_columnNameMap.ContainsKey(columnName))
                {
                    _columnNameMap.Add(columnName, i);
                }
                else
                {
                    // Duplicates are detected case-insensitively, so fields "Id" and "ID" in one
                    // query throw here.
                    throw new ApplicationException("Query contains a duplicate column with name: " + columnName);
                }
            }
        }

        #endregion

        #region IDataObjectLoader Implementation

        /// <summary>
        /// On the first call after Read, the whole row is copied into _values, so later calls for
        /// the same row are served from the buffer. DBNull is returned as null. This needs a prior
        /// Read that returned true, because _values is null otherwise.
        /// </summary>
        public object GetValue(int ordinal)
        {
            if (!_loaded)
            {
                _reader.GetValues(_values);
                _loaded = true;
            }

            object value = _values[ordinal];
            return Convert.IsDBNull(value) ? null : value;
        }

        /// <summary>
        /// A null string is returned as an empty string, so callers cannot tell null from empty.
        /// </summary>
        public string GetString(int ordinal) => _reader.IsDBNull(ordinal) ? string.Empty : _reader.GetString(ordinal);

        public DateTime GetDateTime(int ordinal) => _reader.IsDBNull(ordinal) ? OnBaseDefaultDateTime.DateTime : _reader.GetDateTime(ordinal);

        public DateTimeOffset GetDateTimeOffset(int ordinal) => _reader.IsDBNull(ordinal) ? OnBaseDefaultDateTime : _reader.GetDateTimeOffset(ordinal);

        /// <summary>
        /// Nulls become 0. The value is read with GetInt32 and widened, whereas GetInt64_ALWAYS
        /// below reads a full 64-bit value.
        /// </summary>
        public long GetInt64(int ordinal) => _reader.IsDBNull(ordinal) ? 0 : _reader.GetInt32(ordinal);

        internal long GetInt64_ALWAYS(int ordinal) => _reader.IsDBNull(ordinal) ? 0 : _reader.GetInt64(ordinal);

        public double GetDouble(int ordinal) => _reader.IsDBNull(ordinal) ? 0 : _reader.GetDouble(ordinal);

        public decimal GetDecimal(int ordinal) => _reader.IsDBNull(ordinal) ? 0 : _reader.GetDecimal(ordinal);

        /// <summary>
        /// The header lookup ignores case; a header absent from the result set throws instead of
        /// returning null.
        /// </summary>
        public object GetValue(DatabaseColumn column)
        {
            if (!_columnNameMap.TryGetValue(column.Header, out int ix))
            {
                throw new InvalidOperationException("Expected column " + column.Header + " not found in reader.");
            }
            return GetValue(ix);
        }

        public int GetOrdinal(string columnName)
        {
            if (!_columnNameMap.TryGetValue(columnName, out int ordinal))
            {
                throw new InvalidOperationException("Expected column " + columnName + " not found in reader.");
            }
            return ordinal;
        }

        #region IDataReader Wrapper Support
        /// <summary>
        /// The buffer is allocated on the first successful row and sized to the column map. It is
        /// cleared only when the previous row was actually loaded. When the reader is exhausted,
        /// the buffer is dropped.
        /// </summary>
        public bool Read()
        {
            bool result = _reader.Read();
            if (result)
            {
                if (_values == null)
                {
                    _values = new object[_columnNameMap.Count];
                }
                if (_loaded)
                {
                    _loaded = false;
                    Array.Clear(_values, 0, _values.Length);
                }
            }
            else
            {
                _values = null;
                _loaded = false;
            }
            return result;
        }

        public int FieldCount => _reader.FieldCount;

        public string GetName(int i) => _reader.GetName(i);

        public IDataReader DataReader => _reader.DataReader;
        #endregion

        public object Tag => _tag;

        /// <summary>
        /// The state flags are reset only after loading, so values set during Load do not leave the
        /// object new or dirty; for a DataObject, setting IsDirty to false also clears its
        /// dirty-column tracking.
        /// </summary>
        public void Load<T>(T dataObject) where T : class
        {
            if (dataObject is IDataLoadable loadable)
            {
                loadable.Load(this);
                if (dataObject is IDataState state)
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

        public DataObjectLoaderType LoaderType => DataObjectLoaderType.Core;

        #region Private Data
        private Logger _logger;
        private Dictionary<string, int> _columnNameMap;
        private DatabaseReader _reader;
        private object _tag;

        private List<Tuple<DatabaseColumn, int>> _specifiedColumns;

        private object[] _values;
        private bool _isDisposed;
        private bool _loaded;
        private string _filterAlias;
        private Dictionary<string, int> _filteredColumnNames;
        #endregion

        /// <summary>
        /// When FilterAlias is set, only columns whose TableAlias equals it exactly
        /// (case-sensitive) are exposed; DataObject.Load and ValidateColumns read this filtered
        /// view.
        /// </summary>
        public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns
        {
            get
            {
                if (!string.IsNullOrEmpty(_filterAlias))
                {
                    return _specifiedColumns.Where(c => c.Item1.TableAlias == _filterAlias);
                }
                return _specifiedColumns;
            }
        }

        internal IDictionary<string, int> FilteredSpecifiedColumn
        {
            get
            {
                // OPTIMIZED: quick check to see if lazy method has already ran
                if (_filteredColumnNames == null)
                {
                    // Function columns and legacy virtual columns are excluded, and entries are
                    // keyed by column Name; two remaining columns with the same Name make
                    // ToDictionary throw.
                    _filteredColumnNames = SpecifiedColumns.Where(x => !(x.Item1 is Query.Functions.SQLFunction) && !x.Item1.IsLegacyVirtualColumn).ToDictionary(x => x.Item1.Name, y => y.Item2);
                }

                return _filteredColumnNames;
            }
        }

        internal string FilterAlias
        {
            get
            {
                return _filterAlias;
            }
            // Assigning null or a different alias drops the cached dictionary so it is rebuilt for
            // the new filter; reassigning the same alias keeps it.
            set
            {
                // This will need to re-fetch the collection.
                if (value == null || !string.Equals(_filterAlias, value))
                {
                    _filteredColumnNames = null;
                }

                _filterAlias = value;
            }
        }

        /// <summary>
        /// Fields ignores FilterAlias and always returns every specified column in reader order.
        /// </summary>
        public IEnumerable<DatabaseColumn> Fields => _specifiedColumns.Select(c => c.Item1);

        /// <summary>
        /// Repeated calls do nothing after the first, which disposes the reader and clears the row
        /// buffer.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                if (_reader != null)
                {
                    _reader.Dispose();
                    _reader = null;
                }
                _values = null;
                _loaded = false;
                _isDisposed = true;
            }
        }
        #endregion
    }
}
