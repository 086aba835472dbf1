using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when sql execution fails in set approval configuration.
    /// </summary>
    public class FailedToExecuteSQLException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailedToExecuteSQLException" /> class.
        /// </summary>
        /// <param name="innerException">Inner exception.</param>
        public FailedToExecuteSQLException(Exception innerException)
            : base("Failed to execute Approval Role SQL: " + innerException.Message,
                "EXECSQL_FAILED", innerException)
        {
            // The inner exception's message is appended to the outer message, so callers see the
            // SQL failure text without unwrapping. The error code is "EXECSQL_FAILED".
            Guard.VerifyArgumentNotNull(innerException, "innerException");
        }
    }
}
