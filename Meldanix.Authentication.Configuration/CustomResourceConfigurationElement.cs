/*
 * Describes a custom resource with a required location attribute and an optional cache flag that
 * defaults to true. Both are read-only from code.
 */
using System.Configuration;

namespace Meldanix.Authentication.Configuration
{
    public class CustomResourceConfigurationElement : ConfigurationElement
    {
        private const string location = "location";
        [ConfigurationProperty(location, IsRequired = true, DefaultValue = "")]
        public string Location
        {
            get
            {
                // Reads the same "location" key that the constant holds.
                return (string)this["location"];
            }
        }

        private const string cache = "cache";
        [ConfigurationProperty(cache, DefaultValue = true, IsRequired = false)]
        public bool Cache
        {
            get
            {
                return (bool)this[cache];
            }
        }
    }
}
