/*
 * Processing states for external-event URL links; ExternalEventData gives each URL link row it
 * inserts the default processflag New (0).
 */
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
        WaitForPing = 1 << 3, //8
        PollerAcquired = 100,
        CleanerAcquired = 200,
        FAILED_EVENT = 201,
        POLLER_ACQUIRE_EVENT = 202,
        POLLER_ERROR_EVENT = 203,
        POLLER_IN_PROCESSING_EVENT = 204,
        POLLER_PROCESSED_EVENT = 205,
    }
}
