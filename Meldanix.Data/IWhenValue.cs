using System.ComponentModel;

namespace Meldanix.Data {
    /// <summary>
    /// Interface for having a THEN following a WHEN value
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IWhenValue {
        /// <summary>
        /// Every WHEN value must be followed by THEN.
        /// </summary>
        IThenStart Then { get; }
    }
}
