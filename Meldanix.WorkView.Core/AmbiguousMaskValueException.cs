using System;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when a value matches an attribute mask both masked and unmasked, so it cannot be told
    /// which form it is in.
    /// </summary>
    [Serializable]
    public class AmbiguousMaskValueException : Exception {
        public AmbiguousMaskValueException(string message)
            : base(message) {
        }
    }
}
