namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// Converts between a column definition's data type and the type name that SQL Server
    /// writes in DDL and reports in its catalog.
    /// </summary>
    internal abstract class DataTypeStringConverter
    {
        internal abstract string ConvertToString(ColumnDefinition columnDefinition);

        internal abstract DataType GetDataType(string dataTypeAsString, int precision, int scale);
    }
}
