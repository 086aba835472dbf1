using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Follows a completed join condition: another condition, the end of a scope, or the end of the join.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicPostRHSJoin : IDynamicJoinConnector, IDynamicJoinEndScopedConstraint, IEndJoin
    {
    }
}
