/*
 * Translates between column data types and SQL Server type names in both directions.
 * ConvertToString turns a column definition into a type declaration, and GetDataType sorts a type
 * name read back from the server into a data type. The two mappings are not inverses: several
 * server types fold into one data type, and Currency and DecimalNumber both render as decimal.
 */
using System;
using System.Globalization;
using Meldanix.Data.SqlServer.Utils;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class SqlServerDataTypeStringConverter : DataTypeStringConverter
    {
        /// <summary>
        /// This is the single shared instance; the private constructor keeps callers from creating
        /// others.
        /// </summary>
        internal static SqlServerDataTypeStringConverter Instance { get; } = new SqlServerDataTypeStringConverter();

        private SqlServerDataTypeStringConverter()
        {
        }

        internal override string ConvertToString(ColumnDefinition columnDefinition)
        {
            // A data type not listed below ends in an ArgumentException that names the column.
            switch (columnDefinition.DataType)
            {
                case DataType.NumericString:
                    return StringFormatter.Invariant("numeric({0}, {1})",
                        columnDefinition.Precision.ToString(CultureInfo.InvariantCulture),
                        columnDefinition.Scale.ToString(CultureInfo.InvariantCulture));
                // Currency shares the decimal rendering, so GetDataType reads such a column back
                // as DecimalNumber.
                case DataType.Currency:
                case DataType.DecimalNumber:
                    return StringFormatter.Invariant("decimal({0}, {1})",
                        columnDefinition.Precision.ToString(CultureInfo.InvariantCulture),
                        columnDefinition.Scale.ToString(CultureInfo.InvariantCulture));
                case DataType.DateAndTime:
                    return "datetime";
                case DataType.Date:
                    return "date";
                case DataType.DatePrecise:
                    return "datetimeoffset(6)";
                case DataType.FloatingPointNumber:
                    return "float";
                case DataType.IntegerNumber:
                    return "int";
                case DataType.VariableLengthString:
                    // Lengths above 8000 switch to varchar(max): a length of 8000 gives
                    // varchar(8000) and 8001 gives varchar(max). The fixed-length case below has
                    // no such cap.
                    if (columnDefinition.ColumnLength > 8000)
                    {
                        return "varchar(max)";
                    }
                    return String.Format("varchar({0})", columnDefinition.ColumnLength);
                case DataType.FixedLengthString:
                    return String.Format("char({0})", columnDefinition.ColumnLength);
                case DataType.XmlData:
                    return "xml";
                default:
                    throw new ArgumentException(StringFormatter.Invariant("Undefined data type for column '{0}'", columnDefinition.ColumnName));
            }
        }

        internal override DataType GetDataType(string dataTypeAsString, int length, int dataScale)
        {
            // Matching ignores case. The length and dataScale arguments are not used, so
            // varchar(10) and varchar(max) both map to VariableLengthString, and bigint maps to
            // IntegerNumber.
            switch (dataTypeAsString.ToLowerInvariant())
            {
                case "int":
                case "bigint":
                    return DataType.IntegerNumber;
                case "text":
                case "ntext":
                case "varchar":
                case "nvarchar":
                    return DataType.VariableLengthString;
                case "char":
                case "nchar":
                    return DataType.FixedLengthString;
                case "date":
                    return DataType.Date;
                case "datetime":
                    return DataType.DateAndTime;
                case "datetimeoffset":
                    return DataType.DatePrecise;
                case "decimal":
                    return DataType.DecimalNumber;
                case "numeric":
                    return DataType.NumericString;
                case "float":
                    return DataType.FloatingPointNumber;
                case "xml":
                    return DataType.XmlData;
                default:
                    // An unrecognised name yields Unknown instead of throwing, unlike
                    // ConvertToString.
                    return DataType.Unknown;
            }
        }
    }
}
