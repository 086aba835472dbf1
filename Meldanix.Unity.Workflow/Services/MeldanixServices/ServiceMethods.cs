/*
 * Defines workflow operation path strings, one nested static class per area. Every value starts
 * with Workflow and a backslash, written as a doubled backslash in source. The area classes add
 * their own segment, while members of the Workflow class follow the prefix directly.
 */
namespace Meldanix.Unity.Workflow.Services.MeldanixServices
{
    internal static class ServiceMethods
    {
        internal static class ApiTask
        {
            public const string Execute = "Workflow\\ApiTask\\Execute";
        }
        internal static class LifeCycle
        {
            public const string GetQueues = "Workflow\\LifeCycle\\GetQueues";
        }
        /// <summary>
        /// Clear and RemoveItem are shorter than the IPropBagServiceAccess method names
        /// ClearPropertyBag and RemoveItemFromPropertyBag.
        /// </summary>
        internal static class PropBag
        {
            public const string Clear = "Workflow\\PropBag\\Clear";
            public const string RemoveItem = "Workflow\\PropBag\\RemoveItem";
        }
        internal static class Queue
        {
            public const string GetAdHocUserTasks = "Workflow\\Queue\\GetAdHocUserTasks";
            /// <summary>
            /// The IQueueServiceAccess count method is named GetQueueCount, so the two names
            /// differ.
            /// </summary>
            public const string GetDocumentCount = "Workflow\\Queue\\GetDocumentCount";
            public const string GetDocumentList = "Workflow\\Queue\\GetDocumentList";
            public const string GetFilters = "Workflow\\Queue\\GetFilters";
            public const string GetPortfolioRelations = "Workflow\\Queue\\GetPortfolioRelations";
            public const string GetRelatedDocumentList = "Workflow\\Queue\\GetRelatedDocumentList";
            /// <summary>
            /// The value spells Workitems with a lowercase i, while the interface method is
            /// GetRelatedWorkItems.
            /// </summary>
            public const string GetRelatedWorkitems = "Workflow\\Queue\\GetRelatedWorkitems";
            /// <summary>
            /// The value is TransitionDocument, while the interface method is TransitionInternal.
            /// </summary>
            public const string TransitionDocument = "Workflow\\Queue\\TransitionDocument";

        }
        internal static class TaskList
        {
            public const string Execute = "Workflow\\TaskList\\Execute";
        }
        internal static class Workflow
        {
            public const string AddDocumentToLifeCycle = "Workflow\\AddDocumentToLifeCycle";
            public const string AddDocumentToLifeCycles = "Workflow\\AddDocumentToLifeCycles";
            public const string GetLifeCyclesForDocumentType = "Workflow\\GetLifeCyclesForDocumentType";
            public const string GetLifeCyclesSupportedByUnityScript = "Workflow\\GetLifeCyclesSupportedByUnityScript";
            public const string GetLifeCyclesSupportedByUnityScriptByIdsOrNames = "Workflow\\GetLifeCyclesSupportedByUnityScriptByIdsOrNames";
            public const string GetQueuesForDocument = "Workflow\\GetQueuesForDocument";
            public const string GetQueuesSupportedByUnityScript = "Workflow\\GetQueuesSupportedByUnityScript";
            public const string GetQueuesSupportedByUnityScriptByIdsOrNames = "Workflow\\GetQueuesSupportedByUnityScriptByIdsOrNames";
            public const string GetApiTasksSupportedByUnityScript = "Workflow\\GetApiTasksSupportedByUnityScript";
            public const string GetApiTasksSupportedByUnityScriptByIdsOrNames = "Workflow\\GetApiTasksSupportedByUnityScriptByIdsOrNames";
            public const string RemoveWorkItemFromLifeCycle = "Workflow\\RemoveWorkItemFromLifeCycle";
            public const string RemoveWorkItemFromWorkflow = "Workflow\\RemoveWorkItemFromWorkflow";
        }
    }
}
