/*
 * Maps column data types to the Oracle type text used in column definitions, and maps Oracle type
 * names, lengths and scales read from the database back to data types. The converter has no fields
 * and a private constructor, so every caller uses the one shared Instance.
 */
using System;
using System.Globalization;
using Meldanix.Data.Oracle.Utils;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// Provides the Oracle-specific implementation of a DataTypeStringConverter.
    /// </summary>
    internal class OracleDataTypeStringConverter : DataTypeStringConverter
    {
        internal static OracleDataTypeStringConverter Instance { get; } = new OracleDataTypeStringConverter();

        private OracleDataTypeStringConverter()
        {
        }

        /// <summary>
        /// Builds the type clause from DataType, plus ColumnLength, Precision or Scale where the
        /// type needs them. For example, Varchar with length 50 gives varchar2(50), and Decimal1
        /// with precision 15 and scale 2 gives number(15, 2). Unknown and any unlisted type throw
        /// ArgumentException naming the column.
        /// </summary>
        internal override string ConvertToString(ColumnDefinition columnDefinition)
        {
            switch (columnDefinition.DataType)
            {
                case DataType.Integer:
                    return "number(38, 0)";

                case DataType.Varchar:
                    return string.Format("varchar2({0})", columnDefinition.ColumnLength);

                case DataType.Char:
                    return string.Format("char({0})", columnDefinition.ColumnLength);

                case DataType.Decimal1:
                case DataType.Decimal3:
                case DataType.Decimal4:
                    return StringFormatter.Invariant(
                        "number({0}, {1})", columnDefinition.Precision.ToString(CultureInfo.InvariantCulture),
                        columnDefinition.Scale.ToString(CultureInfo.InvariantCulture));

                // Both date-time kinds are written as date, but GetDataType maps date back only to
                // DateTime.
                case DataType.DateTimeOld:
                case DataType.DateTime:
                    return "date";

                case DataType.DateTimeOffset:
                    return "timestamp(6) with time zone";

                case DataType.Blob:
                    return "clob";

                case DataType.Float:
                    return "float(63)";

                case DataType.Unknown:
                default:
                    throw new ArgumentException(StringFormatter.Invariant("Undefined data type for column '{0}'", columnDefinition.ColumnName));
            }
        }

        /// <summary>
        /// Matches the name case-insensitively through ToLowerInvariant. A number type is told
        /// apart by length and scale: length 15 with scale 2 gives Decimal1, length 20 with scale 0
        /// gives Decimal3, and length 38 or 0 with scale 0 gives Integer, which matches the
        /// number(38, 0) written above. Any other number size, and any unlisted name, returns
        /// Unknown instead of throwing.
        /// </summary>
        internal override DataType GetDataType(string dataTypeAsString, int length, int dataScale)
        {
            switch (dataTypeAsString.ToLowerInvariant())
            {
                case "number":
                {
                    if (length == 15 && dataScale == 2)
                    {
                        return DataType.Decimal1;
                    }

                    if (length == 20 && dataScale == 0)
                    {
                        return DataType.Decimal3;
                    }

                    if (length == 20 && dataScale == 2)
                    {
                        return DataType.Decimal4;
                    }

                    if ((length == 38 || length == 0) && dataScale == 0)
                    {
                        return DataType.Integer;
                    }

                    return DataType.Unknown;
                }

                case "clob":
                case "nclob":
                case "nvarchar2":
                case "varchar2":
                    return DataType.Varchar;
                
                case "char":
                case "nchar":
                    return DataType.Char;

                case "date":
                    return DataType.DateTime;

                case "float":
                    return DataType.Float;

                case "timestamp(6) with time zone":
                    return DataType.DateTimeOffset;

                default:
                    return DataType.Unknown;
            }
        }
    }
}
