using System;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Flags of workflow work that a job server runs. The server choice is the Create Server Job
    /// task's CreateServerJobFlags bit: the distribution source of the active document.
    /// </summary>
    [Flags]
    public enum WorkflowJobServerFlags : long
    {
        SendToServerObjectDistribSource = 0x1000000,
    }
}
