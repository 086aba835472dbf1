/*
 * Represents one WHEN/THEN pair of a searched CASE statement. The WHEN part is any case condition,
 * and the THEN part is a column read back through a guarded cast. When constant values are bound,
 * the owning statement calls CopyWithConstantValues for each pair in turn with one shared queue.
 * ValidateThenDataTypes lets the statement check that the THEN type matches the ELSE type.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// Represents a searched CASE statement
    /// </summary>
    public sealed class SearchedCaseExpression : IEquatable<SearchedCaseExpression>
    {
        internal DatabaseColumn ThenDatabaseColumn { get; set; }

        internal SearchedCaseExpression(ICaseExpression whenExpression, DatabaseColumn thenColumn)
        {
            WhenExpression = whenExpression;
            ThenDatabaseColumn = thenColumn;
        }

        /// <summary>
        /// The condition
        /// </summary>
        public ICaseExpression WhenExpression { get; private set; }

        public ICaseColumn Then => Guard.CastDatabaseColumnTo<ICaseColumn>(ThenDatabaseColumn, "THEN Column");

        public bool Equals(SearchedCaseExpression other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both parts must match; the THEN comparison goes through the guarded cast.
            return Then.Equals(other.Then) && WhenExpression.Equals(other.WhenExpression);
        }

        public override bool Equals(object obj) { return Equals(obj as SearchedCaseExpression); }

        public override int GetHashCode() { return HashCodeHelper.Combine(WhenExpression, Then); }

        /// <summary>
        /// Takes a shallow copy and replaces only the parts that consume values. The WHEN part
        /// dequeues first and the THEN part second: with [1, 2], a dynamic WHEN gets 1 and a
        /// literal THEN gets 2. The THEN literal is typed with the dataType passed in, not with its
        /// own type.
        /// </summary>
        internal SearchedCaseExpression CopyWithConstantValues(DataType dataType, Queue<object> dynamicParameters)
        {
            var newExpression = (SearchedCaseExpression)MemberwiseClone();
            if (WhenExpression is ICaseDynamicParameterExpression whenExpression)
            {
                newExpression.WhenExpression = whenExpression.CopyWithConstantValue(dynamicParameters);
            }

            // A THEN that is not a literal keeps its column. If the queue is already empty, the
            // literal is kept as it is.
            if (ThenDatabaseColumn is LiteralColumn<object> && dynamicParameters.Count > 0)
            {
                newExpression.ThenDatabaseColumn = LiteralColumn<object>.CreateWithConstantValue(dataType, dynamicParameters.Dequeue());
            }

            return newExpression;
        }

        internal void ValidateThenDataTypes(DataType elseColumnDataType)
        {
            // A THEN of Unknown type skips the check, so untyped THEN columns are accepted with
            // any ELSE type.
            if (ThenDatabaseColumn.DataType != DataType.Unknown && elseColumnDataType != ThenDatabaseColumn.DataType)
            {
                throw new ArgumentException("Type mismatch in CASE Statement: THEN/ELSE");
            }
        }
    }
}
