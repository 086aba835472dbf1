using System;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Utils;

#nullable enable

namespace Meldanix.Data.Query.Functions;

/// <summary>
/// Represents a SUM SQL function to convert to a data provider specific.
/// </summary>
public class SumFunction : SQLFunction, ISqlFunction, IProjectedColumn, IHavingColumn, IEquatable<IProjectedColumn>, IEquatable<SumFunction>, IEquatable<IHavingColumn> {
    /// <summary>
    /// Create an instance of the SUM function
    /// </summary>
    internal SumFunction(DatabaseColumn column)
        : base(column, SQLFunctionType.Sum, false) { }

    /// <summary>
    /// Using the Visitor pattern, allows the visitor access to the sub-classed properties
    /// </summary>
    /// <param name="sqlFunctionVisitor">The ISqlFunctionVisitor visitor</param>
    public void Accept(ISqlFunctionVisitor sqlFunctionVisitor) {
        // The visitor is guarded before the call below dereferences it.
        Guard.VerifyArgumentNotNull(sqlFunctionVisitor);
        // Visit(this) resolves to the visitor overload for SumFunction.
        sqlFunctionVisitor.Visit(this);
    }

    /// <summary>
    /// Using the Visitor pattern, sub-classes should call down to any children that it needs to accept,
    /// the visitor and then call back the Visit. Since the sub-class knows how to call up through the
    /// class hierarchy, this will result in a call to every branch in the tree
    /// </summary>
    /// <param name="projectedColumnVisitor">The IProjectedColumnVisitor visitor</param>
    public void Accept(IProjectedColumnVisitor projectedColumnVisitor) {
        // Guarded before the call below dereferences the visitor.
        Guard.VerifyArgumentNotNull(projectedColumnVisitor);
        // The cast selects the visitor's ISqlFunction overload, so projection visitors see this as
        // a generic SQL function, not a SumFunction.
        projectedColumnVisitor.Visit((ISqlFunction)this);
    }

    /// <summary>
    /// Using the Visitor pattern, allows the visitor access to the sub-classed properties
    /// </summary>
    /// <param name="havingColumnVisitor">The IHavingColumn visitor</param>
    public void Accept(IHavingColumnVisitor havingColumnVisitor) {
        // Guarded before the call below dereferences the visitor.
        Guard.VerifyArgumentNotNull(havingColumnVisitor, nameof(havingColumnVisitor));
        // Unlike the projection path, this passes the SumFunction itself, so overload resolution
        // picks the most specific Visit the having visitor offers.
        havingColumnVisitor.Visit(this);
    }

    /// <summary>
    /// Performs a comparison with another instance of <see cref="IProjectedColumn"/>
    /// </summary>
    /// <param name="other">A reference to an instance of <see cref="IProjectedColumn"/></param>
    /// <returns>True if this instance refers to the same logical object as <paramref name="other"/>, otherwise False</returns>
    public bool Equals(IProjectedColumn other) {
        // A column of any other type, or null, becomes null here and compares unequal.
        return Equals(other as SumFunction);
    }

    /// <summary>
    /// Performs a comparison with another instance of <see cref="IHavingColumn"/>
    /// </summary>
    /// <param name="other">A reference to an instance of <see cref="IHavingColumn"/></param>
    /// <returns>True if this instance refers to the same logical object as <paramref name="other"/>, otherwise False</returns>
    public bool Equals(IHavingColumn other) {
        // A having column of any other type, or null, becomes null here and compares unequal.
        return Equals(other as SumFunction);
    }

    /// <summary>
    /// Performs a comparison with another object
    /// </summary>
    /// <param name="obj">An object reference</param>
    /// <returns>True if this instance is of type <see cref="SumFunction"/> and refers to the same logical object as <paramref name="obj"/>, otherwise False</returns>
    public override bool Equals(object? obj) {
        return Equals(obj as SumFunction);
    }

    /// <summary>
    /// Performs a comparison with another instance of <see cref="SumFunction"/>
    /// </summary>
    /// <param name="other">A reference to an instance of <see cref="SumFunction"/></param>
    /// <returns>True if this instance refers to the same logical object as <paramref name="other"/>, otherwise False</returns>
    public bool Equals(SumFunction? other) {
        // Null never equals an instance.
        if (other is null) {
            return false;
        }
        // Same reference is equal without comparing fields.
        if (ReferenceEquals(this, other)) {
            return true;
        }
        // Value equality over name, function type, DISTINCT flag and table name. string.Equals is
        // ordinal and treats two null names as equal.
        return string.Equals(Name, other.Name)
               && SQLFunctionType == other.SQLFunctionType
               && IsDistinct == other.IsDistinct
               && TableDefinition.TableName.Equals(other.TableDefinition.TableName);
    }

    /// <summary>
    /// Gets the hash code for this <see cref="SumFunction"/>
    /// </summary>
    /// <returns>A hash code representing the overall state of this <see cref="SumFunction"/></returns>
    public override int GetHashCode() {
        // Hashes exactly the fields Equals compares. Change both together so equal instances
        // always hash alike.
        return HashCodeHelper.Combine(Name, SQLFunctionType, IsDistinct, TableDefinition.TableName);
    }
}
