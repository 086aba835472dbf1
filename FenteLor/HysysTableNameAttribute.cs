using System;

namespace FenteLor
{
    /// <summary>
    /// Names the database table that a table object class maps.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class HysysTableNameAttribute : Attribute
    {
        public HysysTableNameAttribute(string tableName)
        {
            TableName = tableName;
        }

        public string TableName { get; }
    }
}
