using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    /// <summary>
    /// The SQL text of each query operator, indexed by its <see cref="QueryOperator"/> value.
    /// Operators with no SQL operator of their own (None, DateAdd) have none.
    /// </summary>
    internal static class EntityOperator
    {
        internal static readonly string[] Literals = createLiterals();

        private static string[] createLiterals()
        {
            string[] ops = new string[(int)QueryOperator.WithIn + 1];
            ops[(int)QueryOperator.Equal] = "=";
            ops[(int)QueryOperator.NotEqual] = "<>";
            ops[(int)QueryOperator.GreaterThan] = ">";
            ops[(int)QueryOperator.GreaterThanOrEqual] = ">=";
            ops[(int)QueryOperator.LessThan] = "<";
            ops[(int)QueryOperator.LessThanOrEqual] = "<=";
            ops[(int)QueryOperator.Like] = "LIKE";
            ops[(int)QueryOperator.NotLike] = "NOT LIKE";
            ops[(int)QueryOperator.In] = "IN";
            ops[(int)QueryOperator.NotIn] = "NOT IN";
            ops[(int)QueryOperator.IsNull] = "IS NULL";
            ops[(int)QueryOperator.IsNotNull] = "IS NOT NULL";
            ops[(int)QueryOperator.Between] = "BETWEEN";
            ops[(int)QueryOperator.InList] = "IN";
            ops[(int)QueryOperator.InListQuoted] = "IN";
            ops[(int)QueryOperator.Soundex] = "SOUNDEX";
            ops[(int)QueryOperator.WithIn] = "IN";
            return ops;
        }
    }
}
