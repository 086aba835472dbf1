using System;
using Meldanix.WorkView;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when a value cannot be set on an attribute value of the attribute's type.
    /// </summary>
    [Serializable]
    public class InvalidAttributeValueException : Exception {
        public InvalidAttributeValueException(string message, IAttribute attribute, string value)
            : base(message) {
            this.Attribute = attribute;
            this.Value = value;
        }

        /// <summary>
        /// The attribute the value was meant for.
        /// </summary>
        public IAttribute Attribute { get; private set; }

        /// <summary>
        /// The value that was refused.
        /// </summary>
        public string Value { get; private set; }
    }
}
