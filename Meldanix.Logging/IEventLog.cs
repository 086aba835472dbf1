using System.Diagnostics;

namespace Meldanix.Logging
{
    /// <summary>
    /// Interface representing a way to store log messages
    /// </summary>
    public interface IEventLog
    {
        /// <summary>
        /// Create an EventLog entry source
        /// </summary>
        void CreateEventSource(string source, string category);

        /// <summary>
        /// Check if the EventLog entry source exists
        /// </summary>
        bool SourceExists(string source);

        /// <summary>
        /// Writes an EventLog entry
        /// </summary>
        void WriteEntry(string source, string message);

        /// <summary>
        /// Writes an EventLog entry
        /// </summary>
        void WriteEntry(string source, string message, EventLogEntryType type);

        /// <summary>
        /// Writes an EventLog entry
        /// </summary>
        void WriteEntry(string source, string message, EventLogEntryType type, int id);
    }
}
