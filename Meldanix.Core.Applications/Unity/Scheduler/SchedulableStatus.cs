namespace Meldanix.Core.Applications.Unity.Scheduler
{
    /// <summary>
    /// Status of the current schedulable
    /// </summary>
    public enum SchedulableStatus : long
    {
        /// <summary>
        /// Unknown.  Possibly the schedulable has not been run.
        /// </summary>
        Unknown = 0L,
        /// <summary>
        /// Successfully completed.
        /// </summary>
        Success = 1L,
        /// <summary>
        /// Successfully completed with some Errors
        /// </summary>
        Error = 2L
    }
}
