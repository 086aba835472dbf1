using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when a user rule evaluation fails.
    /// </summary>
    public class FailedToEvaluateUserRuleException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FailedToEvaluateUserRuleException"/> class.
        /// </summary>
        /// <param name="userRule">The rule that failed to evaluate.</param>
        public FailedToEvaluateUserRuleException(IApprovalUserRule userRule)
            : base(
                string.Format(
                    "User rule '{0}' in level '{1}' failed to evaluate", userRule.ID, userRule.LevelID),
                "USERRULE_EVALUATION_FAILED")
        {
            // With only the rule supplied, the cause is reported as Unknown and Condition stays
            // null.
            Guard.VerifyArgumentNotNull(userRule, "userRule");
            UserRule = userRule;
            // Callers should check FailureType before they rely on Condition, because Condition is
            // null in this case.
            FailureType = UserRuleFailureType.Unknown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FailedToEvaluateUserRuleException"/> class.
        /// </summary>
        /// <param name="userRule">The rule that failed to evaluate.</param>
        /// <param name="condition">Condition that caused the failure.</param>
        public FailedToEvaluateUserRuleException(IApprovalUserRule userRule, IApprovalRuleCondition condition)
            : base(
                string.Format(
                    "User rule '{0}' in level '{1}' failed to evaluate because condition '{2}' in rule '{3}' is not configured",
                    userRule, userRule.LevelID, condition, condition.ApprovalRuleID),
                "USERRULE_EVALUATION_FAILED")
        {
            // With a condition supplied, the cause is ConditionUnconfigured and the condition is
            // stored. The message also names the rule that owns the condition, through
            // ApprovalRuleID.
            Guard.VerifyArgumentNotNull(userRule, "userRule");
            Guard.VerifyArgumentNotNull(condition, "condition");
            UserRule = userRule;
            FailureType = UserRuleFailureType.ConditionUnconfigured;
            Condition = condition;
        }

        /// <summary>
        /// Gets the user rule that encountered the error
        /// </summary>
        public IApprovalUserRule UserRule { get; private set; }

        /// <summary>
        /// Gets the type of failure that occurred.
        /// </summary>
        public UserRuleFailureType FailureType { get; private set; }

        /// <summary>
        /// Gets the condition that cause the error. Can be null.
        /// </summary>
        public IApprovalRuleCondition Condition { get; private set; }
    }
}
