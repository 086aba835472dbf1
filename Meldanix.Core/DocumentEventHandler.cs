/*
 * Callback for a document event, carrying the session, the document, the event type, flags and
 * properties.
 */
using Meldanix.Diagnostics;

namespace Meldanix.Core
{
    public delegate void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties);
}
