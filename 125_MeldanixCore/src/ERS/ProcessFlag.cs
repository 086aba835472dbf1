namespace Meldanix.Core.ERS
{
    /// <summary>
    /// Represents the status flags used in EVENTSMANAGE
    /// </summary>
    public enum ProcessFlag
    {
        New = 0,
        InProcessing = 1,
        Success = 2,
        AwaitingIndex = 3,
        Resend = 4,
        /// <summary>
        /// Value 8; the values other than this one are plain codes, not bits.
        /// </summary>
        WaitForPing = 1 << 3, //8
        PollerAcquired = 100,
        CleanerAcquired = 200,
    }
}
