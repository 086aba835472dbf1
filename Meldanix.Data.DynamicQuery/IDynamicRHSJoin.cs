using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having an RHS or constant value in a join clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicRHSJoin : IDynamicJoinColumn<IDynamicPostRHSJoin> {
        /// <summary>
        /// Value is a placeholder filled in at run time; ConstantValue fixes the value now.
        /// </summary>
        IDynamicPostRHSJoin Value { get; }
        IDynamicPostRHSJoin ConstantValue(object constval);
    }
}
