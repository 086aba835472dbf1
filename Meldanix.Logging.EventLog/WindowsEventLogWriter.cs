/*
 * Forwards each IEventLog call unchanged to the static methods of System.Diagnostics.EventLog, so
 * entries go to the Windows event log of the local machine.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Logging.EventLog
{
    /// <summary>
    /// An object that writes messages to the Windows Event Log
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class WindowsEventLogWriter : IEventLog
    {
        /// <summary>
        /// In this EventLog overload the second argument is the log name, so category names the log
        /// in which the source is registered.
        /// </summary>
        public void CreateEventSource(string source, string category)
        {
            System.Diagnostics.EventLog.CreateEventSource(source, category);
        }

        public bool SourceExists(string source)
        {
            return System.Diagnostics.EventLog.SourceExists(source);
        }

        public void WriteEntry(string source, string message)
        {
            System.Diagnostics.EventLog.WriteEntry(source, message);
        }

        public void WriteEntry(string source, string message, EventLogEntryType type)
        {
            System.Diagnostics.EventLog.WriteEntry(source, message, type);
        }

        public void WriteEntry(string source, string message, EventLogEntryType type, int id)
        {
            System.Diagnostics.EventLog.WriteEntry(source, message, type, id);
        }
    }
}
