namespace Meldanix.Core.DocumentPackets.Scheduler
{
    /// <summary>
    /// A list of possible scheduled job statuses
    /// </summary>
    public enum JobStatus : long
    {
        /// <summary>
        /// The job is waiting to run or is about to run
        /// </summary>
        Waiting = 0x0000,

        /// <summary>
        /// The job is currently scarching for documents to add to the packet
        /// </summary>
        InProgress,

        /// <summary>
        /// The job has encountered an error
        /// </summary>
        Error
    }
}
