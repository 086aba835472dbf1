using System.ComponentModel;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// Follows a completed join condition: another condition, the end of a scope, or the rest of the query.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPostRHSJoin : IJoinType, IJoinConnector, IJoinEndScopedConstraint
    {
    }
}
