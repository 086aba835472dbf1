using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface to end the where configuration
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEndWhere {
        /// <summary>
        /// End returns the finished Where.
        /// </summary>
        Where End { get; }
    }
}
