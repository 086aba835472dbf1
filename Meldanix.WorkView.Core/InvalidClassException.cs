using System;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when the class asked for does not exist.
    /// </summary>
    [Serializable]
    public class InvalidClassException : Exception {
        public InvalidClassException(string message)
            : base(message) {
        }
    }
}
