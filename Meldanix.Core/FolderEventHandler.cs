/*
 * Callback for a folder event, given the session, the event type and properties.
 */
using Meldanix.Diagnostics;

namespace Meldanix.Core
{
    public delegate void FolderEventHandler(Session session, EventManager.FolderEventType type, EventManager.FolderEventProperties props);
}
