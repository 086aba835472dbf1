/*
 * Base for the two converters that map DataType values and .NET types to an OracleDataType. Its
 * shared members go the other way: they turn an OracleDbType into a .NET type, convert a value to
 * that type using the invariant culture, and report string lengths for character parameters.
 */
namespace Meldanix.Data.Oracle
{
    using System;
    using System.Globalization;
    using global::Oracle.ManagedDataAccess.Client;

    internal abstract class DataTypeConverter
    {
        public abstract OracleDataType Convert(DataType dataType);

        internal abstract OracleDataType GetType(Type type);

        /// <summary>
        /// Int32 and Int64 both widen to long, and any type not listed, such as Blob, yields null.
        /// </summary>
        internal Type Convert(OracleDbType dataType)
        {
            switch (dataType)
            {
                case OracleDbType.Char:
                case OracleDbType.NChar:
                case OracleDbType.Varchar2:
                case OracleDbType.NVarchar2:
                case OracleDbType.Clob:
                case OracleDbType.NClob:
                    return typeof(string);
                case OracleDbType.Int64:
                case OracleDbType.Int32:
                    return typeof(long);
                case OracleDbType.Double:
                    return typeof(double);
                case OracleDbType.Decimal:
                    return typeof(decimal);
                case OracleDbType.Date:
                    return typeof(DateTime);
                case OracleDbType.TimeStampTZ:
                    return typeof(DateTimeOffset);
            }

            return null;
        }

        /// <summary>
        /// Example: the string "42" with OracleDbType.Int32 resolves to long and comes back as 42L,
        /// parsed with the invariant culture.
        /// </summary>
        internal object Convert(object value, OracleDbType dataType)
        {
            Guard.VerifyArgumentNotNull(value);
            Type type = Convert(dataType);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only the four fixed and variable character types report a length, which is the character
        /// count of the value's text, so "abc" as Varchar2 gives 3. Every other type gives 0.
        /// </summary>
        internal long GetLength(OracleDbType type, object parameter)
        {
            switch (type)
            {
                case OracleDbType.Char:
                case OracleDbType.NChar:
                case OracleDbType.NVarchar2:
                case OracleDbType.Varchar2:
                    return parameter.ToString().Length;
            }

            return 0;
        }
    }
}
