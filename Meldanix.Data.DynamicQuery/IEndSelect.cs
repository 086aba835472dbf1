using System.ComponentModel;

namespace Meldanix.Data.DynamicQuery {
    /// <summary>
    /// Interface to end the select configuration
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEndSelect {
        /// <summary>
        /// End returns the finished Select.
        /// </summary>
        Select End { get; }
    }
}
