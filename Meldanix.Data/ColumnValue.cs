namespace Meldanix.Data
{
    /// <summary>
    /// The name of a column of a data object and the value that the object holds for it.
    /// </summary>
    public sealed class ColumnValue
    {
        public ColumnValue(string columnName, object value)
        {
            ColumnName = columnName;
            Value = value;
        }

        public ColumnValue(string tableName, string columnName, object value)
            : this(columnName, value)
        {
            TableName = tableName;
        }

        public string TableName { get; }

        public string ColumnName { get; }

        public object Value { get; }
    }
}
