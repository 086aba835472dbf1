namespace Meldanix.Core.ERS
{
    /// <summary>
    /// Represents the error codes in EVENTSMANAGE
    /// </summary>
    public enum ExternalEventLogCode
    {
        /// <summary>
        /// 0, Sent without error.
        /// </summary>
        Success = 0,
        /// <summary>
        /// 1, Improper configuration.
        /// </summary>
        MisconfigurationError = 1,
        /// <summary>
        /// 2, The message could not be delivered.
        /// </summary>
        DeliveryFailure = 2
    }
}
