using System.ComponentModel;
using Meldanix.Data.Database;

namespace Meldanix.Data.StaticQuery {
    /// <summary>
    /// Interface for having a beginscoped join constraint
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinBeginScopedConstraint {
        IJoinBeginScope BeginScope { get; }
    }

    /// <summary>
    /// Interface for having a column in join path
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinColumn<TInterface> {
        /// <summary>
        /// Without an alias the column is resolved against the default table.
        /// </summary>
        TInterface Column(DatabaseColumn column);

        TInterface Column(string tableAlias, DatabaseColumn column);
    }

    /// <summary>
    /// Interface for having a JOIN condition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinCondition {
        /// <summary>
        /// On starts the join condition.
        /// </summary>
        IJoinBeginScope On { get; }
    }

    /// <summary>
    /// Interface for having a JOIN connector
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinConnector {
        /// <summary>
        /// Each connector opens a possible nested scope.
        /// </summary>
        IJoinBeginScope And { get; }
        IJoinBeginScope Or { get; }
    }

    /// <summary>
    /// Interface for having an endscope
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinEndScopedConstraint {
        /// <summary>
        /// Must match an earlier BeginScope.
        /// </summary>
        IPostRHSJoin EndScope { get; }
    }
}
