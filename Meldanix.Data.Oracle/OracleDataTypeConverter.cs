namespace Meldanix.Data.Oracle
{
    using System;
    using global::Oracle.ManagedDataAccess.Client;

    /// <summary>
    /// This class aims to give specific methods for what mapping is to be completed between an Oracle Type and an Oracle Storage Type.
    /// ex: A column in Table X is modified from a varchar to a char, this class is run to create the correct data type for that column
    /// </summary>
    internal class OracleDataTypeConverter : DataTypeConverter
    {
        /// <summary>
        /// The single instance, shared by every caller; it holds no configuration.
        /// </summary>
        internal static OracleDataTypeConverter Instance { get; } = new OracleDataTypeConverter();

        private OracleDataTypeConverter()
        {
        }

        /// <summary>
        /// Converts the OnBase data type into the Oracle Data Type.
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public override OracleDataType Convert(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.ASCII:
                    return OracleDataType.Varchar2;
                case DataType.TextChar:
                    return OracleDataType.Char;
                case DataType.Double:
                    return OracleDataType.Double;
                case DataType.Numeric:
                case DataType.Currency:
                case DataType.Integer:
                case DataType.Auto:
                    return OracleDataType.Decimal;
                case DataType.DateTime:
                    return OracleDataType.DateWithTime;
                case DataType.Date:
                    return OracleDataType.DateOnly;
                case DataType.Time:
                    return OracleDataType.TimeStampTZ;
                case DataType.Document:
                    return OracleDataType.XmlType;
            }
            throw new ArgumentOutOfRangeException("Unknown DataType value: " + dataType.ToString());
        }

        /// <summary>
        /// Maps the .Net type to the Oracle type that the value will be stored in the Database
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        internal override OracleDataType GetType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.DateTime:
                    return OracleDataType.DateWithTime; // Oracle does not have a DateTime type so it uses DateWithTime
                case TypeCode.String:
                    // Strings map to fixed-length Char.
                    return OracleDataType.Char;
                case TypeCode.Decimal:
                    return OracleDataType.Decimal;
                case TypeCode.Double:
                    return OracleDataType.Double;
                case TypeCode.Int64:
                    return OracleDataType.Int64;
                case TypeCode.Int32:
                case TypeCode.Boolean:
                    return OracleDataType.Int32;
                case TypeCode.Object:
                    // DateTimeOffset is matched by type identity because its TypeCode is Object.
                    if (type == typeof(DateTimeOffset))
                        return OracleDataType.TimeStampTZ;
                    goto default;
                default:
                    throw new ArgumentException("Invalid type for Oracle data type conversion");
            }
        }
    }

}
