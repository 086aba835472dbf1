using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface for having a NULL RHS in a where clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDynamicNullWhereValue {
        /// <summary>
        /// Null and NullOrEmpty are the only right-hand sides allowed after Is or IsNot.
        /// </summary>
        IDynamicPostWhereValue Null { get; } 
        IDynamicPostWhereValue NullOrEmpty { get; } 
    }
}
