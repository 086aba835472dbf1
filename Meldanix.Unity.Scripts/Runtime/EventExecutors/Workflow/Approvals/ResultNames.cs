/*
 * Result keys for approval scripts: a condition result for condition scripts and member IDs for
 * role member scripts.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    public static class ResultNames
    {
        public static class IWorkflowApprovalConditionScript
        {
            public const string ConditionResult = "ConditionResult";
        }

        public static class IWorkflowApprovalRoleMemberScript
        {
            public const string MemberIDs = "MemberIDs";
        }
    }
}
