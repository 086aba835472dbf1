// Stand-in for Microsoft.Owin.Logging.ILogger (Microsoft.Owin is not served).
using System;
using System.Diagnostics;

namespace Microsoft.Owin.Logging
{
    /// <summary>
    /// A generic interface for logging. Returns whether the event was written; called with a
    /// null state and formatter, it only asks whether the event type is enabled.
    /// </summary>
    public interface ILogger
    {
        bool WriteCore(TraceEventType eventType, int eventId, object state, Exception exception, Func<object, Exception, string> formatter);
    }
}
