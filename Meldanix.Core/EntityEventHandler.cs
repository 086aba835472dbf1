/*
 * Callback for an entity event, given the session, the event type and properties.
 */
using Meldanix.Diagnostics;

namespace Meldanix.Core
{
    public delegate void EntityEventHandler(Session session, EventManager.EntityEventType type, EventManager.EntityEventProperties props);
}
