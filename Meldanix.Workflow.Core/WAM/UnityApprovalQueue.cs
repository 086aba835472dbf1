using FenteLor;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// The ApprovalQueue is a specialized type of queue that
    /// manages the process actions for the approvalProcess
    /// it wraps up all of the code for the approval 
    /// process so there are no queue specific calls in the action
    /// </summary>
    internal class UnityApprovalQueue : UnityQueue, IApprovalQueue
    {
        /// <summary>
        /// Kept alongside the base class copy; the approval engine receives this queue itself
        /// rather than the facade.
        /// </summary>
        private readonly IQueueFacade _queueFacade;
        /// <summary>
        /// Every approval call in this class forwards here; the queue adds only argument checks.
        /// </summary>
        private readonly IApprovalQueueImpl _approvalQueueImpl;

        /// <summary>
        /// default constructor for an ApprovalQueue
        /// </summary>
        /// <param name="dataObject">lcsate object for the Queue</param>
        /// <param name="sessionCache">The sessionCache</param>
        public UnityApprovalQueue(
            string dataSourceName,
            lcstate dataObject,
            long seqnum,
            IQueueFacade queueFacade,
            IUnityQueueDataAccess queueUnityDataAccess,
            ISessionCache sessionCache,
            IApprovalQueueImplProvider queueImplProvider,
            ITaskExecutionServiceInternal taskExecutionService)
            : base(
                dataSourceName,
                dataObject,
                seqnum,
                queueFacade,
                queueUnityDataAccess,
                sessionCache,
                taskExecutionService)
        {
            // Checks run after the base constructor, so the base has already received these
            // arguments before any guard here rejects them.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.DoNotVerify(seqnum);
            Guard.VerifyArgumentNotNull(queueFacade, nameof(queueFacade));
            Guard.VerifyArgumentNotNull(queueUnityDataAccess, nameof(queueUnityDataAccess));
            Guard.VerifyArgumentNotNull(sessionCache, nameof(sessionCache));
            Guard.VerifyArgumentNotNull(queueImplProvider, nameof(queueImplProvider));
            Guard.VerifyArgumentNotNull(taskExecutionService, nameof(taskExecutionService));

            _queueFacade = queueFacade;
            // Must be the last step: the engine is handed this queue, and fields above must be set
            // before it can read them.
            _approvalQueueImpl = queueImplProvider.CreateApprovalQueueImpl(this);
        }

        /// <summary>
        /// The Approval Process metadata object for the queue.
        /// </summary>
        public IApprovalProcess ApprovalProcess
        {
            // Each property reads through the engine on every access, so values follow whatever
            // the engine holds at that moment.
            get
            {
                return _approvalQueueImpl.ApprovalProcess;
            }
        }

        /// <summary>
        /// The tasks that exist before the department has any assignment
        /// </summary>
        public ITaskList PreAssignmentWorkTaskList
        {
            get
            {
                return _approvalQueueImpl.PreAssignmentWorkTaskList;
            }
        }

        /// <summary>
        /// The tasks that exist after the department has been assigned to the document
        /// </summary>
        public ITaskList PostAssignmentWorkTaskList
        {
            get
            {
                return _approvalQueueImpl.PostAssignmentWorkTaskList;
            }
        }

        /// <summary>
        /// The error queue for an approval process.
        /// </summary>
        public IQueue ErrorQueue
        {
            get
            {
                return _approvalQueueImpl.ErrorQueue;
            }
        }

        /// <summary>
        /// The approved queue for an approval process.
        /// </summary>
        public IQueue ApprovedQueue
        {
            get
            {
                return _approvalQueueImpl.ApprovedQueue;
            }
        }

        /// <summary>
        /// The auto-approved queue for an approval process.
        /// </summary>
        public IQueue AutoApprovedQueue
        {
            get
            {
                return _approvalQueueImpl.AutoApprovedQueue;
            }
        }

        /// <summary>
        /// The rejected queue for an approval process.
        /// </summary>
        public IQueue RejectedQueue
        {
            get
            {
                return _approvalQueueImpl.RejectedQueue;
            }
        }

        /// <summary>
        /// The default destinations queue for an approval process.
        /// </summary>
        public IQueue DefaultDestinationQueue
        {
            get
            {
                return _approvalQueueImpl.DefaultDestinationQueue;
            }
        }

        /// <summary>
        /// Requests the Approval Queue to evaluate the item and calculate any Load Balancing assignments and
        /// identifies any manual approval steps.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="workItem">An IWorkItem which represents the work item you need to assign the load balancing rules to.</param>
        /// <param name="allowedSuspendedTaskTypes">IEnumerable of SuspendedTaskTypes for the calling method wants supported
        /// NOTE: 
        /// 1. All types other than explicitly passed in will return back the SuspendedTask as  new InvalidSuspendedTask()
        /// </param>
        /// <returns>
        /// suspendedTask representing current state of action/approve
        /// </returns>
        public ISuspendedTask Evaluate(
            ISession session,
            IWorkItem workItem,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
            IScopedPropertyBag scopedPropertyBag
        )
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            // Allowed types may be null; how null is treated is left to the engine.
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            // The property bag may be null and is passed on untouched.
            Guard.DoNotVerify(scopedPropertyBag);

            // Types left out of the allowed list come back as an invalid suspended task rather
            // than an error.
            return _approvalQueueImpl.Evaluate(
                session,
                workItem,
                allowedSuspendedTaskTypes,
                scopedPropertyBag
            );
        }

        /// <summary>
        /// Retrieves all users that are explicitly assigned to the work item.
        /// </summary>
        /// <param name="session">The session to use for retrieving the users</param>
        /// <param name="workItem">The work item to retrieve the assigned users for</param>
        /// <returns>The user assigned to the work item</returns>
        public override ICoreObjectList<IUserInfo> GetUsersAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return _approvalQueueImpl.GetUsersAssignedToWorkItem(session, workItem);
        }

        /// <summary>
        /// Retrieves all user groups that are explicitly assigned to the work item.
        /// </summary>
        /// <param name="session">The session to use for retrieving the user groups</param>
        /// <param name="workItem">The work item to retrieve the assigned user groups for</param>
        /// <returns>The user groups assigned to the work item</returns>
        public override ICoreObjectList<IUserGroupInfo> GetUserGroupsAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return _approvalQueueImpl.GetUserGroupsAssignedToWorkItem(session, workItem);
        }

        /// <summary>
        /// Retrieves all roles that are explicitly assigned to the work item.
        /// </summary>
        /// <param name="session">The session to use for retrieving the roles</param>
        /// <param name="workItem">The work item to retrieve the assigned roles for</param>
        /// <returns>The user roles assigned to the work item</returns>
        public override ICoreObjectList<IRole> GetRolesAssignedToWorkItem(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return _approvalQueueImpl.GetRolesAssignedToWorkItem(session, workItem);
        }

        /// <summary>
        /// Checks to see if a given work item has been load balanced to the user.
        /// </summary>
        /// <param name="session">The session to use for retrieving metadata.</param>
        /// <param name="workItem">The work item which we are looking up the load balanced assignments for.</param>
        /// <param name="assigneeID">The assignment id that we are checking to see if the work item has been assigned to.</param>
        /// <returns>True if the user has been assigned to the work item; False if he user has not been assigned to the work item.</returns>
        public override bool IsWorkItemLoadBalancedToUserOrGroupOrRole(ISession session, IWorkItem workItem, long assigneeID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            // Any ID is accepted, including zero or negative; the engine decides what matches.
            Guard.DoNotVerify(assigneeID);

            return _approvalQueueImpl.CheckWorkItemAssignment(session, workItem, assigneeID);
        }

        /// <summary>
        /// Removes the load balanced assignment
        /// </summary>
        /// <param name="session">The session we are using to perform all operations.</param>
        /// <param name="workItem">The Work Item that we are removing the load balancing for.</param>
        /// <param name="assigneeID">The assignment that currently has the load balancing assignment on that work item that you wish to be removed.</param>
        /// <returns>True if the load balancing assignment was found and removed; False if the load balancing assignment was not found or was removed prior to calling this method.</returns>
        public override bool RemoveWorkItemRulesBasedLoadBalancingAssignment(ISession session, IWorkItem workItem, long assigneeID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            // Not finding the assignment returns false rather than throwing, so repeat calls are
            // harmless.
            Guard.DoNotVerify(assigneeID);

            return _approvalQueueImpl.RemoveWorkItemAssignment(
                session,
                workItem,
                assigneeID);
        }

        /// <summary>
        /// Removes all of the load balance assignments for the work
        /// </summary>
        /// <param name="session">A session for performing all of the operations.</param>
        /// <param name="workItem">The work item we are removing the rules based load balanced assignments from.</param>
        /// <param name="forceRemove">Force the removal of the assignments even if the WorkItemID does not match the ID on the assignment. The only reason to set this is if you are removing the assignment from a work item that was renamed since it was assigned.</param>
        /// <returns>True if the rules based load balanced assignments are removed; False if no load balanced assignments are removed.</returns>
        public override bool RemoveAllWorkItemRulesBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, bool forceRemove)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // forceRemove also clears assignments whose recorded work item ID no longer matches,
            // as after a rename.
            return _approvalQueueImpl.RemoveAllWorkItemAssignments(session, workItem, forceRemove);
        }

        /// <summary>
        /// Sets the Rules Based Load Balanced assignments onto the work item by the current sequence number for this work item.
        /// Note: This will clear the prior load balance assignments first.
        /// </summary>
        /// <param name="session">A session for performing all of the operations.</param>
        /// <param name="workItem">The work item we are assigning the assignment ids to.</param>
        /// <param name="assignmentids">IEnumerable of all of the ids we are setting</param>
        public override void SetRuleBasedLoadBalancingAssignments(ISession session, IWorkItem workItem, IEnumerable<long> assignmentids)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            // The ID list must not be null; an empty list still clears the earlier assignments,
            // leaving none.
            Guard.VerifyArgumentNotNull(assignmentids, nameof(assignmentids));

            // Replaces rather than adds: prior assignments are cleared before these are saved.
            _approvalQueueImpl.SaveAssignments(session, workItem, assignmentids);
        }

        /// <summary>
        /// Gets a specific user or role that the work item is assigned to.
        /// </summary>
        /// <param name="session">The session we are using to perform all operations.</param>
        /// <param name="workItem">A work item associated with the rules based load balanced assignment.</param>
        /// <returns>A List of all of the longs which cooreslates to the user id or role id or user group id that the Queue currently wants to
        /// associated with the work item as defined by business logic in the SetRuleBasedLoadBalancingAssignments.</returns>
        protected override IEnumerable<long> GetAssignmentIDsInternal(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            return _approvalQueueImpl.GetAssignmentIDsInternal(session, workItem);
        }

        /// <summary>
        /// Gets a specific user or role that the work item is assigned to.
        /// </summary>
        /// <param name="session">The session we are using to perform all operations.</param>
        /// <param name="workItem">A work item id associated with the rules based load balanced assignment.</param>
        /// <returns>A String representing the name of the User/Group/Role the Work Item should be assigned to.
        /// In the user case, this is the Username and ideally should never be duplicated throughout any source.
        /// In the case of Roles, the queue guarantees that the Role name will be unique.  
        /// If no entry is found, null is returned.
        /// </returns>
        protected override List<string> GetAssignmentNamesInternal(ISession session, IWorkItem workItem)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));

            // May return null when nothing is assigned, so callers must check before use.
            return _approvalQueueImpl.GetAssignmentNamesInternal(session, workItem);
        }

        /// <summary>
        /// Reassign the work item to a new user/role/department
        /// </summary>
        /// <param name="session">A session for performing all of the operations.</param>
        /// <param name="workItem">An IWorkItem which represents the work item you need to reassign the load balancing assignments to.</param>
        /// <param name="existingID">The currently assigned user/role/department that the Work Item is currently assigned to.</param>
        /// <param name="newID">The user/role/department that the work item is going to be transfered to.  Passing in a -1 will be the equipvalent of removing the user</param>
        /// <param name="reassignType">Refer to ReassignType enum in Queue.cs.</param>
        protected override void ReassignWorkItemInternal(
            ISession session,
            IWorkItem workItem,
            long existingID,
            long newID,
            ReassignType reassignType
        )
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(existingID);
            // A new ID of -1 removes the current assignee instead of moving the item.
            Guard.DoNotVerify(newID);

            _approvalQueueImpl.ReassignWorkItemInternal(session, workItem, existingID, newID, reassignType);
        }

        /// <summary>
        /// Invokes the Rebalance process chain, iterating through the defined ProcessRebalance actions
        /// in order by action id, and determining whether or not they need to run, then execute it
        /// until the final one is hit
        /// </summary>
        /// <param name="session">Session to use for performing all operations</param>
        /// <param name="workItem">WorkItem that is being rebalance</param>
        /// <param name="allowedSuspendedTaskTypes">Collection of SuspendedTaskTypes supported by the calling method.
        ///  All other types will be returned as InvalidSuspendedTask.</param>
        /// <returns>TaskExecutionResult to the calling method.</returns>
        protected override TaskExecutionResult RebalanceWorkItemInternal(
            ISession session,
            IWorkItem workItem,
            IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes
        )
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(workItem, nameof(workItem));
            Guard.DoNotVerify(allowedSuspendedTaskTypes);

            // Rebalancing runs the process actions in action ID order until the last one;
            // unsupported suspended types come back invalid.
            return _approvalQueueImpl.RebalanceWorkItemInternal(session, workItem, allowedSuspendedTaskTypes);

        }

        protected override IEnumerable<ITaskList> GetDescendantTaskListsOverride(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // The session is checked but not passed on; the engine lists descendant task lists
            // without it.
            return _approvalQueueImpl.GetDescendantTaskLists();
        }
    }
}
