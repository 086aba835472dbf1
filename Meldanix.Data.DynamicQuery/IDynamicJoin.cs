using System.ComponentModel;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Database;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a column in join path
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinColumn<TInterface> {
        /// <summary>
        /// Without an alias the column is resolved against the default table.
        /// </summary>
        TInterface Column(DatabaseColumn name);
        TInterface Column(string tableAlias, DatabaseColumn name);
    }

    /// <summary>
    /// Interface for having an operator and RHS in a join condition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinCondOperator {
        /// <summary>
        /// Hides object.Equals for this type; this property starts a join condition.
        /// </summary>
        IDynamicRHSJoinCond Equals { get; }
    }

    /// <summary>
    /// Interface for having a join condition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinCondition {
        /// <summary>
        /// Adds a predefined JoinCondition to the join.
        /// </summary>
        IDynamicPostRHSJoin Condition(JoinCondition cond);
    }

    /// <summary>
    /// Interface for having a join connector
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinConnector {
        /// <summary>
        /// Each connector opens a possible nested scope before the next term.
        /// </summary>
        IDynamicJoinBeginScope And { get; }
        IDynamicJoinBeginScope Or { get; }
    }

    /// <summary>
    /// Interface for having an endscoped join constraint
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinEndScopedConstraint {
        /// <summary>
        /// Closes the scope opened by BeginScope, so scopes must stay balanced.
        /// </summary>
        IDynamicPostRHSJoin EndScope { get; }
    }

    /// <summary>
    /// Interface for having a JOIN operator
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinOperator {
        /// <summary>
        /// Equals hides object.Equals; each operator leads to the right-hand side step.
        /// </summary>
        IDynamicRHSJoin Equals { get; }
        IDynamicRHSJoin GreaterThanEquals { get; }
        IDynamicRHSJoin LessThanEquals { get; }
        IDynamicRHSJoin GreaterThan { get; }
        IDynamicRHSJoin LessThan { get; }
        IDynamicRHSJoin NotEquals { get; }
        IDynamicRHSJoin Like { get; }
    }

    /// <summary>
    /// A join that a dynamic query can take.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoin {
    }
}