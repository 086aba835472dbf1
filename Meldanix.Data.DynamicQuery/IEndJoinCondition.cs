using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface to end the join condition configuration
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEndJoinCondition {
        /// <summary>
        /// End returns the finished JoinCondition.
        /// </summary>
        JoinCondition End { get; }
    }
}
