using System;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when the user lacks the rights an operation on a class or object needs.
    /// </summary>
    [Serializable]
    public class InsufficientRightsException : Exception {
        public InsufficientRightsException(string message)
            : base(message) {
        }
    }
}
