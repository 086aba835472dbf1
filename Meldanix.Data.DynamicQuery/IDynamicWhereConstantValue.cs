using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a constant value in a where clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicWhereConstantValue {
        /// <summary>
        /// The value is fixed when the query is built, not filled in at run time.
        /// </summary>
        IDynamicPostWhereValue ConstantValue(object constval);
    }
}
