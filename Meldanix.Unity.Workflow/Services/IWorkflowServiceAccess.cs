/*
 * Declares the workflow-wide operations. The add, remove and queue-for-document calls take an item
 * as content type, content identifier and class identifier. The life cycle, queue and API task
 * lookups each come as a parameterless form plus a ByIdsOrNames form whose two collections have no
 * defaults.
 */
using System.Collections.Generic;

namespace Meldanix.Unity.Workflow.Services
{
    internal interface IWorkflowServiceAccess
    {
        void AddDocumentToLifeCycle(WFContentType contentType, long contentID, long classID, LifeCycle lifeCycle, Queue queue);

        void AddDocumentToLifeCycles(WFContentType contentType, long contentID, long classID);

        LifeCycleList GetLifeCyclesForDocumentType(WFContentType contentType, long documentTypeID);

        LifeCycleList GetLifeCyclesSupportedByUnityScript();

        LifeCycleList GetLifeCycleSupportedByUnityScriptByIdsOrNames(ICollection<long> ids, ICollection<string> names);

        QueueList GetQueuesForDocument(WFContentType contentType, long contentID, long classID);

        LifeCycleList GetQueuesInternal(WFContentType contentType, long itemTypeID);

        QueueList GetQueuesSupportedByUnityScript();

        QueueList GetQueuesSupportedByUnityScriptByIdsOrNames(ICollection<long> ids, ICollection<string> names);

        ApiTaskList GetApiTasksSupportedByUnityScript();

        ApiTaskList GetApiTasksSupportedByUnityScriptByIdsOrNames(ICollection<long> ids, ICollection<string> names);

        /// <summary>
        /// Both remove calls take removeAllUserAssignments. Only this one also names a life cycle,
        /// while RemoveWorkItemFromWorkflow takes none.
        /// </summary>
        void RemoveWorkItemFromLifeCycle(WFContentType contentType, long contentID, long classID, LifeCycle lifeCycle, bool removeAllUserAssignments);

        void RemoveWorkItemFromWorkflow(WFContentType contentType, long contentID, long classID, bool removeAllUserAssignments);
    }
}
