/*
 * Presents one exported IReadOnlyRow as an IDataObjectLoader, so that ConvertToTypedDataObject and
 * ToDataObject in SharedExtensions can call DataObject.Load on it. The constructor looks up the
 * table definition and indexes each column value the row carries by a zero-based ordinal. The
 * typed getters then read and convert from that index. Members that need a live reader or column
 * metadata throw NotImplementedException, so only the ordinal getters, GetOrdinal,
 * SpecifiedColumns and LoaderType can be used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;

namespace Meldanix.ChangeControl.Shared
{
    internal class MigrationDataObjectLoader : IDataObjectLoader
    {
        private readonly IReadOnlyRow _source;
        /// <summary>
        /// One entry per column present in the source row, pairing the table's column definition
        /// with its ordinal. Columns the row lacks are absent, and reading their ordinals throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly List<Tuple<DatabaseColumn, int>> _specifiedColumns = new List<Tuple<DatabaseColumn, int>>();
        private readonly Dictionary<string, int> _columnNameToOrdinal = new Dictionary<string, int>();
        private readonly Dictionary<int, object> _ordinalToValue = new Dictionary<int, object>();

        public MigrationDataObjectLoader(IReadOnlyRow sourceRow)
        {
            _source = sourceRow;
            var table = TableDefinitionManager.GetTableDefinition(_source.TableName, false);

            foreach (var column in _source.ColumnValues)
            {
                // Subtracting one turns the table's column position into a zero-based ordinal,
                // e.g. position 3 becomes ordinal 2.
                var ordinal = table.GetColumnPosition(column.ColumnName)-1;
                _specifiedColumns.Add(System.Tuple.Create(DatabaseColumn.Create(column.ColumnName, table), ordinal));
                // Dictionary.Add throws if the row repeats a column name, or if two columns share
                // an ordinal in the next line.
                _columnNameToOrdinal.Add(column.ColumnName, ordinal);
                _ordinalToValue.Add(ordinal, column.Value);
            }
        }

        public IEnumerable<Tuple<DatabaseColumn, int>> SpecifiedColumns => _specifiedColumns;

        public DateTime GetDateTime(int ordinal)
        {
            var value = _ordinalToValue[ordinal];
            // A null value or an empty string means no date, so the BelviZaEmptyTime value is
            // returned instead of trying to parse.
            if (value == null || (value is string && StringUtils.IsNullOrEmpty(value as string)) )
            {
                return BelviZaEmptyTime.Value;
            }
            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        public DateTimeOffset GetDateTimeOffset(int ordinal)
        {
            var value = _ordinalToValue[ordinal];
            if (value == null || (value is string && StringUtils.IsNullOrEmpty(value as string)))
            {
                // Unlike GetDateTime, a missing value here maps to DateTimeOffset.MinValue.
                return DateTimeOffset.MinValue;
            }
            // Like GetDateTime, this parse uses the invariant culture.
            return DateTimeOffset.Parse(Convert.ToString(_ordinalToValue[ordinal], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
        }

        public decimal GetDecimal(int ordinal)
        {
            // Convert.ToDecimal with no provider parses strings with the current culture, unlike
            // the date getters. A null value gives 0.
            return Convert.ToDecimal(_ordinalToValue[ordinal]);
        }

        public double GetDouble(int ordinal)
        {
            // Like GetDecimal, strings are parsed with the current culture and a null value gives
            // 0.
            return Convert.ToDouble(_ordinalToValue[ordinal]);
        }

        public long GetInt64(int ordinal)
        {
            var value = _ordinalToValue[ordinal];
            if (value is string)
            {
                // Prevents crashes, *BUT* if the column is already a string on the target machine,
                // then the value will be transformed on export to a string and export 0 instead of the correct value
                return 0;
            }

            return Convert.ToInt64(value);
        }

        public string GetString(int ordinal)
        {
            // A null value becomes an empty string, not null.
            return Convert.ToString(_ordinalToValue[ordinal]);
        }

        public object GetValue(int ordinal)
        {
            return _ordinalToValue[ordinal];
        }

        public int GetOrdinal(string columnName)
        {
            return _columnNameToOrdinal[columnName];
        }

        /// <summary>
        /// Everything from here down except LoaderType throws, so any caller of these members fails
        /// at once.
        /// </summary>
        public int FieldCount => throw new NotImplementedException();
        public IDataReader DataReader => throw new NotImplementedException();
        public object Tag => throw new NotImplementedException();
        public DataObjectLoaderType LoaderType => DataObjectLoaderType.Basic;
        public IEnumerable<DatabaseColumn> Fields => throw new NotImplementedException();
        public object GetValue(DatabaseColumn column) => throw new NotImplementedException();
        public string GetName(int ordinal) => throw new NotImplementedException();
        public void Dispose() => throw new NotImplementedException();
        public void Load<T>(T dataObject) where T : class => throw new NotImplementedException();
        public bool Read() => throw new NotImplementedException();
    }
}
