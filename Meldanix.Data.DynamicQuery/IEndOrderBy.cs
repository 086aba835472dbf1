using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface to end the order configuration
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEndOrderBy {
        /// <summary>
        /// End returns the finished Order.
        /// </summary>
        Order End { get; }
    }
}
