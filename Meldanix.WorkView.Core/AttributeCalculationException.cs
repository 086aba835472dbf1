using System;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when a calculated attribute or class trigger cannot be evaluated or its value cannot be stored.
    /// </summary>
    [Serializable]
    public class AttributeCalculationException : Exception {
        public AttributeCalculationException(string message)
            : base(message) {
        }

        public AttributeCalculationException(string message, Exception innerException)
            : base(message, innerException) {
        }
    }
}
