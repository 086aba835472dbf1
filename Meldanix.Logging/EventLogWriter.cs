using System;
using System.Diagnostics;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.EventLog;

namespace Meldanix.Logging
{
    /// <summary>
    /// Writes event log entries through one <see cref="IEventLog"/>: the Windows event log, or,
    /// when the MeldanixEventLog settings override it, XML files written by
    /// <see cref="FileBasedEventLogWriter"/> in the configured location.
    /// </summary>
    public static class EventLogWriter
    {
        private static IEventLog _eventLog;

        [ThreadStatic]
        private static bool _resolving;

        /// <summary>
        /// The event log written to; chosen from the settings on first use unless set before.
        /// </summary>
        public static IEventLog EventLog
        {
            get
            {
                // Reading the settings can itself write an event log entry when the configuration
                // section fails; that entry goes to the Windows event log.
                if (_eventLog == null && !_resolving)
                {
                    _resolving = true;
                    try
                    {
                        _eventLog = Create();
                    }
                    finally
                    {
                        _resolving = false;
                    }
                }

                return _eventLog ?? new WindowsEventLogWriter();
            }
            set => _eventLog = value;
        }

        private static IEventLog Create()
        {
            MeldanixEventLogSettings settings = null;
            try
            {
                settings = ClientConfigurationSettings.Settings?.MeldanixEventLogSettings;
            }
            catch
            {
            }

            if (settings != null && settings.Override)
            {
                var location = string.IsNullOrEmpty(settings.Location)
                    ? LoggingUtils.GetTempDirectory("Meldanix_Event_Log")
                    : settings.Location;
                return new FileBasedEventLogWriter(location, settings.MinCheck, settings.MaxFiles, settings.MaxSize);
            }

            return new WindowsEventLogWriter();
        }

        public static bool SourceExists(string source) => EventLog.SourceExists(source);

        public static void CreateEventSource(string source, string category) => EventLog.CreateEventSource(source, category);

        /// <summary>
        /// Writes an information entry under the standard source.
        /// </summary>
        public static void WriteEntry(string message) =>
            WriteEntry(message, EventLogEntryType.Information);

        /// <summary>
        /// Writes an entry under the standard source.
        /// </summary>
        public static void WriteEntry(string message, EventLogEntryType type) =>
            EventLog.WriteEntry(EventLogSourceUtility.GetStandardSource(), message, type);

        public static void WriteEntry(string source, string message, EventLogEntryType type, int id) =>
            EventLog.WriteEntry(source, message, type, id);
    }
}
