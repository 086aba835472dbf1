using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Follows the right-hand side of a stand-alone join condition.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicPostRHSJoinCond : IEndJoinCondition
    {
    }
}
