namespace Meldanix.Data.Oracle
{
    using System;
    using global::Oracle.ManagedDataAccess.Client;

    /// <summary>
    /// This class aims to give specific methods for what mapping is to be completed between an OnBase Type and an Oracle Storage Type.
    /// ex: A column in OnBase is created with the string type and we need to create that column in an Oracle table, which Oracle type is applicable for strings.
    /// </summary>
    internal class OnBaseDataTypeConverter : DataTypeConverter
    {
        /// <summary>
        /// Holds UseUnicode and Use64BitIntegers, which decide which Oracle types are chosen.
        /// </summary>
        private QueryBuilderConfiguration _config;

        internal OnBaseDataTypeConverter(QueryBuilderConfiguration config)
        {
            _config = config;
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
                    if (_config.UseUnicode)
                        return OracleDataType.NVarchar2;
                    return OracleDataType.Varchar2;
                case DataType.TextChar:
                    if (_config.UseUnicode)
                        return OracleDataType.NChar;
                    return OracleDataType.Char;
                case DataType.Double:
                    return OracleDataType.Double;
                case DataType.Numeric:
                case DataType.Currency:
                case DataType.Integer:
                case DataType.Auto:
                    // All exact numeric kinds, including Auto and Currency, share one Decimal
                    // storage type.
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
            // Reached only for enum values not listed above, including undefined casts.
            throw new ArgumentOutOfRangeException("Unknown DataType value: " + dataType.ToString());
        }

        /// <summary>
        /// Converts OnBase column type to Oracle data type for column creation in Database.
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
                    if (_config.UseUnicode)
                        return OracleDataType.NChar;
                    return OracleDataType.Char;
                case TypeCode.Decimal:
                    return OracleDataType.Decimal;
                case TypeCode.Double:
                    return OracleDataType.Double;
                case TypeCode.Int32:
                case TypeCode.Int64:
                // Boolean is stored as an integer, widened to Int64 only when Use64BitIntegers is
                // set.
                case TypeCode.Boolean:
                    if (_config.Use64BitIntegers)
                    {
                        return OracleDataType.Int64;
                    }
                    return OracleDataType.Int32;
                // DateTimeOffset has no TypeCode of its own, so it is matched by type identity
                // under Object.
                case TypeCode.Object:
                    if (type == typeof(DateTimeOffset))
                        return OracleDataType.TimeStampTZ;
                    goto default;
                default:
                    throw new ArgumentException("Invalid type for Oracle data type conversion");
            }
        }
    }
}
