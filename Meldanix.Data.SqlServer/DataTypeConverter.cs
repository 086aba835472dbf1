/*
 * Maps between abstract column types, CLR types and SQL Server column types for parameter
 * building. Subclasses supply the DataType and CLR-type mappings. The base class maps SQL types
 * back to CLR types, converts values into them and measures string lengths.
 */
namespace Meldanix.Data.SqlServer
{
    using System;
    using System.Data;
    using System.Globalization;

    internal abstract class DataTypeConverter
    {
        public abstract SqlDbType Convert(DataType dataType);
        internal abstract SqlDbType GetType(Type type);

        /// <summary>
        /// Maps a SQL type back to the CLR type values are converted to. Bit and Int both widen to
        /// long, so a bit column converts to 0 or 1. Any type not listed, such as Xml, yields null.
        /// </summary>
        internal Type Convert(SqlDbType dataType)
        {
            switch (dataType)
            {
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NText:
                case SqlDbType.NVarChar:
                case SqlDbType.Text:
                case SqlDbType.VarChar:
                    return typeof(string);
                case SqlDbType.BigInt:
                case SqlDbType.Bit:
                case SqlDbType.Int:
                    return typeof(long);
                case SqlDbType.Float:
                    return typeof(double);
                case SqlDbType.Decimal:
                    return typeof(decimal);
                case SqlDbType.DateTime:
                case SqlDbType.Date:
                    return typeof(DateTime);
                case SqlDbType.DateTimeOffset:
                    return typeof(DateTimeOffset);
                default:
                    return null;
            }
        }

        internal object Convert(object value, SqlDbType dataType)
        {
            Guard.VerifyArgumentNotNull(value);

            // The conversion uses the invariant culture, so the string "1.5" for Float becomes the
            // double 1.5 whatever the thread culture is.
            var type = Convert(dataType);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Only the four character types get a length, the character count of the text form, so
        /// "abc" gives 3. Every other type gives 0.
        /// </summary>
        internal long GetLength(SqlDbType type, object parameter)
        {
            switch (type)
            {
                case SqlDbType.Char:
                case SqlDbType.NChar:
                case SqlDbType.NVarChar:
                case SqlDbType.VarChar:
                    return parameter.ToString().Length;
                default:
                    return 0;
            }
        }

        public virtual bool RequriesCast(DataType dataType)
        {
            return false;
        }

        public virtual SqlDbType GetDefaultIntegerType()
        {
            return SqlDbType.Int;
        }
    }
}
