using System.Diagnostics;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The fax connector's event log. The service sets EventLog to its own log; until then,
    /// entries go to the trace listeners.
    /// </summary>
    public static class Diagnostics
    {
        public static EventLog EventLog { get; set; }

        public static DiagnosticsLog Log { get; } = new DiagnosticsLog();

        public sealed class DiagnosticsLog
        {
            internal DiagnosticsLog()
            {
            }

            public void WriteEntry(string message, EventLogEntryType type, int eventID)
            {
                EventLog eventLog = EventLog;
                if (eventLog != null)
                {
                    eventLog.WriteEntry(message, type, eventID);
                }
                else
                {
                    Trace.WriteLine(string.Format("{0} {1}: {2}", type, eventID, message), "FaxConnector");
                }
            }
        }
    }
}
