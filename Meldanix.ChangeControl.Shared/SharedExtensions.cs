/*
 * General-purpose helpers used across change control. They cover sequence utilities, dictionary
 * get-or-add, function memoisation with optional key-based equality, and typed query helpers that
 * demand a given row count or type. They also convert between exported rows, DataObjects and
 * DatabaseRows, using MigrationDataObjectLoader to Load a DataObject from an IReadOnlyRow.
 * GetConvertedValue and ConvertValue turn raw values into the CLR type each column DataType
 * expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using Meldanix.ChangeControl.Shared.Tags;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace Meldanix.ChangeControl.Shared
{
    public static class SharedExtensions
    {
        public static void LogEvents(this LoggerCollection logger, IEnumerable<ILogEvent> events,
            EventSeverity severity)
        {
            foreach (var evt in events) logger.LogEvent(evt, severity);
        }
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> sequence, Func<T, TKey> keySelector)
        {
            // HashSet.Add returns false for a key already seen, so only the first item for each
            // key is yielded. Order is kept, and the sequence is evaluated lazily.
            var keys = new HashSet<TKey>();
            foreach (var item in sequence)
                if (keys.Add(keySelector(item)))
                    yield return item;
        }

        public static TEnum[] EnumValues<TEnum>() where TEnum : Enum => Enum.GetValues(typeof(TEnum)).Cast<TEnum>().ToArray();

        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> sequence) => new HashSet<T>(sequence);

        /// <summary>
        /// TValue must have a parameterless constructor, used to create the value stored for a
        /// missing key.
        /// </summary>
        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
        {
            if (!dictionary.TryGetValue(key, out var r))
            {
                r = new TValue();
                dictionary.Add(key, r);
            }
            return r;
        }

        public static Func<A, R> Memoize<A, R>(this Func<A, R> f)
        {
            var cache = new ConcurrentDictionary<A, R>();
            // The cache lives as long as the returned delegate. ConcurrentDictionary.GetOrAdd may
            // run f more than once for the same argument under concurrent calls, though only one
            // result is stored.
            return a => cache.GetOrAdd(a, f);
        }

        public static Func<A, R> Memoize<A, R, K>(this Func<A, R> f, Func<A, K> keySelector)
        {
            // The comparer makes arguments with equal keys share one cache entry, so the first
            // argument's result is returned for any later argument with the same key.
            var cache = new ConcurrentDictionary<A, R>(GenerateComparer(keySelector));
            return a => cache.GetOrAdd(a, f);
        }
        public static IEqualityComparer<T> GenerateComparer<T, K>(Func<T, K> keySelector) => new EqualityGenerator<T, K>(keySelector);
        
        private class EqualityGenerator<T, K> : IEqualityComparer<T>
        {
            private readonly Func<T, K> _keySelector;
            public EqualityGenerator(Func<T, K> keySelector) => _keySelector = keySelector;

            /// <summary>
            /// Key equality uses the key's own Equals, so a null key from the first argument throws
            /// here.
            /// </summary>
            public bool Equals(T x, T y) => _keySelector(x).Equals(_keySelector(y));
            public int GetHashCode(T obj) => _keySelector(obj).GetHashCode();
        }

        public static TargetAndData ToMapTarget(this DatabaseRow gdo, string tableName, Name name)
        {
            var maxColumn = TableTagManager.GetTableTags(tableName).GetMaxNumKeyColumn();
            // The max-num key column identifies the target, so a row without it cannot belong to
            // tableName.
            if (!gdo.ContainsColumn(maxColumn))
            {
                throw new ArgumentException("Row does not belong to table");
            }

            return new TargetAndData(new MapTarget(gdo.GetColumnAsLong(maxColumn), name, tableName), gdo);
        }

        public static T GetSingleRow<T>(this IQuery query, DatabaseContext context, params object[] parameters) where T : DataObject, new()
        {
            var result = context.Execute(query, parameters).ToList();
            // Both zero and several rows are rejected, e.g. two matching rows give "got 2".
            if (result.Count != 1)
                throw new ArgumentException($"Expected query to return single result, got {result.Count}", nameof(query));
            var t = result.Single().GetDataObject<T>();
            // GetDataObject returning null is taken to mean the row is not of type T.
            if (t == null)
                throw new ArgumentException("Expected query to return row of type T", nameof(query));
            return t;
        }

        public static IEnumerable<T> GetRows<T>(this IQuery query, DatabaseContext context, params object[] parameters)
            where T : DataObject, new()
        {
            var results = context.Execute(query, parameters).Select(r => r.GetDataObject<T>()).ToList();
            // The list is materialised first, so every row is converted before the type check
            // runs.
            if (results.Any(r => r == null))
                throw new ArgumentException("Expected query to return rows of type T", nameof(query));
            return results;
        }

        public static T ConvertToTypedDataObject<T>(this IReadOnlyRow ieRow) where T : DataObject, new()
        {
            // The typed object is built directly, while ToDataObject asks TableDefinitionManager
            // to create the object for the row's table.
            var dataObject = new T();
            var loader = new MigrationDataObjectLoader(ieRow);
            dataObject.Load(loader);
            return dataObject;
        }

        public static DataObject ToDataObject(this IReadOnlyRow ieRow)
        {
            var dataObject = TableDefinitionManager.CreateDataObject(ieRow.TableName);
            var loader = new MigrationDataObjectLoader(ieRow);
            dataObject.Load(loader);
            return dataObject;
        }

        /// <summary>
        /// Single throws when no column, or more than one column, matches the name
        /// case-insensitively.
        /// </summary>
        public static DatabaseColumn ToDatabaseColumn(DataObject r, string columnName)
            => r.DatabaseColumns.Where(dbc => dbc.Name.Equals(columnName, StringComparison.OrdinalIgnoreCase))
                .Single();

        public static DatabaseRow ToRow(this DataObject dataObject, string tableName)
            => new DatabaseRow(tableName, dataObject.ColumnValues);

        public static long GetValueAsLong(this DataObject row, string columnToGet)
        {
            long value = 0;
            // A missing column and a null value both leave the result at 0.
            var column = row.DatabaseColumns.FirstOrDefault(col => col.Name.EqualsIgnoreCultureIgnoreCase(columnToGet))
                            ?.GetValue();
            if (column != null)
            {
                // This is an unboxing cast, so the stored value must be a boxed long.
                value = (long) column;
            }
            return value;
        }
        public static string GetValueAsString(this DataObject row, string columnToGet)
        {
            // A missing column gives an empty string, but a present column with a null value gives
            // null.
            var value = string.Empty;
            var column =
                row.DatabaseColumns.FirstOrDefault(
                    col => col.Name.EqualsIgnoreCultureIgnoreCase(columnToGet));
            if (column != null)
            {
                value = column.GetValue()?.ToString();
            }
            return value;
        }

        public static DatabaseColumn GetColumn(this DataObject row, string columnToGet)
        {
            return row.DatabaseColumns.FirstOrDefault(
                col => col.Name.EqualsIgnoreCultureIgnoreCase(columnToGet));
        }

        public static string GetColumnAsString(this DatabaseColumn column) => column.GetValue()?.ToString();

        public static object GetConvertedValue(DatabaseColumn column, object rawValue)
        {
            object returnValue = null;
            // Null and DBNull both become the DataType's default from DBUtils.
            if (rawValue == null || rawValue == System.DBNull.Value)
            {
                returnValue = DBUtils.GetDefaultValue(column.DataType);
            }
            else if (rawValue.ToString() == string.Empty
                     && column.DataType != DataType.Char
                     && column.DataType != DataType.Nchar
                     && column.DataType != DataType.Nvarchar)
            {
                returnValue = DBUtils.GetDefaultValue(column.DataType);
            }
            else
            {
                returnValue = ConvertValue(column.DataType, rawValue);
            }
            return returnValue;
        }

        /// <summary>
        /// Every call in this class uses the default, so parsing is always culture-invariant.
        /// </summary>
        private static object ConvertValue(DataType type, object value, bool useInvariant = true)
        {
            object convertedValue = null;
            switch (type)
            {
                case DataType.DateTime:
                    if (useInvariant) convertedValue = Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
                    else convertedValue = Convert.ToDateTime(value);
                    break;

                case DataType.Long:
                case DataType.Bit:
                    // Bit values are stored as longs too, so a bit column yields 0 or 1 as a long.
                    convertedValue = Convert.ToInt64(value);
                    break;

                case DataType.Char:
                    // TrimEnd(null) removes trailing white space, such as the padding on
                    // fixed-width char values.
                    convertedValue = Convert.ToString(value).TrimEnd(null);
                    break;
                
                case DataType.Decimal:
                case DataType.Numeric:
                    if (useInvariant) convertedValue = Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
                    else convertedValue = Convert.ToDecimal(value);
                    break;

                case DataType.Float:
                    if (useInvariant) convertedValue = Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                    else convertedValue = Convert.ToDouble(value);
                    break;

                // Blob and any unlisted type convert to null. Nvarchar shares Char's value, so its
                // text is kept by the Char case above.
                case DataType.Blob:
                default:
                    break;
            }
            return convertedValue;
        }
    }
}
