namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when an approval path is in use and cannot be changed.
    /// </summary>
    /// <remarks>This should only be used in relation to ApprovalPath.</remarks>
    public class ApprovalPathIsInUseException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalPathIsInUseException" /> class.
        /// </summary>
        public ApprovalPathIsInUseException()
            : base("The approval path is in use", "LEVELSET_IN_USE")
        {
        }
    }
}
