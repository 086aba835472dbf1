/*
 * Ties each event name used when writing approval audit log entries to the matching member of one
 * of ApprovalAuditLog's nested SubAction_* enums. Members fall into one group per
 * ApprovalLogAction, and each group draws only on that action's nested enum.
 * ApprovalLogAction.CustomLogEntry has no group here. A number means something only together with
 * its action, because the groups take their numbers from separate enums.
 */
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// The event of an approval audit log entry, under the names the log entries are written
    /// with. The number is read back through the SubAction_* enum of the entry's action
    /// (<see cref="ApprovalAuditLog"/>), so each value is that enum's number for the same event.
    /// </summary>
    public enum ApprovalLogSubAction : long
    {
        // ApprovalLogAction.ApprovalProcess
        ItemAssignedToApprovalLevel = ApprovalAuditLog.SubAction_Item.AssignedToApprovalLevel,
        /// <summary>
        /// The names here do not follow the wording of their targets. When adding an event, match
        /// the target member, because the stored number comes from that member and not from the
        /// name.
        /// </summary>
        ItemSkippedApprovalLevel = ApprovalAuditLog.SubAction_Item.ApprovalLevelSkipped,
        ItemRemovedFromProcess = ApprovalAuditLog.SubAction_Item.RemovedFromApprovalProcess,
        ItemSentToPreviousApprovalLevel = ApprovalAuditLog.SubAction_Item.SentToPreviousApprovalLevel,
        ItemApproved = ApprovalAuditLog.SubAction_Item.ItemApproved,
        ItemRejected = ApprovalAuditLog.SubAction_Item.ItemRejected,
        ItemAutoApproved = ApprovalAuditLog.SubAction_Item.ItemAutoApproved,
        ItemSkippedApprovalProcess = ApprovalAuditLog.SubAction_Item.ApprovalProcessSkipped,

        // ApprovalLogAction.AddUser
        ApprovalUserAssigned = ApprovalAuditLog.SubAction_User.ApprovalAssignedToUser,
        /// <summary>
        /// Each MustApprove name pairs with a NonReassign event, and the same holds for
        /// ReplacedUserMustApprove and EscalatedUserMustApprove below.
        /// </summary>
        ApprovalUserAssignedMustApprove = ApprovalAuditLog.SubAction_User.ApprovalAssignedToNonReassignUser,
        ReplacedUser = ApprovalAuditLog.SubAction_User.ApprovalReassignedToUserFromUser,
        ReplacedUserMustApprove = ApprovalAuditLog.SubAction_User.ApprovalReassignedToNonReassignUserFromUser,
        UserApprovedItem = ApprovalAuditLog.SubAction_User.ApprovalApprovedByUser,
        UserRejectedItem = ApprovalAuditLog.SubAction_User.ApprovalRejectedByUser,
        DelegatedToUser = ApprovalAuditLog.SubAction_User.ApproverShiftedApprovalToUser,
        /// <summary>
        /// Escalation uses the ByEscalation events, which are kept apart from the FromUser events
        /// of the replacements above.
        /// </summary>
        EscalatedUser = ApprovalAuditLog.SubAction_User.ApprovalReassignedToUserByEscalation,
        EscalatedUserMustApprove = ApprovalAuditLog.SubAction_User.ApprovalReassignedToNonReassignUserByEscalation,

        // ApprovalLogAction.ChangeUserStatus
        ApprovalUserStatusChanged = ApprovalAuditLog.SubAction_StatusChanged.ApproverInfoChangedApprovalRevertsToPending,
        ApprovedOnAnotherLevel = ApprovalAuditLog.SubAction_StatusChanged.ApprovalMarkedAsApprovedBySystem,

        // ApprovalLogAction.GeneralApprovalError
        ApprovalPathEvalFailed = ApprovalAuditLog.SubAction_Error.ApprovalPathSkippedDueToRuleFailure,
        /// <summary>
        /// Each evaluation failure, whether of a path, a level or an approver-type rule, has its
        /// own event number in SubAction_Error.
        /// </summary>
        ApprovalLevelEvalFailed = ApprovalAuditLog.SubAction_Error.ApprovalLevelSkippedDueToRuleFailure,
        ApprovalUserRuleEvalFailed = ApprovalAuditLog.SubAction_Error.ApproverTypeRuleFailure,
        ApprovalProcessUnsupportedDocType = ApprovalAuditLog.SubAction_Error.DocTypeInvalidForApprovalProcess,
        ApprovalRoleInvalidUser = ApprovalAuditLog.SubAction_Error.UserOrRoleInvalidForApprovalProcess,
        ApprovalRoleScriptExecFailed = ApprovalAuditLog.SubAction_Error.ApprovalRoleScriptFailed,
        /// <summary>
        /// A failed send to the previous level is logged under this account-named event and reads
        /// back as SentToPreviousApprovalLevelFailed.
        /// </summary>
        SendToPreviousLevelInvalidUserAccount = ApprovalAuditLog.SubAction_Error.SentToPreviousApprovalLevelFailed,
        AssignDeletedApprovalUser = ApprovalAuditLog.SubAction_Error.UserDeletedInIml,
        ApprovalRoleEmptyUser = ApprovalAuditLog.SubAction_Error.RoleHasNoUsers,
        AssignmentWorkExecFailed = ApprovalAuditLog.SubAction_Error.AssignmentWorkFailed,
    }
}
