/*
 * Read-only record of one approver on a work item approval: process, level, status and its change
 * time, notification sequence, and the user or role.
 */
using System;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
    public interface IWorkItemApproverStatus
    {
        long ApprovalProcessID { get; }

        ApprovalStatusType ApprovalStatus { get; }

        long UserID { get; }

        bool IsApprovalRole { get; }

        IUserInfo User { get; }

        long NotificationSeqNumber { get; }

        DateTime ApprovalStatusChangedDateTime { get; }

        long ApprovalLevelID { get; }

        /// <summary>
        /// System and user auto-approval are separate flags, so each can be checked on its own.
        /// </summary>
        bool IsSystemAutoApproved { get; }

        bool MustApprove { get; }

        bool IsUserAutoApproved { get; }
    }
}
