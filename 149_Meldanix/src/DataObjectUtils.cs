using System;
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

        public static object ToElement(object arg1, object arg2) { throw new NotImplementedException(); }
        public static object GetColumnDataTypes(object arg1) { throw new NotImplementedException(); }
        public static object GetColumnName2OrdinalMap(object arg1) { throw new NotImplementedException(); }
        public static object GetColumnName2OrdinalNameMap(object arg1) { throw new NotImplementedException(); }
        public static object SerializationDefault { get; set; }
    }
}
