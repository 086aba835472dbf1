using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

#nullable enable

namespace Meldanix.Data.Query.Expressions;
/// <summary>
/// Represents the construct of the "WHEN cola IS NULL" expression of a "CASE" SQL statement.
/// </summary>
public sealed class CaseColumnIsNullCondition : ICaseExpression, IEquatable<ICaseExpression>, IEquatable<CaseColumnIsNullCondition> {
    /// <summary>
    /// The left column of the IS NULL condition.
    /// </summary>
    internal DatabaseColumn DatabaseColumn { get; set; }

    /// <summary>
    /// The left column of the IS NULL condition.
    /// </summary>
    public ICaseColumn Column {
        get {
            // The cast runs on every read, so replacing DatabaseColumn through its internal setter
            // changes what this returns.
            return Guard.CastDatabaseColumnTo<ICaseColumn>(DatabaseColumn, "Case Expression Column");
        }
    }

    /// <summary>
    /// Constructs a CASE statement that evaluates the expression ColumnA IS NULL.
    /// </summary>
    /// <param name="databaseColumn">The "left" column for the IS NULL condition.</param>
    public CaseColumnIsNullCondition(DatabaseColumn databaseColumn) {
        // Only the column is held. This condition takes no value and is not an
        // ICaseDynamicParameterExpression, so it never consumes a queued value.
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
        // Any other expression type, including an IS NOT NULL condition on the same column,
        // compares unequal.
        return Equals(other as CaseColumnIsNullCondition);
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="other">An instance of this object to compare to.</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public bool Equals(CaseColumnIsNullCondition? other) {
        if (other is null) {
            return false;
        }
        if (ReferenceEquals(this, other)) {
            return true;
        }

        // No value is held, so any two IS NULL conditions on the same column are equal.
        return Column.Equals(other.Column);
    }

    /// <summary>
    /// Gets a hash code for the current object.
    /// </summary>
    /// <returns>The hash code for the object.</returns>
    public override int GetHashCode() {
        // The type is mixed in so an IS NOT NULL condition on the same column hashes differently.
        return HashCodeHelper.Combine(Column, typeof(CaseColumnIsNullCondition));
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public override bool Equals(object? obj) {
        // Routes through the typed overload, so only another IS NULL condition can be equal.
        return Equals(obj as CaseColumnIsNullCondition);
    }
}
