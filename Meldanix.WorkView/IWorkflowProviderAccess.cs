/*
 * One access point to workflow providers and services: life cycles, queues, task lists, property
 * bags and the lock service.
 */
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.WorkView
{
    public partial interface IWorkflowProviderAccess
    {
        ILifeCycleProvider LifeCycleProvider { get; }
        IQueueProvider QueueProvider { get; }
        ITaskListProvider TaskListProvider { get; }

        IPropertyBagProvider PropertyBagProvider { get; }

        IWorkflowLockService WorkflowLockService { get; }
    }
}
