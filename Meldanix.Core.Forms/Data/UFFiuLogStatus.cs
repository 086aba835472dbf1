namespace Meldanix.Core.Forms.Data
{
    /// <summary>
    /// The state of a form instance update run (the uffiulog row's updatestatus column).
    /// </summary>
    public enum UFFiuLogStatus
    {
        InProgress = 1,
        Complete = 2,
        /// <summary>The run was cancelled before every instance was handled.</summary>
        CompleteWithErrors = 3
    }
}
