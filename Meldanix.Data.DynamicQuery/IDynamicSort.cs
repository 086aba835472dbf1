using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a column in a sort order
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicSort : IDynamicJoinColumn<IDynamicPostSort> {
        /// <summary>
        /// Sorts by the position of a projected column instead of its name.
        /// </summary>
        IDynamicPostSort ColumnNumber(int index);
    }
}
