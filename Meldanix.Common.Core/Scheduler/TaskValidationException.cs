using System;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Thrown when a scheduler task's settings cannot be stored.</summary>
    public class TaskValidationException : ApplicationException {
        public TaskValidationException(string message) : base(message) {
        }
    }
}
