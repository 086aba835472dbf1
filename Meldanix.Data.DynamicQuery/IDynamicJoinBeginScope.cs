using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Follows ON, AND, OR or the opening of a scope in a join condition: its first column.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinBeginScope : IDynamicJoinColumn<IDynamicJoinOperator>, IDynamicJoinBeginScopedConstraint
    {
    }
}
