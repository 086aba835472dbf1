using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a beginscoped where constraint
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereBeginScopedConstraint {
        /// <summary>
        /// Each BeginScope needs a matching EndScope.
        /// </summary>
        IDynamicWhereBeginScope BeginScope { get; }
    }
}
