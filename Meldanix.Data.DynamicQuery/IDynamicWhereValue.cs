using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having an RHS or constant value in a where clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereValue : IDynamicWhereConstantValue, IDynamicColumnReference {
        /// <summary>
        /// Value is a placeholder filled in at run time.
        /// </summary>
        IDynamicPostWhereValue Value { get; }
    }
}
