/*
 * Pairs an exception raised while a task runs with the ITask it came from, so a handler can read
 * the failing task through Task as well as the message and the inner exception.
 */
using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks {
    /// <summary>
    /// Task exception
    /// </summary>
    public class TaskException : Exception {
            public TaskException(ITask task, string message, Exception innerException)
                : base(message, innerException) {
                    
            // These checks run only after the base constructor has stored the message and the
            // inner exception.
            Guard.VerifyArgumentNotNull(task, "task");
            Guard.StringIsNotNullOrWhitespace(message, "message");
            Guard.VerifyArgumentNotNull(innerException, "innerException");

            _task = task;
        }

        /// <summary>
        /// Task the exception was thrown from
        /// </summary>
        public ITask Task {
            get { return _task; }
        }
        private readonly ITask _task;
    }
}
