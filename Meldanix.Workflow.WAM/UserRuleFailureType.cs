/*
 * Reasons a user rule can fail, with Unknown as the zero default.
 */
namespace Meldanix.Workflow.WAM
{
    public enum UserRuleFailureType
    {
        Unknown = 0,
        ConditionUnconfigured = 1,
        UnconfiguredCondition = 2,
    }
}
