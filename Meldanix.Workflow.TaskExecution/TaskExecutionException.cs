using System;

namespace Meldanix.Workflow.TaskExecution
{
    /// <summary>
    /// Thrown when a task cannot be executed: the user lacks the right to run it, what it needs
    /// cannot be found, no workflow licence is granted, or a task list failed.
    /// </summary>
    public class TaskExecutionException : Exception
    {
        public TaskExecutionException(string message)
            : base(message)
        {
        }

        public TaskExecutionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The message of the innermost exception, the one that caused the failure.
        /// </summary>
        public string GetInnermostMessage()
        {
            Exception exception = this;
            while (exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            return exception.Message;
        }
    }
}
