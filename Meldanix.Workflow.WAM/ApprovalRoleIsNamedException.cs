using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when a role is named
    /// </summary>
    public class ApprovalRoleIsNamedException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalRoleIsNamedException"/> class.
        /// </summary>
        /// <param name="approvalRole">The approval role that caused the error.</param>
        public ApprovalRoleIsNamedException(IApprovalRole approvalRole)
            : base(
                string.Format(
                    "The approval role [{0}] {1} cannot be named because it is drawn", approvalRole.ID, approvalRole.Name),
                "ROLE_IS_NAMED")
        {
            // The role is stored for callers. The error code "ROLE_IS_NAMED" marks an attempt to
            // name a role that is drawn.
            Guard.VerifyArgumentNotNull(approvalRole, "approvalRole");
            Role = approvalRole;
        }

        /// <summary>
        /// Gets the approval role that encountered the error.
        /// </summary>
        public IApprovalRole Role { get; private set; }
    }
}
