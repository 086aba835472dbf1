using System.ComponentModel;

namespace Meldanix.Data {
    /// <summary>
    /// Interface for having a value, another column or the updated column itself in an update statement
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IUpdateValueThisColumn<T> : IUpdateValue<T>, IUpdateConstantValue<T> where T : DataObject {
        /// <summary>
        /// ThisColumn makes the right-hand side start from the column being updated.
        /// </summary>
        IUpdateColumnModifier<T> ThisColumn { get; }
        /// <summary>
        /// Another column as the source value; its result is a connector, not a value step.
        /// </summary>
        IUpdateConnector<T> Column(DatabaseColumn colName);
    }
}
