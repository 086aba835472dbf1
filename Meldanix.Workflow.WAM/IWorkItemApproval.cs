using System.Collections.Generic;
using System.Linq;
using System.Security;
using Meldanix.Types;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WAM.Providers;
using Meldanix.Workflow.WAM.Services;
using ApprovalUserType = Meldanix.Workflow.Shared.WAM.ApprovalUserType;
using Meldanix.Workflow.WFLogs;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Approval state of one work item within one approval process, with the level and path it has
    /// reached and the approvers assigned at each level.
    /// </summary>
    public interface IWorkItemApproval
    {
        /// <summary>
        /// Bit set built up through AddFlag from WorkItemApprovalFlags values.
        /// </summary>
        long Flags { get; }

        /// <summary>
        /// Sequence number of the current round of notifications; approver rows record their own
        /// NotificationSeqNumber against it.
        /// </summary>
        long CurrentNotificationSequenceNum { get; }

        long ApprovalProcessID { get; }

        long ApprovalLevelID { get; }

        long ApprovalPathID { get; }

        ApprovalStatusType ApprovalStatus { get; set; }

        IApprovalLevel ApprovalLevel { get; set; }

        IApprovalPath ApprovalPath { get; }

        IAutoApprovalPath AutoApprovalPath { get; }

        bool IsSystemAutoApproved { get; }

        long ContentID { get; }

        long ClassID { get; }

        WorkItemType ContentType { get; }

        /// <summary>
        /// Writes this approval to storage; createnew selects inserting a new record over updating
        /// the existing one.
        /// </summary>
        bool Persist(bool createnew);

        /// <summary>
        /// Returns true only if the system auto approver was assigned; IsSystemAutoApproved reports
        /// the result.
        /// </summary>
        bool AssignSystemAutoApprover(ISession session);  
        
        /// <summary>
        /// Adds to the existing flags rather than replacing them.
        /// </summary>
        void AddFlag(WorkItemApprovalFlags flag);

        /// <summary>
        /// Assigns the users of the auto approval path for the given queue and returns whether any
        /// assignment was made.
        /// </summary>
        bool AssignAutoApprovedUsers(ISession session, IQueue approvalQueue);
        
        /// <summary>
        /// Assigns approvers for the first level of the process; the level must be set before later
        /// levels can be assigned.
        /// </summary>
        bool AssignFirstApprovers(
            ISession session, 
            IQueue approvalQueue);
                
        /// <summary>
        /// Assigns approvers for the current level and uses the work item to resolve rule based or
        /// role based approvers.
        /// </summary>
        bool AssignApprovers(
            ISession session, 
            IQueue approvalQueue,
            IWorkItem workItem);

        /// <summary>
        /// Returns only the approvers on the current level, whereas GetCurrentApproversForProcess
        /// covers every level.
        /// </summary>
        ICoreObjectList<IWorkItemApproverStatus> GetCurrentApproversForProcessLevel(ISession session);

        /// <summary>Update all approval statuses of users on the current work item/approval process and level to the new status</summary>
        /// <param name="session">Session object.</param>
        /// <param name="approvalqueue">The approval queue.</param>
        /// <param name="fromStatus">[optional] The status to change approvals from; if null apply to all approvals</param>
        /// <param name="toStatus">The status to switch to.</param>
        /// <param name="reevaluateStatuses">if set to <c>true</c>, execute the approvers and statuses again after
        ///     the the statuses in this level have been updated; this will note move to the next level if everyone
        /// has been approved. it will update the status or do nothing.</param>
        /// <param name="allowedSuspendedTaskTypes">The suspended task types that are allowed.</param>
        /// <param name="scopedPropertyBag">property bag to be used for any suspended tasks</param>
        /// <returns>Returns the suspended task</returns>
        ISuspendedTask ReplaceAllUsersApprovalStatus(ISession session, IQueue approvalqueue, ApprovalStatusType? fromStatus, ApprovalStatusType toStatus,
            bool reevaluateStatuses, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag);

        /// <summary>
        /// Keyed by user ID, so each user maps to a single existing approval for the process.
        /// </summary>
        Dictionary<long, IWorkItemApproverStatus> GetExistingUserApprovalsForProcess(ISession session);

        /// <summary>
        /// Copies an approval the user already gave on level prevLevel onto the current level, so
        /// that user is not asked to approve twice.
        /// </summary>
        void MarkApproveOnCurrentLevelBecauseApprovedOnAnotherLevel(ISession session, long userID, long prevLevel);

        /// <summary>
        /// Returns whether any approver rows were removed.
        /// </summary>
        bool RemoveCurrentWorkItemApprovers(ISession session);

        ICoreObjectList<IWorkItemApproverStatus> GetCurrentApproversForProcess(ISession session);

        /// <summary>
        /// Pairs each user who is still to approve with a long value that belongs to that user.
        /// </summary>
        IEnumerable<System.Tuple<IUserInfo, long>> GetFutureApprovers(ISession session);

        /// <summary>Adds an approver</summary>
        /// <param name="session">Session object.</param>
        /// <param name="approvalQueue">queue object.</param>
        /// <param name="userType">user type</param>
        /// <param name="userID">user id.</param>
        /// <param name="mustApprove">Indicates whether the user must approve.</param>
        /// <returns>true if successful</returns>
        bool AddApprover(ISession session, IQueue approvalQueue, ApprovalUserType userType, long userID, bool mustApprove);

        /// <summary>
        /// Looks the user up across the whole process; GetUserWorkItemApproverOnCurrentLevel
        /// restricts the lookup to the current level.
        /// </summary>
        IWorkItemApproverStatus GetUserWorkItemApprover(long userID);

        /// <summary>Escalates an approver of a process</summary>
        /// <param name="session">Session object.</param>
        /// <param name="queue">work item queue for the status change</param>
        /// <param name="allowedSuspendedTaskTypes">The suspended task types that are allowed.</param>
        /// <param name="scopedPropertyBag">property bag for the suspended task if one is created.</param>
        /// <param name="userToEscalate">The user to escalate.</param>
        /// <param name="escalateToUserList">Escalate to user list</param>
        /// <param name="mustApprove">Indicates whether an approval is required.</param>
        /// <param name="suspTask">The returned suspended task.</param>
        /// <returns>true if the status was successfully changed</returns>
        bool EscalateApprover(ISession session, IApprovalQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag, IUserInfo userToEscalate, HashSet<IUserInfo> escalateToUserList, bool mustApprove, out ISuspendedTask suspTask);

        /// <summary>Sets the approval status of the user for the specified queue.</summary>
        /// <param name="session">Session object.</param>
        /// <param name="approvalqueue">The approval queue.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="status">The status.</param>
        /// <param name="allowedSuspendedTaskTypes">The suspended task types that are allowed.</param>
        /// <param name="scopedPropertyBag">property bag for suspended task if one is created</param>
        /// <returns>Returns the suspended task</returns>
        ISuspendedTask SetUserApprovalStatus(ISession session, IQueue approvalqueue, long userID, ApprovalStatusType status, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag);

        /// <summary>Update approval status of user on the current work item/approval process and level to the new status</summary>
        /// <param name="session">Session object.</param>
        /// <param name="approvalqueue">The approval queue.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="fromStatus">[optional] The status to change approval from, typically for a defined approval flow you want it pending; if null
        ///     update the approval from whatever it is to the toStatus</param>
        /// <param name="toStatus">The status to use.</param>
        /// <param name="reevaluateStatuses">if set to <c>true</c>, execute the approvers and statuses again after
        ///     the the statuses in this level have been updated; this will note move to the next level if the user or
        /// everyone have been approved. it will update the status or do nothing.</param>
        /// <param name="allowedSuspendedTaskTypes">The suspended task types that are allowed.</param>
        /// <param name="scopedPropertyBag">properyt that will be copied to the suspended task if one is created</param>
        /// <returns>Returns the suspended task</returns>
        ISuspendedTask ReplaceUserApprovalStatus(ISession session, IQueue approvalqueue, long userID, ApprovalStatusType? fromStatus, ApprovalStatusType toStatus, 
            bool reevaluateStatuses, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag);

        /// <summary>
        /// Needs a session, unlike GetUserWorkItemApprovalStatus, which reads from data already
        /// held.
        /// </summary>
        ApprovalStatusType GetUserWorkItemApproverStatusOnCurrentLevel(ISession session, long userID);

        /// <summary>Replaces an approver</summary>
        /// <param name="session">Session object.</param>
        /// <param name="queue">work item queue for the status change</param>
        /// <param name="allowedSuspendedTaskTypes">The suspended task types that are allowed.</param>
        /// <param name="scopedPropertyBag">the scoped property bag for the suspended task if one is created</param>
        /// <param name="userIDToReplace">user id of the user to replace</param>
        /// <param name="approverType">Approver user type.</param>
        /// <param name="approverID">approver id.</param>
        /// <param name="mustApprove">Indicates whether an approval is required.</param>
        /// <param name="suspTask">The returned suspended task.Only if the approver is replaced</param>
        /// <returns>Returns true if the approver was successfully replaced</returns>
        bool ReplaceApprover(ISession session, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag,
            long userIDToReplace, ApprovalUserType approverType, long approverID, bool mustApprove, out ISuspendedTask suspTask);

        /// <summary>Sends the work item to previous approval level.</summary>
        /// <param name="session">Session object.</param>
        /// <param name="queue">work item queue for the status change</param>
        /// <param name="allowedSuspendedTaskTypes">The suspended task types that are allowed.</param>
        /// <returns>Returns the suspended task</returns>
        ISuspendedTask SendWorkItemToPreviousApprovalLevel(ISession session, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes);

        /// <summary>Gets the approval users for the process based on the approval status passed in</summary>
        /// <param name="withStatus">The approval status to match.</param>
        /// <returns>returns an enumerable of user objects corresponding to the users for the work item approval</returns>
        IEnumerable<IUserInfo> GetApprovalUsersForProcess(
            ApprovalStatusType withStatus);

        /// <summary>
        /// Status of the user for the process as a whole, not limited to the current level.
        /// </summary>
        ApprovalStatusType GetUserWorkItemApprovalStatus(long userID);

        IWorkItemApproverStatus GetUserWorkItemApproverOnCurrentLevel(long userID);
    }
}
