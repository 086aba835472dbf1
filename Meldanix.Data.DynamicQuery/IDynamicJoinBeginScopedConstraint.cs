using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a beginscoped join constraint
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicJoinBeginScopedConstraint {
        /// <summary>
        /// Each BeginScope needs a matching EndScope.
        /// </summary>
        IDynamicJoinBeginScope BeginScope { get; }
    }
}
