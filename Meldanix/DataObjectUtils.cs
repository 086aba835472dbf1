using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Meldanix.Data;
using Meldanix.Types;

namespace Meldanix {
    /// <summary>
    /// Turns a table object into an Element holding one property per column, named as the column,
    /// and such an Element back into a table object.
    /// </summary>
    public static class DataObjectUtils {
        public static Element ToElement(this DataObject dataObject) {
            Element element = new Element(dataObject.GetType().Name);
            foreach (ColumnValue columnValue in dataObject.ColumnValues)
                element[columnValue.ColumnName] = columnValue.Value;
            return element;
        }

        /// <summary>
        /// A new T with each column the element holds set through T's property of that name, so the
        /// column is marked dirty; columns the element lacks keep T's defaults.
        /// </summary>
        public static T ToDataObject<T>(this Element element) where T : DataObject, new() {
            T dataObject = new T();
            foreach (DatabaseColumn column in dataObject.DatabaseColumns) {
                if (!element.ContainsProperty(column.Name))
                    continue;
                PropertyInfo property = typeof(T).GetProperty(column.Name, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite)
                    continue;
                property.SetValue(dataObject, toPropertyType(element[column.Name], property.PropertyType));
            }
            return dataObject;
        }

        private static object toPropertyType(object value, Type type) {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum)
                return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The table object as an Element, written as the serialization options say; the default
        /// (SerializationDefault) is the plain form, one property per column.
        /// </summary>
        public static Element ToElement(this DataObject dataObject, object serializationOptions) {
            return ToElement(dataObject);
        }
        /// <summary>
        /// Each column of the table object type with the type of the property holding it (a
        /// nullable property gives its underlying type), for converting stored text back.
        /// </summary>
        public static Dictionary<string, Type> GetColumnDataTypes(Type dataObjectType) {
            DataObject dataObject = (DataObject)Activator.CreateInstance(dataObjectType);
            Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (DatabaseColumn column in dataObject.DatabaseColumns) {
                PropertyInfo property = dataObjectType.GetProperty(column.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                Type type = property != null ? property.PropertyType : column.GetValue()?.GetType() ?? typeof(string);
                types[column.Name] = Nullable.GetUnderlyingType(type) ?? type;
            }
            return types;
        }

        /// <summary>
        /// Each column name of the table object type with its position in the object's
        /// ColumnValues, the position a column is written under.
        /// </summary>
        public static Dictionary<string, long> GetColumnName2OrdinalMap(Type dataObjectType) {
            DataObject dataObject = (DataObject)Activator.CreateInstance(dataObjectType);
            Dictionary<string, long> ordinals = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
            long ordinal = 0;
            foreach (ColumnValue columnValue in dataObject.ColumnValues)
                ordinals[columnValue.ColumnName] = ordinal++;
            return ordinals;
        }

        /// <summary>
        /// Each position in the table object type's ColumnValues with the column written there.
        /// </summary>
        public static Dictionary<int, DatabaseColumn> GetColumnName2OrdinalNameMap(Type dataObjectType) {
            DataObject dataObject = (DataObject)Activator.CreateInstance(dataObjectType);
            Dictionary<string, DatabaseColumn> columns = new Dictionary<string, DatabaseColumn>(StringComparer.OrdinalIgnoreCase);
            foreach (DatabaseColumn column in dataObject.DatabaseColumns)
                columns[column.Name] = column;
            Dictionary<int, DatabaseColumn> map = new Dictionary<int, DatabaseColumn>();
            int ordinal = 0;
            foreach (ColumnValue columnValue in dataObject.ColumnValues) {
                DatabaseColumn column;
                if (columns.TryGetValue(columnValue.ColumnName, out column))
                    map[ordinal] = column;
                ordinal++;
            }
            return map;
        }
        /// <summary>The serialization options callers pass for the plain form of ToElement.</summary>
        public static object SerializationDefault { get; set; }
    }
}
