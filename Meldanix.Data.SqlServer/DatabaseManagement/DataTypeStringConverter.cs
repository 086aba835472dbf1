using System;
using System.Data;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    /// <summary>
    /// Converts between a column definition's data type and the type name that SQL Server
    /// writes in DDL and reports in its catalog.
    /// </summary>
    internal abstract class DataTypeStringConverter
    {
        /// <summary>
        /// Text columns at or above this length are written as the MAX or text types.
        /// </summary>
        internal const int MIN_TEXT_LENGTH = 64000;

        internal abstract string ConvertToString(ColumnDefinition columnDefinition);

        internal abstract DataType GetDataType(string dataTypeAsString, int precision, int scale);

        /// <summary>
        /// The type name of a provider type, as a column of a work table is declared with it:
        /// for example "int" or "bigint".
        /// </summary>
        internal string ConvertToString(SqlDbType sqlDbType)
        {
            return sqlDbType.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// The length in characters of a column that the catalog reports <paramref name="maxLength"/>
        /// bytes for: the N types take two bytes a character, and a MAX (-1) or text column is
        /// as long as the text types are.
        /// </summary>
        internal long GetLength(string dataTypeAsString, int maxLength, string columnName)
        {
            Guard.StringIsNotNullOrEmpty(dataTypeAsString, nameof(dataTypeAsString), "The type of column {0} is empty.", columnName);
            string typeName = dataTypeAsString.ToLowerInvariant();
            if (maxLength == -1 || typeName == "text" || typeName == "ntext")
            {
                return MIN_TEXT_LENGTH;
            }

            return typeName == "nvarchar" || typeName == "nchar" ? maxLength / 2 : maxLength;
        }
    }
}
