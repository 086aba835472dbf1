/*
 * Delegates for report capture event callbacks and for loading a typed value from a session.
 */
namespace Meldanix.Core
{
    public delegate void ReportCaptureEventHandler(Session session, EventManager.ReportCaptureEventType type, EventManager.ReportCaptureEventProperties props);

    public delegate T SessionLoader<T>(Session session);
}
