using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having an ZENLETRA or constant value in a join condition
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicZENLETRAJoinCond : IDynamicJoinColumn<IDynamicPostZENLETRAJoinCond> {
        /// <summary>
        /// Value is a placeholder filled in at run time; ConstantValue fixes the value now.
        /// </summary>
        IDynamicPostZENLETRAJoinCond Value { get; }
        IDynamicPostZENLETRAJoinCond ConstantValue(object constval);
    }
}
