namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// The codes of the approval audit log (workitemapprovallog ACTIONNUM and SUBACTIONNUM). The
    /// action says which of the SubAction_* enums the sub-action number is read as; the same
    /// sub-action number means different events under different actions. The log entries written
    /// through ApprovalLogAction and ApprovalLogSubAction carry these same numbers. Stored values:
    /// do not renumber.
    /// </summary>
    public static class ApprovalAuditLog
    {
        public enum Action : long
        {
            Item = 1,
            User = 2,
            StatusChanged = 3,
            CustomLogEntry = 4,
            Error = 5,
        }

        public enum SubAction_Item : long
        {
            AssignedToApprovalPath = 1,
            AssignedToFirstApprovalLevel = 2,
            AssignedToApprovalLevel = 3,
            ApprovalLevelSkipped = 4,
            RemovedFromApprovalProcess = 5,
            SentToPreviousApprovalLevel = 6,
            ItemApproved = 7,
            ItemRejected = 8,
            ItemAutoApproved = 9,
            ApprovalsForwarded = 10,
            Entry = 11,
            Resubmit = 12,
            AllApprove = 13,
            AllReject = 14,
            AllApproveImmediate = 15,
            ApprovalProcessSkipped = 16,
        }

        public enum SubAction_User : long
        {
            ApprovalAssignedToUser = 1,
            ApprovalAssignedToNonReassignUser = 2,
            ApprovalReassignedToUserFromUser = 3,
            ApprovalReassignedToNonReassignUserFromUser = 4,
            ApprovalApprovedByUser = 5,
            ApprovalRejectedByUser = 6,
            ApproverShiftedApprovalToUser = 7,
            ApprovalReassignedToUserByEscalation = 8,
            ApprovalReassignedToNonReassignUserByEscalation = 9,
        }

        public enum SubAction_StatusChanged : long
        {
            ApproverInfoChangedApprovalRevertsToPending = 1,
            ApprovalMarkedAsApprovedBySystem = 2,
        }

        public enum SubAction_CustomLogEntry : long
        {
            CustomMessage = 1,
        }

        public enum SubAction_Error : long
        {
            ApprovalPathSkippedDueToRuleFailure = 1,
            ApprovalLevelSkippedDueToRuleFailure = 2,
            ApproverTypeRuleFailure = 3,
            DocTypeInvalidForApprovalProcess = 4,
            UserOrRoleInvalidForApprovalProcess = 5,
            ApprovalRoleScriptFailed = 6,
            SentToPreviousApprovalLevelFailed = 7,
            UserDeletedInIml = 8,
            RoleHasNoUsers = 9,
            AssignmentWorkFailed = 10,
        }
    }
}
