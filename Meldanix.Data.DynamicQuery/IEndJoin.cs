using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface to end the join configuration
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEndJoin {
        /// <summary>
        /// End returns the finished Join.
        /// </summary>
        Join End { get; }
    }
}
