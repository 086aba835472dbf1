/*
 * Declares a factory creating a workflow notifier for a session, work item, property bag and
 * queue.
 */
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.Notifications
{
    public interface IWorkflowNotifierProvider
    {
        IWorkflowNotifier Create(ISession session, IWorkItem workItem, IPropertyBag props, IQueue queue);
    }
}
