using System;
using System.Diagnostics;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Reports errors of the configuration library that have no caller to hand them back to.
    /// </summary>
    internal static class ErrorReporter
    {
        private const string EventSource = "Meldanix Unity Configuration";

        /// <summary>
        /// Writes the message and the exception as an error entry of the Application event log;
        /// where the event log cannot be written, the entry goes to the trace listeners instead.
        /// </summary>
        public static void WriteToEventLog(string message, Exception e)
        {
            string text = message + Environment.NewLine + e;
            try
            {
                EventLog.WriteEntry(EventSource, text, EventLogEntryType.Error);
            }
            catch (Exception)
            {
                Trace.TraceError(text);
            }
        }
    }
}
