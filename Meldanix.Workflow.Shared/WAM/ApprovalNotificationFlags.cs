using System;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// The bits of an approval process notification's flags column (approvalnotification.flags).
    /// No caller or data gives their numbers, so they take the first two bits.
    /// </summary>
    [Flags]
    public enum ApprovalNotificationFlags : long
    {
        /// <summary>Sent when the work item arrives at the job queue, not with the nightly job.</summary>
        IsInitialNotification = 0x1,
        /// <summary>A disabled notification is stored with seqnum -1.</summary>
        DISABLED = 0x2,
    }
}
