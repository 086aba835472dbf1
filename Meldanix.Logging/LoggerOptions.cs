using System.Collections.Generic;

namespace Meldanix.Logging
{
    /// <summary>
    /// Settings shared by loggers: route tables, a global profile, an event log source and a value
    /// length limit.
    /// </summary>
    public class LoggerOptions
    {
        // Default is 2048 (2*1024).  TruncateLogValues property can be set to 0 to identify no truncation
        private const int DEFAULT_TRUNCATE_LOG_VALUES = 2 * 1024;

        /// <summary>
        /// Creates a new instance of Configuration.
        /// </summary>
        public LoggerOptions()
        {
            // Both route tables start empty rather than null, so callers can add to them without a
            // null check.
            this.Routes = new Dictionary<string, Dictionary<string, string>>();
            this.AuditRoutes = new Dictionary<string, Dictionary<string, string>>();
            // Matches LoggingProfiles.UNDEFINED, the same default MessageObject uses for an empty
            // profile.
            this.Profile = "undefined";
            // Any value is stored as given; 0 is the documented way to turn truncation off.
            this.TruncateLogValues = DEFAULT_TRUNCATE_LOG_VALUES;
        }

        /// <summary>
        /// Maps a route name to that route's own string settings.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> Routes { get; set; }

        /// <summary>
        /// The same layout as Routes, used for the audit routes.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> AuditRoutes { get; set; }

        /// <summary>
        /// Global profile.  Will be combined with what profiles are passed as to the Message constructor.
        /// E.g., Settings.Profile = "customer1" and Message("Foo") will result in "customer1-Foo".
        /// </summary>
        public string Profile { get; set; }

        /// <summary>
        /// EventLogSource is used to setup an EventLogUtility which helps to register an Event Log provider.
        /// This registers an EventViewer provider(where logs are viewed) and Event Log source(Name of the EventLog provider, can be displayed for filtering) while logging to Event Viewer on Windows.
        /// </summary>
        public string EventLogSource { get; set; }
        
        // Default a max limit of 2048 
        public int TruncateLogValues { get; set; }

    }
}
