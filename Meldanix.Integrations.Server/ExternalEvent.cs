using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// The action of a row in externalevents (its actionnum column), as the EIS poller reads it.
    /// The listeners store the document event type there, so the purge of a document takes the
    /// purge event's number.
    /// </summary>
    public enum ExternalEvent : long
    {
        DocPurge = (long)EventManager.DocumentEventType.PurgeDocument
    }
}
