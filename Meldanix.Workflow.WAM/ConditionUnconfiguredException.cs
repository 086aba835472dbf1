using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when an unsupplied condition is encountered.
    /// </summary>
    /// <remarks>This exception should only be used in relation to Approval Rules.</remarks>
    public class ConditionUnconfiguredException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionUnconfiguredException"/> class.
        /// </summary>
        /// <param name="rule">The rule that contains the unsupplied condition.</param>
        /// <param name="condition">The condition that is not supplied.</param>
        public ConditionUnconfiguredException(IApprovalRule rule, IApprovalRuleCondition condition)
            : base(
                string.Format("Condition '{0}' in rule '{1}' is not configured", condition, rule), 
                "UNCONFIGUED_CONDITION")
        {
            // Both the rule and the condition are required and stored, so callers can find the
            // exact condition that was left unconfigured. The message uses each object's string
            // form.
            Guard.VerifyArgumentNotNull(rule, "rule");
            Guard.VerifyArgumentNotNull(condition, "condition");
            Rule = rule;
            Condition = condition;
        }

        /// <summary>
        /// Gets the rule that contained the unsupplied condition.
        /// </summary>
        public IApprovalRule Rule { get; private set; }

        /// <summary>
        /// Gets the condition that was not supplied.
        /// </summary>
        public IApprovalRuleCondition Condition { get; private set; }
    }
}
