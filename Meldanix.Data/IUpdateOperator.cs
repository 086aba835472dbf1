using System.ComponentModel;

namespace Meldanix.Data {
    /// <summary>
    /// Interface for having an operator in an update statement
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IUpdateOperator<T> where T : DataObject {
        /// <summary>
        /// Hides object.Equals for this type, so a call to Equals here begins an assignment and
        /// does not compare values.
        /// </summary>
        IUpdateValueThisColumn<T> Equals { get; }
        /// <summary>
        /// SetFlag, ClearFlag and Mask take only a constant value, never another column.
        /// </summary>
        IUpdateConstantValue<T> SetFlag { get; }
        IUpdateConstantValue<T> ClearFlag { get; }
        IUpdateConstantValue<T> Mask { get; }
    }
}
