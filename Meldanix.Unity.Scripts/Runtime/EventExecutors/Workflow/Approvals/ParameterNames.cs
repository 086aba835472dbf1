/*
 * Parameter key names for workflow approval scripts, covering condition scripts and role member
 * scripts. Each has a shared group with property bag keys and three suffixed groups, one each for
 * a document, a folder and a WorkView object.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow.Approvals
{
    public static class ParameterNames
    {
        /// <summary>
        /// Only the condition group takes QueueID. The role member group has just the scoped and
        /// session bags.
        /// </summary>
        public static class IWorkflowApprovalConditionScript
        {
            public const string QueueID = "QueueID";
            public const string ScopedPropertyBag = "ScopedPropertyBag";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        /// <summary>
        /// Each suffixed group holds a single key that matches its suffix.
        /// </summary>
        public static class IWorkflowApprovalConditionScript_Document
        {
            public const string Document = "Document";
        }

        public static class IWorkflowApprovalConditionScript_Folder
        {
            public const string Folder = "Folder";
        }

        public static class IWorkflowApprovalConditionScript_WorkViewObject
        {
            public const string WorkViewObject = "WorkViewObject";
        }

        public static class IWorkflowApprovalRoleMemberScript
        {
            public const string ScopedPropertyBag = "ScopedPropertyBag";
            public const string SessionPropertyBag = "SessionPropertyBag";
        }

        public static class IWorkflowApprovalRoleMemberScript_Document
        {
            public const string Document = "Document";
        }

        public static class IWorkflowApprovalRoleMemberScript_Folder
        {
            public const string Folder = "Folder";
        }

        public static class IWorkflowApprovalRoleMemberScript_WorkViewObject
        {
            public const string WorkViewObject = "WorkViewObject";
        }
    }
}
