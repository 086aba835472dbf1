using System;

namespace Meldanix.Workflow.PropertyBags {
    /// <summary>
    /// Value paired with its runtime type. Compare with ValueEquals, since it compares the held
    /// values.
    /// </summary>
    public interface IPropertyBagValue {
        /// <summary>
        /// Gets a value indicating whether the selected type is an array or not.
        /// </summary>
        bool IsArray { get; }

        /// <summary>
        /// Gets the System.Type of this property bag value.
        /// </summary>
        Type Type { get; }

        /// <summary>
        /// Gets the TypeCode of this property bag value.
        /// </summary>
        TypeCode TypeCode { get; }

        /// <summary>
        /// Gets the actual value of this property bag value.
        /// </summary>
        Object Value { get; }

        /// <summary>
        /// Compares the current property bag value with another property bag value.
        /// </summary>
        /// <param name="other">The value to compare with.</param>
        /// <returns><c>true</c> if the current property bag value has the same value as the other property bag value; <c>false</c> otherwise.</returns>
        bool ValueEquals(object other);
    }
}
