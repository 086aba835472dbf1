/*
 * Caches, for each type argument T, which data-object roles T plays, and fills the virtual columns
 * of a loaded object from the current reader row. Static fields of a generic class are separate
 * per closed type, so the reflection checks run once per T in the static constructor, and the
 * internal properties only return the cached flags. LoadVirtual reads each virtual column by
 * ordinal, converts it through ConvertValue according to the column's DataType, and writes it with
 * DataObjectHandler.SetColumnValue.
 */
using Meldanix.Data.StaticQuery;
using System;
using System.Collections.Generic;
using System.Data;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// This class is deprecated.
    /// </summary>
    [Obsolete("This class is deprecated.")]
    public static class DataObjectUtility<T> where T : class
    {
        private static bool _isSessionState = false;
        private static bool _isDatasourceState = false;
        private static bool _isDataState = false;
        private static bool _isDataObjectContainer = false;
        private static bool _isDataLoadable = false;
        private static bool _isGDO = false;
        private static bool _isDataObject = false;

        /// <summary>
        /// This class is deprecated.
        /// </summary>
        [Obsolete("This class is deprecated.")]
        static DataObjectUtility()
        {
            // Static field initializers, including the Type fields declared further down, run
            // before this body, so they are already set here.
            Type type = typeof(T);
            // True only for exactly GenericDataObject or AggregateDataObject, not for types
            // derived from them, because Equals compares exact types.
            _isGDO = type.Equals(_genericDataObjectType) || type.Equals(_aggregateDataObjectType);
            // GetInterface matches by simple interface name, so any interface with this name that
            // T implements counts, whatever its namespace.
            _isSessionState = null != type.GetInterface("ISessionState");
            _isDatasourceState = null != type.GetInterface("IDatasourceState");
            _isDataState = null != type.GetInterface("IDataState");
            // IsAssignableFrom makes subclasses count, unlike the exact match used for _isGDO.
            _isDataObjectContainer = _dataObjectContainerBaseType.IsAssignableFrom(type);
            _isDataLoadable = null != type.GetInterface("IDataLoadable");
            _isDataObject = _dataObjectType.IsAssignableFrom(type);
        }

        internal static bool IsGenericDataObject { get { return _isGDO; } }
        internal static bool IsDataObject { get { return _isDataObject; } }
        internal static bool IsDataLoadable { get { return _isDataLoadable; } }
        internal static bool IsDataObjectContainer { get { return _isDataObjectContainer; } }
        internal static bool IsSessionState { get { return _isSessionState; } }
        internal static bool IsDatasourceState { get { return _isDatasourceState; } }
        internal static bool IsDataState { get { return _isDataState; } }

        private static Type _genericDataObjectType = typeof(GenericDataObject);
        private static Type _aggregateDataObjectType = typeof(AggregateDataObject);
        private static Type _dataObjectContainerBaseType = typeof(DataObjectContainerBase);
        private static Type _dataObjectType = typeof(DataObject);

        internal static void LoadVirtual(IDataReader reader, TableDefinition tableDef, Dictionary<string, Int32> columnMap, T obj)
        {
            // Nothing is done without a table definition, with an empty column map, or when the
            // table has no virtual columns.
            if (null == tableDef) return;
            if (columnMap.Count <= 0) return;

            ColumnDefinition[] virtualColumns = tableDef.VirtualColumns;
            if (null == virtualColumns || virtualColumns.Length == 0) return;
            foreach (ColumnDefinition colDef in virtualColumns)
            {
                // Columns without a backing property, or absent from the column map, are skipped,
                // so a query that leaves out a virtual column leaves that value on the object
                // untouched.
                if (null == colDef.Property) continue;

                Int32 colOrdinal = 0;
                if (!columnMap.TryGetValue(colDef.ColumnName, out colOrdinal))
                    continue;

                object value = ConvertValue(colDef, reader[colOrdinal]);

                DataObjectHandler.SetColumnValue(obj, colDef.ColumnName, value);
            }
        }

        /// <summary>
        /// Turns a raw reader value into the CLR type for the column's DataType: DateTime, long for
        /// Integer, string, or decimal for Decimal, Float and Currency alike; any other DataType
        /// yields null. A DBNull converts the column's DefaultValue instead, and every conversion
        /// uses the invariant culture.
        /// </summary>
        private static object ConvertValue(ColumnDefinition colDef, object rawValue)
        {
            object convertedValue = null;
            if (rawValue == DBNull.Value)
            {
                switch (colDef.DataType)
                {
                    case DataType.Datetime:
                        // A null DefaultValue converts to DateTime.MinValue here, and to 0 or an
                        // empty string in the other cases.
                        convertedValue = Convert.ToDateTime(colDef.DefaultValue, System.Globalization.CultureInfo.InvariantCulture); ;
                        break;
                    case DataType.Integer:
                        convertedValue = Convert.ToInt64(colDef.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case DataType.Varchar:
                    case DataType.NVarchar:
                        convertedValue = Convert.ToString(colDef.DefaultValue, System.Globalization.CultureInfo.InvariantCulture); 
                        break;
                    case DataType.Decimal:
                    case DataType.Float:
                    case DataType.Currency:
                        convertedValue = Convert.ToDecimal(colDef.DefaultValue, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }
            }
            else
            {
                switch (colDef.DataType)
                {
                    case DataType.Datetime:
                        convertedValue = Convert.ToDateTime(rawValue, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case DataType.Integer:
                        // A value outside the Int64 range makes Convert throw OverflowException.
                        convertedValue = Convert.ToInt64(rawValue, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case DataType.Varchar:
                    case DataType.NVarchar:
                        // Trailing whitespace is trimmed only from values that were read, not from
                        // the default used for DBNull; a fixed-width "ab   " becomes "ab".
                        convertedValue = Convert.ToString(rawValue, System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                        break;
                    case DataType.Decimal:
                    case DataType.Float:
                    case DataType.Currency:
                        // Float is returned as decimal too, so a double 1.5 becomes 1.5m.
                        convertedValue = Convert.ToDecimal(rawValue, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }
            }
            return convertedValue;
        }
    }
}
