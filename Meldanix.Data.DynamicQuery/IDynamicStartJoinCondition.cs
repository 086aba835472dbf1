using System.ComponentModel;
namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a dynamic JOIN condition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicStartJoinCondition {
        /// <summary>
        /// On begins the join condition scope.
        /// </summary>
        IDynamicJoinBeginScope On { get; }
    }
}
