/*
 * Maps the library's DataType values and .NET types to SQL Server SqlDbType values. Convert
 * handles the DataType enum, and GetType sorts a runtime type by its TypeCode. Both throw for
 * anything they don't map, and one shared instance serves every caller.
 */
namespace Meldanix.Data.SqlServer
{
    using System;
    using System.Data;

    /// <summary>
    /// Fixed mapping with no configuration: always 32-bit Int and non-Unicode strings; use
    /// Instance, as the constructor is private.
    /// </summary>
    internal class SqlServerDataTypeConverter : DataTypeConverter
    {
        /// <summary>
        /// Outside code can't create instances, so Instance is the one copy; it holds no state.
        /// </summary>
        private SqlServerDataTypeConverter()
        {
        }

        public override SqlDbType Convert(DataType dataType)
        {
            switch (dataType)
            {
                // Both currency kinds collapse into Decimal; no precision or scale is chosen here.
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
                    // Integer maps to Int, unlike OnBaseDataTypeConverter's BigInt, and the base
                    // RequriesCast stays false.
                    return SqlDbType.Int;
                case DataType.StringVariable:
                    return SqlDbType.VarChar;
                // Char is fixed-length, so SQL Server pads shorter values.
                case DataType.StringFixed:
                    return SqlDbType.Char;
                case DataType.Xml:
                    return SqlDbType.Xml;
                default:
                    throw new ArgumentOutOfRangeException("Cannot find SqlDbType mapping for DataType: " + dataType);
            }
        }

        internal override SqlDbType GetType(Type type)
        {
            // Type.GetTypeCode gives Empty for null, which falls to default and throws; an enum
            // type yields its underlying code, so an int-backed enum maps to Int.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Object:
                    // DateTimeOffset is the only Object-coded type accepted, so Guid, byte[] or
                    // int? throw.
                    if (type == typeof(DateTimeOffset))
                    {
                        return SqlDbType.DateTimeOffset;
                    }

                    throw new ArgumentException("Invalid type for SQL Server data type conversion");
                case TypeCode.DateTime:
                    return SqlDbType.DateTime;
                // Strings get fixed Char here, while Convert sends StringVariable to VarChar.
                case TypeCode.String:
                    return SqlDbType.Char;
                case TypeCode.Decimal:
                    return SqlDbType.Decimal;
                // Single is accepted here but throws in OnBaseDataTypeConverter.
                case TypeCode.Single:
                case TypeCode.Double:
                    return SqlDbType.Float;
                case TypeCode.Int64:
                    return SqlDbType.BigInt;
                // There is no Bit mapping, so bool shares Int with Int32.
                case TypeCode.Boolean:
                case TypeCode.Int32:
                    return SqlDbType.Int;
                // Int16, Byte and Char also land here.
                default:
                    throw new ArgumentException("Invalid type for SQL Server data type conversion");
            }
        }

        /// <summary>
        /// Built once, when the type initializes.
        /// </summary>
        internal static SqlServerDataTypeConverter Instance { get; } = new SqlServerDataTypeConverter();
    }
}
