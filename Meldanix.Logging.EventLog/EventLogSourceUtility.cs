using System.Diagnostics.CodeAnalysis;
using System.Security;

namespace Meldanix.Logging.EventLog
{
    [ExcludeFromCodeCoverage]
    public static class EventLogSourceUtility
    {
        /// <summary>
        /// Determines the standard Windows Event Log source to use for OnBase applications
        /// </summary>
        /// <returns>
        /// "Meldanix" if the Meldanix EventLog Source exists or "OnBase Log" if the legacy OnBase EventLog Source exists,
        /// otherwise defaults to the "Application" EventLog Source
        /// </returns>
        public static string GetStandardSource()
        {
            // The result is cached for the process lifetime, so a source created later is not
            // picked up. The cache is unsynchronised, so concurrent first calls may each probe,
            // but they reach the same value.
            if (!string.IsNullOrEmpty(_cachedSource))
            {
                return _cachedSource;
            }

            try
            {
                if (EventLogWriter.SourceExists("Meldanix"))
                {
                    _cachedSource = "Meldanix";
                    return _cachedSource;
                }
            }
            catch (SecurityException)
            {
                // running under wrong identity
                // this also means we wouldn't have been able to set up any EventLogTraceListeners
                // ok, we gracefully degrade, fallback to Application below
            }

            try
            {
                if (EventLogWriter.SourceExists("OnBase Log"))
                {
                    _cachedSource = "OnBase Log";
                    return _cachedSource;
                }
            }
            catch (SecurityException)
            {
                // running under wrong identity
                // this also means we wouldn't have been able to set up any EventLogTraceListeners
                // ok, we gracefully degrade, fallback to Application below
            }

            // "Application" is the final fallback when neither preferred source exists or can be
            // checked.
            _cachedSource = "Application";
            return _cachedSource;
        }

        private static string _cachedSource = string.Empty;
    }
}
