using Meldanix.Core.ERS;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// The source of a row in externalevents (its eventsource column), as the EIS poller reads it.
    /// The EIS listener writes every document event it records with the EIS event type as its
    /// source, so DOCUMENT takes that number.
    /// </summary>
    public enum ExternalEventSource : long
    {
        DOCUMENT = (long)ERSEventType.EIS
    }
}
