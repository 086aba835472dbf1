using System;

namespace Meldanix.Data.Legacy
{
    /// <summary>
    /// Names the table that a data object container class stands for, and that table's primary
    /// key column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class DataObjectAttribute : Attribute
    {
        /// <summary>
        /// The name of the table.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// The name of the table's primary key column.
        /// </summary>
        public string PrimaryKeyField { get; set; }
    }
}
