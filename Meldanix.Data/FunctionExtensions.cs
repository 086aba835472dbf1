using System;
using Meldanix.Data.Query.Expressions;
using Meldanix.Data.Query.Functions;

namespace Meldanix.Data
{
    /// <summary>
    /// Extension methods for SQL functions and cast expressions
    /// </summary>
    public static class FunctionExtensions
    {
        /// <summary>
        /// Creates a MAX SQL function
        /// </summary>
        /// <param name="column">column to evaluate the maximum of</param>
        /// <returns>a function column that will evaluate to the maximum of the column</returns>
        public static DatabaseColumn SQLMaxOf(this DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Returns a function column rather than a value; the aggregate is computed only when
            // the query runs.
            return new MaxFunction(column);
        }

        /// <summary>
        /// Creates a MIN SQL function
        /// </summary>
        /// <param name="column">column to evaluate the minimum of</param>
        /// <returns>a function column that will evaluate to the minimum of the column</returns>
        public static DatabaseColumn SQLMinOf(this DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            return new MinFunction(column);
        }

        /// <summary>
        /// Creates a COUNT SQL function
        /// </summary>
        /// <param name="column">column to evaluate the count of</param>
        /// <returns>a function column that will evaluate to the count of the column</returns>
        public static DatabaseColumn SQLCountOf(this DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // The false flag selects plain COUNT, so duplicate values are all counted.
            return new CountFunction(column, false);
        }

        /// <summary>
        /// Creates a COUNT DISTINCT SQL function
        /// </summary>
        /// <param name="column">column to evaluate the distinct count of</param>
        /// <returns>a function column that will evaluate to the distinct count of the column</returns>
        public static DatabaseColumn SQLDistinctCountOf(this DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // The true flag selects COUNT DISTINCT, so each distinct value is counted once.
            return new CountFunction(column, true);
        }

        /// <summary>
        /// Creates a SUM SQL function
        /// </summary>
        /// <param name="column">column to evaluate the sum of</param>
        /// <returns>a function column that will evaluate to the sum of the column</returns>
        public static DatabaseColumn SQLSumOf(this DatabaseColumn column)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Read the loaded result through GetSqlSum or GetSqlSumColumn on the aggregate object,
            // matching by column name.
            return new SumFunction(column);
        }

        /// <summary>
        /// Creates a SUM SQL function
        /// </summary>
        /// <param name="column">column to evaluate the sum of</param>
        /// <param name="castBigInt">unused parameter</param>
        /// <returns>a function column that will evaluate to the sum of the column</returns>
        [Obsolete("This method uses an unused parameter and is functionally equivalent to SQLSumOf(DatabaseColumn")]
        public static DatabaseColumn SQLSumOf(this DatabaseColumn column, bool castBigInt = false)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // castBigInt is ignored; this overload forwards to the single-argument SQLSumOf.
            return column.SQLSumOf();
        }

        /// <summary>
        /// Creates a cast function that casts to the given data type
        /// </summary>
        /// <param name="column">column to cast</param>
        /// <param name="conversionType">type to cast to</param>
        /// <returns>a cast function column that will cast the column to the given data type</returns>
        /// <remarks>Use the more specific extensions if you need to cast to a specific
        /// length of a data type</remarks>
        public static DatabaseColumn CastToType(this DatabaseColumn column, DataType conversionType)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // A column that already has the target type is returned as is, with no CAST wrapper,
            // so the result may be the same instance.
            if (column.DataType == conversionType)
                return column;

            return CastFunction.Create(column, conversionType);
        }

        /// <summary>
        /// Casts the current expression to a decimal of the given precision and scale.
        /// </summary>
        /// <param name="column">The column to cast</param>
        /// <param name="precision">The precision to cast to</param>
        /// <param name="scale">The scale to cast to</param>
        /// <returns>The cast function for this expression</returns>
        public static DatabaseColumn CastToDecimal(this DatabaseColumn column, int precision, int scale)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            // Precision must be positive; scale is passed on without a check here.
            Guard.VerifyArgumentIsPositive(precision, "precision");
            // Any Decimal column is returned unchanged, even when its precision or scale differs
            // from the ones requested.
            if (column.DataType == DataType.Decimal)
                return column;

            return CastFunction.Create(column, DataType.Decimal, precision, scale, 0);
        }

        /// <summary>
        /// Casts the current expression to an char of the given length.
        /// </summary>
        /// <param name="column">The column to cast</param>
        /// <param name="length">The length of the character</param>
        /// <returns>The cast function for this expression</returns>
        public static DatabaseColumn CastToChar(this DatabaseColumn column, long length)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            Guard.VerifyArgumentIsPositive(length, "length");
            // An existing fixed-length string is returned unchanged whatever its length, so length
            // only takes effect for other types.
            if (column.DataType == DataType.StringFixedLength)
                return column;

            // The zeros fill the precision and scale slots, which do not apply to character types;
            // length is the final argument.
            return CastFunction.Create(column, DataType.StringFixedLength, 0, 0, length);
        }

        /// <summary>
        /// Casts the current expression to an varchar of the given length.
        /// </summary>
        /// <param name="column">The column to cast</param>
        /// <param name="length">The length of the character</param>
        /// <returns>The cast function for this expression</returns>
        public static DatabaseColumn CastToVarchar(this DatabaseColumn column, long length)
        {
            Guard.VerifyArgumentNotNull(column, "column");
            Guard.VerifyArgumentIsPositive(length, "length");
            if (column.DataType == DataType.String)
                return column;
            // Same rule as CastToChar: an existing String column keeps its own length rather than
            // the requested one.
            return CastFunction.Create(column, DataType.String, 0, 0, length);
        }
    }
}
