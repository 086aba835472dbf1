/*
 * Translates between the library's DataType values and Oracle column type strings in both
 * directions. ConvertToString picks n-prefixed Unicode variants or single-byte variants from the
 * configuration, and switches text to a LOB type at the base class length threshold. GetDataType
 * turns a type name with its precision and scale back into a DataType. The mapping does not
 * round-trip exactly: Date and DateTime both become "date" and read back as Date, and the
 * number(20, 0) written for Numeric reads back as Long.
 */
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.Oracle.Utils;
using System;
using System.Globalization;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    internal class OnBaseDataTypeStringConverter : DataTypeStringConverter
    {
        /// <summary>
        /// Only UseUnicode is read from this configuration, and it decides between n-prefixed and
        /// plain text types.
        /// </summary>
        private readonly DatabaseManagementConfiguration _databaseManagementConfiguration;
        internal OnBaseDataTypeStringConverter(DatabaseManagementConfiguration databaseManagementConfiguration)
        {
            _databaseManagementConfiguration = databaseManagementConfiguration;
        }
        /// <summary>
        /// Any DataType without a case, such as Undefined or Long, reaches the default branch and
        /// throws ArgumentException naming the column.
        /// </summary>
        internal override string ConvertToString(ColumnDefinition columnDefinition)
        {
            switch (columnDefinition.DataType)
            {
                case DataType.DateTime:
                case DataType.Date:
                    return "date"; ;
                case DataType.DateTimeOffset:
                    return "timestamp(6) with time zone";
                case DataType.Double:
                    return "float(63)";
                case DataType.Int:
                    return "number(38, 0)";
                // For example, with Unicode on, a length of 4000 gives "nvarchar2(4000)", while
                // 64000 or more gives "nclob". Without Unicode the same lengths give
                // "varchar2(4000)" and "clob".
                case DataType.TextData:
                    {
                        if (_databaseManagementConfiguration.UseUnicode)
                        {
                            if (columnDefinition.ColumnLength >= MIN_TEXT_LENGTH)
                                return "nclob";
                            else
                                return $"nvarchar2({columnDefinition.ColumnLength})";
                        }
                        else
                        {
                            if (columnDefinition.ColumnLength >= Meldanix.Data.Oracle.DatabaseManagement.DataTypeStringConverter.MIN_TEXT_LENGTH)
                                return "clob";
                            else
                                return $"varchar2({columnDefinition.ColumnLength})";
                        }
                    }
                // Fixed-length character columns never switch to a LOB type, whatever their
                // length.
                case DataType.CharData:
                    {
                        if (_databaseManagementConfiguration.UseUnicode)
                            return $"nchar({columnDefinition.ColumnLength})";
                        else
                            return $"char({columnDefinition.ColumnLength})";
                    }
                case DataType.Currency:
                    return "number(15, 2)";
                case DataType.Numeric:
                    return "number(20, 0)";
                // Precision must be positive, but scale is passed through unchecked. Precision 20
                // with scale 2 gives "number(20, 2)", which GetDataType reads back as Double2DP.
                // Precision 10 with scale 2 gives "number(10, 2)", which matches no number rule
                // and reads back as Undefined.
                case DataType.Double2DP:
                    {
                        if (columnDefinition.Precision <= 0)
                            throw new ArgumentOutOfRangeException("def.Precision",
                                "Data type precision is not valid");

                        // Invariant culture keeps the digits in the type string the same under
                        // every thread culture.
                        return StringFormatter.Invariant("number({0}, {1})",
                            columnDefinition.Precision.ToString(CultureInfo.InvariantCulture), columnDefinition.Scale.ToString(CultureInfo.InvariantCulture));
                    }
                // Unlike TextData, this type ignores ColumnLength and always maps to a LOB type.
                case DataType.VarDataLOB:
                    return _databaseManagementConfiguration.UseUnicode ? "nclob" : "clob";
                default:
                    throw new ArgumentException(
                        StringFormatter.Invariant("Undefined data type for column '{0}'", columnDefinition.ColumnName));
            }
        }
        /// <summary>
        /// Lowercasing makes type-name matching case-insensitive. Unknown names return Undefined
        /// instead of throwing, unlike ConvertToString.
        /// </summary>
        internal override DataType GetDataType(string dataTypeAsString, int length, int dataScale)
        {
            switch (dataTypeAsString.ToLowerInvariant())
            {
                // Rules are tested in order on the precision and scale pair: (15, 2) gives
                // Currency, (20, 0) gives Long, (20, 2) gives Double2DP, and (38, 0) or (0, 0)
                // gives Int. Every other pair gives Undefined.
                case "number":
                    {
                        // Currency data type is the only type that has a precision of 15 and a scale of 2
                        if ((length == 15) && (dataScale == 2))
                        {
                            return DataType.Currency;
                        }

                        // Long data type is the only type that has a precision of 20 and a scale of 0
                        if ((length == 20) && (dataScale == 0))
                        {
                            return DataType.Long;
                        }

                        // Double2DP is the only type with a precision of 20 and a scale of 2
                        if (((length == 20) && (dataScale == 2)))
                        {
                            return DataType.Double2DP;
                        }

                        if (((length == 38) || (length == 0)) && (dataScale == 0))
                        {
                            return DataType.Int;
                        }

                        return DataType.Undefined;
                    }
                // Only the type name decides here, and length is not consulted, so LOB and varchar
                // names all read back as TextData.
                case "clob":
                case "nclob":
                case "varchar2":
                case "nvarchar2":
                    {
                        return DataType.TextData;
                    }
                case "char":
                case "nchar":
                    {
                        return DataType.CharData;
                    }
                case "date":
                    {
                        return DataType.Date;
                    }
                // Precision is not checked, so a float of any precision maps to Double.
                case "float":
                    {
                        return DataType.Double;
                    }
                // Only this exact spelling matches after lowercasing, so a timestamp with another
                // precision falls through to Undefined.
                case "timestamp(6) with time zone":
                    {
                        return DataType.DateTimeOffset;
                    }
            }
            return DataType.Undefined;
        }
    }
}
