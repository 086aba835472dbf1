/*
 * Each MapColumn overload does the same two steps for its field type. It finds the column's
 * ordinal in the loader's current row, reads the value with the column's LoadValue, and adds the
 * column name to the shared not-null list. Ordinals come from tryGetOrdinal, which asks a
 * DataObjectLoader directly. For any other loader it builds a name map once from SpecifiedColumns
 * and reuses it for later calls on this instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.DataOperation;

namespace Meldanix.Data
{
    /// <summary>
    /// Loads the columns that a query selected from the current row of a loader into a data
    /// object's fields, and records each loaded column as set.
    /// </summary>
    /// <remarks>
    /// A column that the query did not select keeps the field's value and is not recorded.
    /// </remarks>
    internal sealed class LoadDataObjectMapper : IDataObjectMapper
    {
        private readonly IDataObjectLoader _loader;
        /// <summary>
        /// Written only through AddWithLocking.
        /// </summary>
        private readonly ConcurrentList<string> _notNullColumns;
        /// <summary>
        /// Stays null until the first lookup on a loader that is not a DataObjectLoader. After that
        /// it maps each selected table column's name to its ordinal.
        /// </summary>
        private IDictionary<string, int> _ordinals;

        /// <summary>
        /// Both arguments are checked for null here, so the MapColumn overloads use the fields
        /// without further checks.
        /// </summary>
        internal LoadDataObjectMapper(IDataObjectLoader loader, ConcurrentList<string> notNullColumns)
        {
            Guard.VerifyArgumentNotNull(loader, nameof(loader));
            Guard.VerifyArgumentNotNull(notNullColumns, nameof(notNullColumns));
            _loader = loader;
            _notNullColumns = notNullColumns;
        }

        public void MapColumn(ref long dbValue, IntegerColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                // The name is added only after LoadValue returns, so a column whose read throws is
                // not recorded as set.
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref DateTime dbValue, DateTimeColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref string dbValue, CharColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref decimal dbValue, CurrencyColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref decimal dbValue, NumericColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref decimal dbValue, DecimalColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref double dbValue, FloatColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref DateTime dbValue, DateColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref DateTimeOffset dbValue, DateTimeOffsetColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        public void MapColumn(ref string dbValue, VarcharColumn column)
        {
            if (tryGetOrdinal(column, out int ordinal))
            {
                dbValue = column.LoadValue(_loader, ordinal);
                _notNullColumns.AddWithLocking(column.Name);
            }
        }

        /// <summary>
        /// The ordinal of the column among the loader's selected columns, by column name; function
        /// and legacy virtual columns are not table columns and are left out.
        /// </summary>
        private bool tryGetOrdinal(DatabaseColumn column, out int ordinal)
        {
            // A DataObjectLoader keeps its own filtered name-to-ordinal map, so the local cache is
            // never built for it.
            if (_loader is DataObjectLoader dataObjectLoader)
            {
                return dataObjectLoader.FilteredSpecifiedColumn.TryGetValue(column.Name, out ordinal);
            }

            if (_ordinals == null)
            {
                // The default string comparer is used, so lookups are case-sensitive. A column
                // whose name differs in case from the selected one is not loaded.
                _ordinals = new Dictionary<string, int>();
                // A null SpecifiedColumns gives an empty map, so every later TryGetValue fails and
                // no field is changed.
                foreach (Tuple<DatabaseColumn, int> specified in _loader.SpecifiedColumns ?? Enumerable.Empty<Tuple<DatabaseColumn, int>>())
                {
                    if (!(specified.Item1 is Query.Functions.SQLFunction) && !specified.Item1.IsLegacyVirtualColumn)
                    {
                        // The indexer assignment means a name selected twice keeps the later
                        // ordinal. For example, selected (A,0), (B,1) and a function at 2 give
                        // {A:0, B:1}; a column C is then not found and keeps its field value.
                        _ordinals[specified.Item1.Name] = specified.Item2;
                    }
                }
            }

            return _ordinals.TryGetValue(column.Name, out ordinal);
        }
    }
}
