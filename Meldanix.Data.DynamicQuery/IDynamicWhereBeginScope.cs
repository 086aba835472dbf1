using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Follows the opening of a WHERE scope: its first condition, or a nested scope.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereBeginScope : IDynamicWhereColumn<IDynamicWhereOperator>, IDynamicWhereBeginScopedConstraint
    {
    }
}
