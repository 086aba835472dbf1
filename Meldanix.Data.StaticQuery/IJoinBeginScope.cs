using System.ComponentModel;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// Follows ON, AND, OR or the opening of a scope in a join condition: its first column.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IJoinBeginScope : IJoinColumn<IJoinOperator>, IJoinBeginScopedConstraint
    {
    }
}
