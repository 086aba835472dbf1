using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

#nullable enable

namespace Meldanix.Data.Query.Expressions;
/// <summary>
/// Represents the construct of the "WHEN cola<=colb" expression of a "CASE" SQL statement.
/// </summary>
public sealed class CaseColumnLessThanEqualsColumnCondition : ICaseExpression, IEquatable<ICaseExpression>, IEquatable<CaseColumnLessThanEqualsColumnCondition> {
    /// <summary>
    /// The left column of the less than equals condition.
    /// </summary>
    internal DatabaseColumn LeftDatabaseColumn { get; set; }

    /// <summary>
    /// The right column of the less than equals condition.
    /// </summary>
    internal DatabaseColumn RightDatabaseColumn { get; set; }

    /// <summary>
    /// The left column of the less than equals condition.
    /// </summary>
    public ICaseColumn LeftColumn {
        get {
            // The cast runs on every read of the internal column, so replacing LeftDatabaseColumn
            // through its internal setter changes what this returns.
            return Guard.CastDatabaseColumnTo<ICaseColumn>(LeftDatabaseColumn, "Case Expression Column");
        }
    }

    /// <summary>
    /// The right column of the less than equals condition.
    /// </summary>
    public ICaseColumn RightColumn {
        get {
            // The cast runs on every read, as for LeftColumn.
            return Guard.CastDatabaseColumnTo<ICaseColumn>(RightDatabaseColumn, "Case Expression Column");
        }
    }

    /// <summary>
    /// Constructs a CASE statement that evaluates ColumnA <= ValueB
    /// </summary>
    /// <param name="leftColumn">The left column of the less than equals condition</param>
    /// <param name="rightColumn">The right column of the less than equals condition</param>
    public CaseColumnLessThanEqualsColumnCondition(DatabaseColumn leftColumn, DatabaseColumn rightColumn) {
        // Stored as passed. The ICaseColumn cast happens only when LeftColumn or RightColumn is
        // read, including inside Equals and GetHashCode.
        LeftDatabaseColumn = leftColumn;
        RightDatabaseColumn = rightColumn;
    }

    /// <summary>
    /// Allows the IExpression visitor the ability to visit the passed in expression.
    /// </summary>
    /// <param name="visitor">The visitor object.</param>
    public void Accept(ICaseExpressionVisitor visitor) {
        Guard.VerifyArgumentNotNull(visitor, nameof(visitor));
        // Visit(this) resolves to the overload for this exact type, which is how the visitor tells
        // condition kinds apart.
        visitor.Visit(this);
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="other">The object to compare</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public bool Equals(ICaseExpression other) {
        // Any other expression type becomes null here and compares unequal, even a strict
        // less-than condition over the same columns.
        return Equals(other as CaseColumnLessThanEqualsColumnCondition);
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public override bool Equals(object? obj) {
        return Equals(obj as CaseColumnLessThanEqualsColumnCondition);
    }

    /// <summary>
    /// Determines if the passed in object has the same value of the current object.
    /// </summary>
    /// <param name="other">An instance of this object to compare to.</param>
    /// <returns>True if the passed in object has the same value as the current object.</returns>
    public bool Equals(CaseColumnLessThanEqualsColumnCondition? other) {
        // Null never equals an instance.
        if (other is null) {
            return false;
        }
        if (ReferenceEquals(this, other)) {
            return true;
        }

        // The comparison is positional: a<=b and b<=a are different conditions and compare
        // unequal.
        return LeftColumn.Equals(other.LeftColumn) && RightColumn.Equals(other.RightColumn);
    }

    /// <summary>
    /// Gets a hash code for the current object.
    /// </summary>
    /// <returns>The hash code for the object.</returns>
    public override int GetHashCode() {
        // Including the type keeps conditions of different kinds over the same two columns from
        // sharing a hash.
        return HashCodeHelper.Combine(LeftColumn, RightColumn, typeof(CaseColumnLessThanEqualsColumnCondition));
    }
}
