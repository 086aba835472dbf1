namespace Meldanix.Workflow
{
    /// <summary>
    /// Actions written to the workflow log
    /// </summary>
    public enum WorkflowLogAction : long
    {
        /// <summary>
        /// The enum is backed by long, so casts to and from int narrow the value; values start at
        /// one and zero has no named member.
        /// </summary>
        QueueEntry = 1L,

        /// <summary>
        /// Entry and exit form a pair, so a log entry with QueueEntry would normally be matched by
        /// a later QueueExit.
        /// </summary>
        QueueExit = 2L,
        LogIn = 3,
        LogOut = 4,
    }
}
