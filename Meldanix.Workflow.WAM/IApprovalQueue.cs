using System.Collections.Generic;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// A queue whose work items go through an approval process: the process, the task lists run
	/// before and after approvers are assigned, and the queues items leave to.
	/// </summary>
	public interface IApprovalQueue : IQueue
	{
		IApprovalProcess ApprovalProcess { get; }

		ITaskList PreAssignmentWorkTaskList { get; }

		ITaskList PostAssignmentWorkTaskList { get; }

		IQueue ErrorQueue { get; }

		IQueue ApprovedQueue { get; }

		IQueue AutoApprovedQueue { get; }

		IQueue RejectedQueue { get; }

		IQueue DefaultDestinationQueue { get; }

		/// <summary>
		/// Evaluates the work item against the approval process and returns the suspended task
		/// that stands for the current state of the approval.
		/// </summary>
		ISuspendedTask Evaluate(ISession session, IWorkItem workItem, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag);
	}
}
