using System;

namespace Meldanix.WorkView.Core {
    /// <summary>
    /// Thrown when a class belongs to more than one of the session's initialized applications, so
    /// the application it is used under cannot be told.
    /// </summary>
    [Serializable]
    public class SharedClassException : Exception {
        public SharedClassException(IClass wvClass)
            : base("The class '" + (wvClass == null ? string.Empty : wvClass.Name) + "' is shared by more than one initialized application.") {
        }
    }
}
