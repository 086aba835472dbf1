using System;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// Flags of workflow work that a job server runs.
    /// </summary>
    [Flags]
    public enum WorkflowJobServerFlags : long
    {
        SendToServerObjectDistribSource = 0x1,
    }
}
