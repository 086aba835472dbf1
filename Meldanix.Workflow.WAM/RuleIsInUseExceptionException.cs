namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when a rule is in use and cannot be deleted.
    /// </summary>
    /// <remarks>This should only be used in relation to ApprovalRule deletion.</remarks>
    public class RuleIsInUseExceptionException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuleIsInUseExceptionException" /> class.
        /// </summary>
        public RuleIsInUseExceptionException()
            : base("The rule is in use by a level or level set", "RULE_IN_USE")
        {
        }
    }
}
