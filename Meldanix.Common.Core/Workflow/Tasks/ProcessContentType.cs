using System;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// What a process works on. The task attributes combine these with |, so each is a bit.
    /// </summary>
    [Flags]
    public enum ProcessContentType : long
    {
        Folder = 1,
        LaunchProcess = 2,
        ParkProcess = 4,
    }
}
