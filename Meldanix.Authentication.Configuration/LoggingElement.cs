/*
 * Groups two log destinations, eventLog and trace. Each is a LogDestinationConfigurationElement
 * with its own enabled flag and level.
 */
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
    public class LoggingElement :
        ConfigurationElement
    {
        private const string eventLog = "eventLog";
        private const string trace = "trace";

        /// <summary>
        /// When eventLog is omitted, the framework supplies a default element, so Enabled reads
        /// false rather than the property being null.
        /// </summary>
        [ConfigurationProperty(eventLog, IsRequired = false)]
        public LogDestinationConfigurationElement EventLog
        {
            get
            {
                return this[eventLog] as LogDestinationConfigurationElement;
            }

            set
            {
                this[eventLog] = value;
            }
        }

        [ConfigurationProperty(trace, IsRequired = false)]
        public LogDestinationConfigurationElement Trace
        {
            get
            {
                return this[trace] as LogDestinationConfigurationElement;
            }

            set
            {
                this[trace] = value;
            }
        }
    }
}
