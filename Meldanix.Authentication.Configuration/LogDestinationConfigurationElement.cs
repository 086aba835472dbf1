/*
 * Settings for one log output: an enabled flag that defaults to false and a
 * System.Diagnostics.TraceLevel that defaults to Off.
 */
using System.Configuration;
using System.Diagnostics;

namespace Meldanix.Authentication.Configuration
{
    public class LogDestinationConfigurationElement :
        ConfigurationElement
    {
        private const string enabled = "enabled";
        private const string traceLevel = "traceLevel";

        [ConfigurationProperty(enabled, DefaultValue = false, IsRequired = false)]
        public bool Enabled
        {
            get
            {
                return (bool)this[enabled];
            }

            set
            {
                this[enabled] = value;
            }
        }

        /// <summary>
        /// The attribute is named traceLevel in the file but exposed as Level.
        /// </summary>
        [ConfigurationProperty(traceLevel, DefaultValue = TraceLevel.Off, IsRequired = false)]
        public TraceLevel Level
        {
            get
            {
                return (TraceLevel)this[traceLevel];
            }

            set
            {
                this[traceLevel] = value;
            }
        }
    }
}
