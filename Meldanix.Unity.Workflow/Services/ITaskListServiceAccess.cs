/*
 * Declares one call that runs a task list in a queue against one item, given by content
 * identifier, content type and class identifier.
 */
namespace Meldanix.Unity.Workflow.Services
{
    internal interface ITaskListServiceAccess
    {
        void Execute(long queueID, long taskListID, long contentID, WFContentType contentType, long classID);
    }
}
