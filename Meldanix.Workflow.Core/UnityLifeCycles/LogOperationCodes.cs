using System;

namespace Meldanix.Workflow.Core.UnityLifeCycles
{
    /// <summary>
    /// Flags of a work item's ownership log entry. The low five bits name the operation the
    /// transaction log shows (TransactionLogs: 1 take, 2 suspend, 4 restore, 8 release, 16 change);
    /// OwnershipChanged marks every ownership entry above them, so 0x21 is a take.
    /// </summary>
    [Flags]
    internal enum LogOperationCodes : long
    {
        None = 0,
        ItemTaken = 1,
        ItemSuspended = 2,
        ItemRestored = 4,
        ItemReleased = 8,
        OwnershipChanged = 32,
    }
}
