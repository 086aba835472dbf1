using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having an endscoped where constraint
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereEndScopedConstraint {
        /// <summary>
        /// Closes the most recent BeginScope.
        /// </summary>
        IDynamicPostWhereValue EndScope { get; }
    }
}
