using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having an RHS or constant value in a join condition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicRHSJoinCond : IDynamicJoinColumn<IDynamicPostRHSJoinCond> {
        /// <summary>
        /// Value is a placeholder filled in at run time; ConstantValue fixes the value now.
        /// </summary>
        IDynamicPostRHSJoinCond Value { get; }
        IDynamicPostRHSJoinCond ConstantValue(object constval);
    }
}
