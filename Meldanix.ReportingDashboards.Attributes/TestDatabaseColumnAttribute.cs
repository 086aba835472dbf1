using System;

namespace Meldanix.ReportingDashboards.Attributes
{
    /// <summary>
    /// Use in unit tests only.  Will help verify the column exists and its value(s) in the correct location
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    internal class TestDatabaseColumnAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columnName">name of the column in the database</param>
        public TestDatabaseColumnAttribute(string columnName)
            : this(columnName, 0)
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="columnName">name of the column in the database</param>
        /// <param name="flag">flag instance holds</param>
        public TestDatabaseColumnAttribute(string columnName, long flag)
        {
            // Flag 0, used by the one-argument constructor, means the column is not a flags
            // column.
            this.ColumnName = columnName;
            this.Flag = flag;
        }

        /// <summary>
        /// gets the database column name
        /// </summary>
        public string ColumnName { get; private set; }

        /// <summary>
        /// gets the flag (if the database column is flags only)
        /// </summary>
        public long Flag { get; private set; }
    }
}
