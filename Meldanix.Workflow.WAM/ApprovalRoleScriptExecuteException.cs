using System;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when executing an approval role has an error.
    /// </summary>
    /// <remarks>This exception should only be used in relation to Approval Role execution.</remarks>
    public class ApprovalRoleScriptExecuteException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalRoleScriptExecuteException"/> class.
        /// </summary>
        /// <param name="approvalRole">The approval role that encountered the error.</param>
        /// <param name="inner">The execution exception that occurred.</param>
        public ApprovalRoleScriptExecuteException(IApprovalRole approvalRole, Exception inner)
            : base(
                string.Format(
                    "The approval role [{0}] {1} failed to execute", approvalRole.ID, approvalRole.Name),
                "APPROVAL_ROLE_EXEC_SCRIPT_FAILED",
                inner)
        {
            // Both the role and the inner exception are required. The inner exception carries the
            // actual execution failure, and the role tells callers which script failed. The error
            // code is "APPROVAL_ROLE_EXEC_SCRIPT_FAILED".
            Guard.VerifyArgumentNotNull(approvalRole, "approvalRole");
            Guard.VerifyArgumentNotNull(inner, "inner");
            Role = approvalRole;
        }

        /// <summary>
        /// Gets the role that encountered the error
        /// </summary>
        public IApprovalRole Role { get; private set; }
    }
}
