using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks {
    /// <summary>
    /// Represents an exception encountered configuring a task
    /// </summary>
    public class TaskTypeConfigurationException : Exception {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message (supports string formatting)</param>
        /// <param name="args">Error message arguments, if any</param>
        public TaskTypeConfigurationException(string message, params object[] args)
            : base(string.Format(message, args)) {

            // The base constructor has already called string.Format by this point, so a null
            // message or args fails there before these guards run. Placeholders that do not match
            // args throw a FormatException.
            Guard.VerifyArgumentNotNull(message, "message");
            Guard.VerifyArgumentNotNull(args, "args");
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="message">Error message</param>
        /// <param name="innerException">Inner exception</param>
        public TaskTypeConfigurationException(string message, Exception innerException)
            : base(message, innerException) {

            // Both the message and the inner exception are required.
            Guard.VerifyArgumentNotNull(message, "message");
            Guard.VerifyArgumentNotNull(innerException, "innerException");
        }
    }
}
