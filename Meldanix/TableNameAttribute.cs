/*
 * Tags a field, such as an enum member, with one table name; subclasses do not inherit it.
 */
using System;

namespace Meldanix
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class TableNameAttribute : Attribute
    {
        public string TableName { get; }
        public TableNameAttribute(string tableName) { TableName = tableName; }
    }
}
