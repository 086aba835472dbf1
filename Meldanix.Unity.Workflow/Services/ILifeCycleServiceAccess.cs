/*
 * Declares one lookup returning the queues of a life cycle given by its long identifier.
 */
namespace Meldanix.Unity.Workflow.Services
{
    internal interface ILifeCycleServiceAccess
    {
        QueueList GetQueues(long lifeCycleID);
    }
}
