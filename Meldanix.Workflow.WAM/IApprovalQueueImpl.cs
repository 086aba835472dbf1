using System.Collections.Generic;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Utilities;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing the implementation of an approval queue.
	/// </summary>
	public interface IApprovalQueueImpl
	{
		/// <summary>
		/// Gets the approval process.
		/// </summary>
		/// <value>
		/// The approval process.
		/// </value>
		IApprovalProcess ApprovalProcess { get; }
		/// <summary>
		/// Gets the pre assignment work task list.
		/// </summary>
		/// <value>
		/// The pre assignment work task list.
		/// </value>
		ITaskList PreAssignmentWorkTaskList { get; }
		/// <summary>
		/// Gets the post assignment work task list.
		/// </summary>
		/// <value>
		/// The post assignment work task list.
		/// </value>
		ITaskList PostAssignmentWorkTaskList { get; }
		/// <summary>
		/// Gets the error queue.
		/// </summary>
		/// <value>
		/// The error queue.
		/// </value>
		IQueue ErrorQueue { get; }
		/// <summary>
		/// Gets the approved queue.
		/// </summary>
		/// <value>
		/// The approved queue.
		/// </value>
		IQueue ApprovedQueue { get; }
		/// <summary>
		/// Gets the automatic approved queue.
		/// </summary>
		/// <value>
		/// The automatic approved queue.
		/// </value>
		IQueue AutoApprovedQueue { get; }
		/// <summary>
		/// Gets the rejected queue.
		/// </summary>
		/// <value>
		/// The rejected queue.
		/// </value>
		IQueue RejectedQueue { get; }
		/// <summary>
		/// Gets the default destination queue.
		/// </summary>
		/// <value>
		/// The default destination queue.
		/// </value>
		IQueue DefaultDestinationQueue { get; }
		/// <summary>
		/// Gets the users assigned to work item.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <returns></returns>
		ICoreObjectList<IUserInfo> GetUsersAssignedToWorkItem(
			ISession session,
			IWorkItem workItem);
		/// <summary>
		/// Gets the user groups assigned to work item.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <returns></returns>
		ICoreObjectList<IUserGroupInfo> GetUserGroupsAssignedToWorkItem(
			ISession session,
			IWorkItem workItem);
		/// <summary>
		/// Gets the roles assigned to work item.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <returns></returns>
		ICoreObjectList<IRole> GetRolesAssignedToWorkItem(
			ISession session,
			IWorkItem workItem);
		/// <summary>
		/// Checks the work item assignment.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="assigneeID">The assignee identifier.</param>
		/// <returns></returns>
		bool CheckWorkItemAssignment(
			ISession session,
			IWorkItem workItem,
			long assigneeID);
		/// <summary>
		/// Removes the work item assignment.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="assigneeID">The assignee identifier.</param>
		/// <returns></returns>
		bool RemoveWorkItemAssignment(
			ISession session,
			IWorkItem workItem,
			long assigneeID);
		/// <summary>
		/// Removes all work item assignments.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="forceRemove">If true, remove all approval users reguardless of type</param>
		/// <returns></returns>
		bool RemoveAllWorkItemAssignments(
			ISession session,
			IWorkItem workItem,
			bool forceRemove);
		/// <summary>
		/// Saves the assignments.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="assignmentIds">The assignment ids.</param>
		void SaveAssignments(
			ISession session,
			IWorkItem workItem,
			IEnumerable<long> assignmentIds);
		/// <summary>
		/// Gets the assignment i ds internal.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <returns></returns>
		IEnumerable<long> GetAssignmentIDsInternal(
			ISession session,
			IWorkItem workItem);
		/// <summary>
		/// Gets the assignments for the work item.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <returns></returns>
		List<string> GetAssignmentNamesInternal(
			ISession session,
			IWorkItem workItem);
		/// <summary>
		/// Reassigns the work item internal.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="existingID">The existing identifier.</param>
		/// <param name="newID">The new identifier.</param>
		/// <param name="reassignType">Type of the reassign.</param>
		void ReassignWorkItemInternal(
			ISession session,
			IWorkItem workItem,
			long existingID,
			long newID,
			ReassignType reassignType);
		/// <summary>
		/// Rebalances the work item internal.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="alowedSuspendedTaskTypes">The alowed suspended task types.</param>
		/// <returns></returns>
		Workflow.TaskExecution.TaskExecutionResult RebalanceWorkItemInternal(
			ISession session,
			IWorkItem workItem,
			IEnumerable<SuspendedTaskType> alowedSuspendedTaskTypes);
		/// <summary>
		/// Evaluates the specified session.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="workItem">The work item.</param>
		/// <param name="allowedSuspendedTaskTypes">The allowed suspended task types.</param>
		/// <param name="scopedPropertyBag"></param>
		/// <returns></returns>
		ISuspendedTask Evaluate(
			ISession session,
			IWorkItem workItem,
			IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
			IScopedPropertyBag scopedPropertyBag);
		/// <summary>
		/// Gets the descendant task lists.
		/// </summary>
		/// <returns></returns>
		IEnumerable<ITaskList> GetDescendantTaskLists();
	}
}
