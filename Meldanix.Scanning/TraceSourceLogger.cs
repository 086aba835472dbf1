/*
 * Forwards messages, warnings and errors to a TraceSource. When it is constructed with null, every
 * call does nothing.
 */
using System;
using System.Diagnostics;

namespace Meldanix.Scanning
{
    public class TraceSourceLogger : ILogger
    {
        private readonly TraceSource _tracer;

        public TraceSourceLogger(TraceSource tracer)
        {
            _tracer = tracer;
        }

        public void WriteError(Exception ex, string extraMessage = "")
        {
            _tracer?.TraceError(ex, extraMessage);
        }

        public void WriteMessage(string message)
        {
            _tracer?.TraceInformation(message);
        }

        public void WriteWarning(string warning)
        {
            // Warnings are traced at Warning level with event id 0.
            _tracer?.TraceEvent(TraceEventType.Warning, 0, warning);
        }
    }
}
