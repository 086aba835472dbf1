using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having values or constant values in an IN clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereInClauseValue {
        /// <summary>
        /// Params lets the values be written inline.
        /// </summary>
        IDynamicPostWhereValue ConstantValues(params object[] values);
        IDynamicPostWhereValue Values { get; }
    }
}
