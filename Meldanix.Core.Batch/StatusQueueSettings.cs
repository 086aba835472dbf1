namespace Meldanix.Core.Batch
{
    /// <summary>
    /// The flags of a status step's RawSettings.
    /// </summary>
    public static class StatusQueueSettings
    {
        /// <summary>
        /// The step stops the batch's process (e.g. Deleted, Archived or Exported).
        /// </summary>
        public const long REQ_STOP = 1;

        /// <summary>
        /// The step links to a work flow; ScanProcessManager sets RawSettings to 2 on the start
        /// steps of scan queues that initiate workflow.
        /// </summary>
        public const long WORK_FLOW_QUEUE = 2;
    }
}
