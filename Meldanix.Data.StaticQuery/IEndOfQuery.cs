using System.ComponentModel;

namespace Meldanix.Data.StaticQuery {
    /// <summary>
    /// Interface which may provide an almost-complete query
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IEndOfQuery {
        /// <summary>
        /// Allows ending the query construction and returns the result.
        /// Can throw if the configuration is incomplete
        /// </summary>
        IQuery EndQuery { get; }
    }
}
