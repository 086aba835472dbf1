using System;

namespace Meldanix.Workflow.WFLogs
{
    /// <summary>
    /// Bit values may be combined; each value must stay a distinct power of two.
    /// </summary>
    [Flags]
    public enum WorkflowLogFlags : long
    {
        /// <summary>
        /// Set when an item was added to the queue from the studio.
        /// </summary>
        AddedByStudio = 1 << 0,
        RemovedByStudio = 1 << 1,

        /// <summary>
        /// Set on a log entry that has been changed after it was written.
        /// </summary>
        WFLOG_FLAG_UPDATED = 1 << 2,

        /// <summary>
        /// The names under which callers use the flags above.
        /// </summary>
        WflogAddedByStudio = AddedByStudio,
        WflogRemovedByStudio = RemovedByStudio
    }
}
