namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when a rule name already exists.
    /// </summary>
    /// <remarks>This should only be used in relation to ApprovalRule.</remarks>
    public class RuleNameAlreadyExistsException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuleNameAlreadyExistsException" /> class.
        /// </summary>
        public RuleNameAlreadyExistsException()
            : base("The rule name is already in use", "RULE_NAME_EXISTS")
        {
        }
    }
}
