using System;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when the object asked for does not exist.
    /// </summary>
    [Serializable]
    public class InvalidObjectException : Exception {
        public InvalidObjectException(string message)
            : base(message) {
        }
    }
}
