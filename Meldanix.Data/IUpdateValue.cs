using System.ComponentModel;

namespace Meldanix.Data {
    /// <summary>
    /// Interface for having a value in an update statement
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IUpdateValue<T> : IUpdateConstantValue<T> where T : DataObject {
        /// <summary>
        /// Value supplies a placeholder to be filled in when the query runs.
        /// </summary>
        IUpdateConnector<T> Value { get; }
    }
}
