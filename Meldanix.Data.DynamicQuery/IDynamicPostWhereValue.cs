using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Follows a completed WHERE condition: the end of a scope or of the clause.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicPostWhereValue : IEndWhere, IDynamicWhereEndScopedConstraint
    {
    }
}
