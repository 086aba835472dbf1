using System;

namespace Meldanix.WorkView.Attributes
{
    /// <summary>
    /// Names the database column a property of a data object container is read from and
    /// written to, and for a flags column the flag the property stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DatabaseColumnAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columnName">name of the column in the database</param>
        public DatabaseColumnAttribute(string columnName)
            : this(columnName, 0)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columnName">name of the column in the database</param>
        /// <param name="flag">flag the property stands for (if the database column is flags)</param>
        public DatabaseColumnAttribute(string columnName, long flag)
        {
            this.ColumnName = columnName;
            this.Flag = flag;
        }

        /// <summary>
        /// gets the database column name
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// gets the flag (0 unless the database column is flags)
        /// </summary>
        public long Flag { get; private set; }
    }
}
