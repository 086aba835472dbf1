using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having an ZENLETRA or constant value in a join clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicZENLETRAJoin : IDynamicJoinColumn<IDynamicPostZENLETRAJoin> {
        /// <summary>
        /// Value is a placeholder filled in at run time; ConstantValue fixes the value now.
        /// </summary>
        IDynamicPostZENLETRAJoin Value { get; }
        IDynamicPostZENLETRAJoin ConstantValue(object constval);
    }
}
