namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// What a process works on.
    /// </summary>
    public enum ProcessContentType : long
    {
        Folder = 0,
        LaunchProcess = 1,
        ParkProcess = 2,
    }
}
