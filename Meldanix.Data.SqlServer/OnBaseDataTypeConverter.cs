/*
 * Maps types for the base database layout, reading two flags from the query builder configuration
 * it is given. Abstract DataType values map to SQL types for parameters, and CLR types map to SQL
 * types for values. The integer flag also decides whether integer expressions need a cast and
 * which integer type is the default.
 */
namespace Meldanix.Data.SqlServer
{
    using System;
    using System.Data;

    internal class OnBaseDataTypeConverter : DataTypeConverter
    {
        internal OnBaseDataTypeConverter(QueryBuilderConfiguration config)
        {
            Configuration = config;
        }

        internal QueryBuilderConfiguration Configuration { get; }

        /// <summary>
        /// Integer maps to BigInt here whatever the 64-bit flag says. Any DataType not listed,
        /// including Unknown, throws.
        /// </summary>
        public override SqlDbType Convert(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Currency:
                case DataType.CurrencyEuro:
                case DataType.Decimal:
                    return SqlDbType.Decimal;
                case DataType.Date:
                    return SqlDbType.Date;
                case DataType.DateTime:
                    return SqlDbType.DateTime;
                case DataType.DateTimeWithTimeZone:
                    return SqlDbType.DateTimeOffset;
                case DataType.Double:
                    return SqlDbType.Float;
                case DataType.Integer:
                    return SqlDbType.BigInt;
                case DataType.StringVariable:
                    if (Configuration.UseUnicode)
                        return SqlDbType.NVarChar;
                    return SqlDbType.VarChar;
                case DataType.StringFixed:
                    if (Configuration.UseUnicode)
                        return SqlDbType.NChar;
                    return SqlDbType.Char;
                case DataType.Xml:
                    return SqlDbType.Xml;
                default:
                    throw new ArgumentOutOfRangeException("Unknown DataType value: " + dataType);
            }
        }

        internal override SqlDbType GetType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                // TypeCode.Object covers every non-primitive type, and DateTimeOffset is the only
                // one of those accepted; any other throws.
                case TypeCode.Object:
                    if (type == typeof(DateTimeOffset))
                    {
                        return SqlDbType.DateTimeOffset;
                    }

                    throw new ArgumentException("Invalid type for SQL Server data type conversion");
                case TypeCode.DateTime:
                    return SqlDbType.DateTime;
                // Strings map to the fixed-length Char or NChar here, unlike the variable types
                // that Convert gives for StringVariable.
                case TypeCode.String:
                    if (Configuration.UseUnicode)
                        return SqlDbType.NChar;
                    return SqlDbType.Char;
                case TypeCode.Decimal:
                    return SqlDbType.Decimal;
                case TypeCode.Double:
                    return SqlDbType.Float;
                // Booleans take the integer mapping: Int, or BigInt when the 64-bit flag is set.
                case TypeCode.Boolean:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    if (Configuration.Use64BitIntegers)
                        return SqlDbType.BigInt;
                    return SqlDbType.Int;
                default:
                    throw new ArgumentException("Invalid type for SQL Server data type conversion");
            }
        }

        public override bool RequriesCast(DataType dataType)
        {
            // True only for Integer with the 64-bit flag off. That is the one case where Convert's
            // BigInt differs from the Int that GetType and GetDefaultIntegerType give.
            return !Configuration.Use64BitIntegers && dataType == DataType.Integer;
        }

        public override SqlDbType GetDefaultIntegerType()
        {
            return Configuration.Use64BitIntegers ? SqlDbType.BigInt : SqlDbType.Int;
        }
    }
}
