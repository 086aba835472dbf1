/*
 * Maps the library's DataType values to the CLR types used to hold them.
 */
namespace Meldanix.Data.Utils {
using System;

    internal static class DataTypeHandler
    {
        /// <summary>
        /// Retrieve system type corresponding to data type
        /// </summary>
        /// <param name="dataType">Database data type</param>
        /// <returns>System type</returns>
        internal static Type GetSystemTypeFromDataType(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.StringFixedLength:
                case DataType.String:
                    return typeof(string);
                case DataType.Integer:
                    // Every integer column maps to long, whatever its width in the database.
                    return typeof(long);
                case DataType.FloatingPoint:
                    return typeof(double);
                case DataType.Currency:
                case DataType.Decimal:
                case DataType.Numeric:
                    // Currency, Decimal and Numeric all share decimal.
                    return typeof(decimal);
                case DataType.Date:
                case DataType.DateTime:
                    return typeof(System.DateTime);
                case DataType.DateTimeOffset:
                    return typeof(DateTimeOffset);
                default:
                    // Any other DataType yields null, so callers must handle a missing mapping.
                    return null;
            }
        }
    }
}
