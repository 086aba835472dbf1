using Meldanix.Workflow.Notifications;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Microsoft.Extensions.DependencyInjection;

namespace Meldanix.Workflow.Core.Notifications
{
	/// <summary>
	/// Service that provides <see cref="IWorkflowNotifier"/> instances.
	/// </summary>
	[DependencyInjected(ServiceLifetime.Singleton, typeof(IWorkflowNotifierProvider))]
	class WorkflowNotifierProvider : IWorkflowNotifierProvider
	{
		/// <summary>
		/// Creates an instance of <see cref="IWorkflowNotifier"/> using the specified context.
		/// </summary>
		/// <param name="session">The workflow session.</param>
		/// <param name="workItem">The work item that the notifications will be about. Might not be null.</param>
		/// <param name="props">The set of properties to search for plugins.</param>
		/// <param name="queue">The queue for the created notifications, may be null.</param>
		/// <returns>An instance of <see cref="IWorkflowNotifier"/>.</returns>
		public IWorkflowNotifier Create(Meldanix.ISession session, IWorkItem workItem, IPropertyBag props, IQueue queue)
		{
			// Guard.DoNotVerify performs no check, so none of these arguments is validated here; a
			// null session, work item or property bag passes straight into the notifier, and a
			// null queue is accepted by the notifier as documented.
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(workItem);
			Guard.DoNotVerify(props);
			Guard.DoNotVerify(queue);

			// A new notifier is built on every call even though this provider is registered as a
			// singleton, so no per-work-item state is shared between callers.
			return new WorkflowNotifier(session, workItem, props, queue);
		}
	}
}
