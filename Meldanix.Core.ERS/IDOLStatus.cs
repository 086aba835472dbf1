namespace Meldanix.Core.ERS
{
    /// <summary>
    /// Represents the status values used in IDOL and other sources when EVENTSMANAGE messages are received.
    /// </summary>
    /// <remarks>
    /// While this enumeration is named <see cref="IDOLStatus"/> for legacy reasons, the values are typically used for all sources.
    /// </remarks>
    public enum IDOLStatus
    {
        /// <summary>
        /// 1, New
        /// </summary>
        New = 1,
        /// <summary>
        /// 2, InProcessing; only for IDOL url (IDOL specific)
        /// </summary>
        InProcessing = 2,
        /// <summary>
        /// 3, AwaitingIndex; only for IDOL url (IDOL specific)
        /// </summary>
        AwaitingIndex = 3,
        /// <summary>
        /// 4, Success
        /// </summary>
        Success = 4,
        /// <summary>
        /// 100, This is same as PollerAcquired.  It is being retained for legacy reasons.
        /// </summary>
        PollerAcquired = 100,
        /// <summary>
        /// 200, This is same as CleanerAcquired.  It is being retained for legacy reasons.
        /// </summary>
        CleanerAcquired = 200,
        /// <summary>
        /// 500, Failed
        /// </summary>
        Failed = 500
    }
}
