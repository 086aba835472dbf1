/*
 * Converts column definitions to SQL Server column type text for OnBase databases, and converts
 * type names read back from the server into DataType values. The configuration passed in sets two
 * switches: Use64BitIntegers picks bigint over int, and UseUnicode picks the n-prefixed string
 * types. ConvertToString throws for a NUMERIC column without positive precision and for any type
 * it does not list. GetDataType returns UNKNOWN for names and size pairs it does not recognise.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.SqlServer.Utils;
using System;
using System.Globalization;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class OnBaseDataTypeStringConverter : DataTypeStringConverter
    {
        private readonly DatabaseManagementConfiguration _databaseManagementConfiguration;

        internal OnBaseDataTypeStringConverter(DatabaseManagementConfiguration databaseManagementConfiguration)
        {
            _databaseManagementConfiguration = databaseManagementConfiguration;
        }

        internal override string ConvertToString(ColumnDefinition columnDefinition)
        {
            switch (columnDefinition.DataType)
            {
                case DataType.CURRENCY:
                    return "numeric(20, 0)";
                case DataType.MONEY:
                    return "numeric(15, 2)";
                case DataType.NUMERIC:
                    // Precision must be positive, and scale is written as given, so precision 10
                    // with scale 3 gives decimal(10, 3).
                    if (columnDefinition.Precision > 0)
                    {
                        return StringFormatter.Invariant("decimal({0}, {1})", columnDefinition.Precision.ToString(CultureInfo.InvariantCulture), columnDefinition.Scale.ToString(CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException("Precision", "Data type precision is not valid");
                    }
                case DataType.DATE:
                    return "datetime";
                case DataType.DATE_ONLY:
                    return "date";
                case DataType.DATETIME_OFFSET:
                    return "datetimeoffset(6)";
                case DataType.FLOAT:
                    return "float";
                case DataType.INTEGER:
                    // Both int and bigint read back as INTEGER in GetDataType, so only this flag
                    // decides the width.
                    if (_databaseManagementConfiguration.Use64BitIntegers)
                    {
                        return "bigint";
                    }
                    else
                    {
                        return "int";
                    }
                case DataType.VARIABLE_LENGTH_STRING:
                    if(_databaseManagementConfiguration.UseUnicode)
                    {
                        // A length of 64000 or more becomes the legacy unbounded ntext or text
                        // type. Anything shorter keeps its exact length up to the server limit
                        // (4000 for nvarchar, 8000 for varchar) and uses the max form above it,
                        // for example 255 gives nvarchar(255).
                        if(columnDefinition.ColumnLength >= 64000)
                        {
                            return "ntext";
                        }
                        else if(columnDefinition.ColumnLength > 4000)
                        {
                            return "nvarchar(max)";
                        }
                        else
                        {
                            return string.Format("nvarchar({0})", columnDefinition.ColumnLength);
                        }
                    }
                    else
                    {
                        // Non-Unicode strings use the same thresholds with the 8000 limit: 8000
                        // gives varchar(8000), 8001 gives varchar(max) and 64000 gives text.
                        if(columnDefinition.ColumnLength >= 64000)
                        {
                            return "text";
                        }
                        else if(columnDefinition.ColumnLength > 8000)
                        {
                            return "varchar(max)";
                        }
                        else
                        {
                            return string.Format("varchar({0})", columnDefinition.ColumnLength);
                        }
                    }
                case DataType.FIXED_LENGTH_STRING:
                    if(_databaseManagementConfiguration.UseUnicode)
                    {
                        // Fixed-length strings get no limit check here, and the length is written
                        // as given, so 10 gives nchar(10) or char(10).
                        return string.Format("nchar({0})", columnDefinition.ColumnLength);
                    }
                    else
                    {
                        return string.Format("char({0})", columnDefinition.ColumnLength);
                    }
                case DataType.XML:
                    return "xml";
                default:
                    // Reached for any DataType not listed above, including UNKNOWN; the message
                    // names the column.
                    throw new ArgumentException(StringFormatter.Invariant("Undefined data type for column '{0}'", columnDefinition.ColumnName));
            }
        }

        /// <summary>
        /// Only the type name decides the result, except for decimal and numeric, where the length
        /// and scale are also used.
        /// </summary>
        internal override DataType GetDataType(string dataTypeAsString, int length, int dataScale)
        {
            // Lower-casing makes the match ignore case, so NVARCHAR and nvarchar both map to
            // VARIABLE_LENGTH_STRING.
            switch (dataTypeAsString.ToLowerInvariant())
            {
                case "int":
                case "bigint":
                    return DataType.INTEGER;
                case "text":
                case "ntext":
                case "varchar":
                case "nvarchar":
                    return DataType.VARIABLE_LENGTH_STRING; 
                case "char":
                case "nchar":
                    return DataType.FIXED_LENGTH_STRING;
                case "date":
                    return DataType.DATE_ONLY;
                case "datetime":
                    return DataType.DATE; 
                case "datetimeoffset":
                    return DataType.DATETIME_OFFSET;
                // Only two length and scale pairs are recognised: 20 with 2 gives NUMERIC and 20
                // with 0 gives CURRENCY; any other pair, such as decimal(10, 3), gives UNKNOWN.
                case "decimal":
                    if (length == 20 && dataScale == 2)
                       return DataType.NUMERIC; 
                    if (length == 20 && dataScale == 0)
                       return DataType.CURRENCY;
                    else
                       return DataType.UNKNOWN;
                // numeric(15, 2) and numeric(20, 0) map back to MONEY and CURRENCY, the two types
                // ConvertToString writes as numeric; any other pair gives UNKNOWN.
                case "numeric":
                    if (length == 15 && dataScale == 2)
                       return DataType.MONEY;
                    if (length == 20 && dataScale == 0)
                       return DataType.CURRENCY;
                    else
                       return DataType.UNKNOWN;
                // float takes no length check, so every float column maps to FLOAT.
                case "float":
                    return DataType.FLOAT;
                case "xml":
                    return DataType.XML;
                default:
                    return DataType.UNKNOWN; 
            }
        }
    }
}
