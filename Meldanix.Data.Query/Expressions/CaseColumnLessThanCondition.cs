using System;
using System.Collections.Generic;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

#nullable enable

namespace Meldanix.Data.Query.Expressions;
/// <summary>
/// Represents the construct of the "WHEN cola<colB" expression of a "CASE" SQL statement.
/// </summary>
public sealed class CaseColumnLessThanCondition : ICaseExpression, IEquatable<ICaseExpression>, IEquatable<CaseColumnLessThanCondition>, ICaseDynamicParameterExpression {
    /// <summary>
    /// The left column of the less than condition.
    /// </summary>
    internal DatabaseColumn DatabaseColumn { get; set; }

    /// <summary>
    /// The left column of the less than condition.
    /// </summary>
    public ICaseColumn Column {
        get {
            // The cast runs on every read, so replacing DatabaseColumn through its internal setter
            // changes what this returns.
            return Guard.CastDatabaseColumnTo<ICaseColumn>(DatabaseColumn, "Case Expression Column");
        }
    }

    /// <summary>
    /// Constructs a CASE statement that evaluates the expression  ColumnA<ValueB.
    /// </summary>
    /// <param name="databaseColumn">The "left" column for the less than condition.</param>
    public CaseColumnLessThanCondition(DatabaseColumn databaseColumn) {
        // Only the column is held. The compared value arrives later through CopyWithConstantValue.
        DatabaseColumn = databaseColumn;
    }

    /// <summary>
    /// Allows the IExpression visitor the ability to visit the passed in expression.
    /// </summary>
    /// <param name="visitor">The visitor object.</param>
    public void Accept(ICaseExpressionVisitor visitor) {
        Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
        // Visit(this) resolves to the overload for this exact type.
        visitor.Visit(this);
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="other">The object to compare</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public bool Equals(ICaseExpression other) {
        // Any other expression type, including the two-column less-than condition, compares
        // unequal.
        return Equals(other as CaseColumnLessThanCondition);
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public override bool Equals(object? obj) {
        return Equals(obj as CaseColumnLessThanCondition);
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="other">An instance of this object to compare to.</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public bool Equals(CaseColumnLessThanCondition? other) {
        if (other is null) {
            return false;
        }
        if (ReferenceEquals(this, other)) {
            return true;
        }

        // No value is held, so two such conditions on the same column are equal.
        return Column.Equals(other.Column);
    }

    /// <summary>
    /// Gets a hash code for the current object.
    /// </summary>
    /// <returns>The hash code for the object.</returns>
    public override int GetHashCode() {
        // The type is mixed in so other single-column condition kinds on the same column hash
        // differently.
        return HashCodeHelper.Combine(Column, typeof(CaseColumnLessThanCondition));
    }

    /// <summary>
    /// Turns this into a column-to-constant less-than condition, with the next queued value as a
    /// literal typed by this column's DataType. With a queue of 100 then 200, the copy compares the
    /// column with 100 and the queue keeps 200.
    /// </summary>
    public ICaseExpression CopyWithConstantValue(Queue<object>? queue) {
        // With a null or empty queue, nothing is consumed and no literal is made.
        if (queue is not null && queue.Count > 0) {
            return new CaseColumnLessThanColumnCondition(
                DatabaseColumn,
                LiteralColumn<object>.CreateWithConstantValue(DatabaseColumn.DataType, queue.Dequeue()));
        }
        // Returns the same instance, not a copy.
        return this;
    }
}
