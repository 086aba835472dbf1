/*
 * Models a CASE condition that compares one column with a value supplied later, so it holds only
 * the column, and its equality and hash code rest on that column. Visitors reach it through
 * Accept. When constant values are bound, CopyWithConstantValue takes the next value from a shared
 * queue and returns a condition that pairs the column with a literal of the column's data type.
 */
using Meldanix.Data.DataProvider.QueryBuilder;
using System;
using System.Collections.Generic;

namespace Meldanix.Data.Query.Expressions
{
    /// <summary>
    /// Represents a CASE [WHEN ... THEN ...] ... [ELSE] ... [END] Statement
    /// </summary>
    public sealed class CaseColumnLessThanEqualsCondition : ICaseExpression, IEquatable<ICaseExpression>, IEquatable<CaseColumnLessThanEqualsCondition>, ICaseDynamicParameterExpression
    {
        internal DatabaseColumn DatabaseColumn { get; set; }

        /// <summary>
        /// The WHEN part of a WHEN ... THEN expression
        /// </summary>
        public ICaseColumn Column => Guard.CastDatabaseColumnTo<ICaseColumn>(DatabaseColumn, "Case Expression Column");

        public CaseColumnLessThanEqualsCondition(DatabaseColumn databaseColumn)
        {
            DatabaseColumn = databaseColumn;
        }

        /// <summary>
        /// Accept the visitor
        /// </summary>
        /// <param name="visitor">the visitor</param>
        public void Accept(ICaseExpressionVisitor visitor)
        {
            Guard.VerifyArgumentNotNull(visitor, nameof(visitor));

            visitor.Visit(this);
        }

        /// <summary>
        /// An ICaseExpression of another type becomes null through the cast, so the result is false
        /// rather than an exception.
        /// </summary>
        public bool Equals(ICaseExpression other) { return Equals(other as CaseColumnLessThanEqualsCondition); }

        public override bool Equals(object obj) { return Equals(obj as CaseColumnLessThanEqualsCondition); }

        /// <summary>
        /// Indicates whether this condition is equal to another
        /// </summary>
        /// <param name="other">the condition</param>
        public bool Equals(CaseColumnLessThanEqualsCondition other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Column.Equals(other.Column);
        }

        /// <summary>
        /// Mixing in the type keeps this hash apart from other condition kinds built on the same
        /// column.
        /// </summary>
        public override int GetHashCode() { return Data.Utils.HashCodeHelper.Combine(Column, typeof(CaseColumnLessThanEqualsCondition)); }

        public ICaseExpression CopyWithConstantValue(Queue<object> queue)
        {
            // The queue is shared across a whole statement, so each call takes the next value in
            // traversal order: with [5, 7] this condition gets 5 and leaves 7 for the next one. A
            // null or empty queue returns this same instance unchanged.
            return queue != null && queue.Count > 0 ? new CaseColumnLessThanEqualsColumnCondition(DatabaseColumn, LiteralColumn<object>.CreateWithConstantValue(DatabaseColumn.DataType, queue.Dequeue())) : this;
        }
    }
}
