using System.Collections.Generic;

using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Providers;

namespace Meldanix.ReportingDashboards.Shared.Core.Providers
{
    /// <summary>
    /// A provider for creating instances of <see cref="IConfigurationPropertyBag"/>
    /// </summary>
    public class ConfigurationPropertyBagProvider : IConfigurationPropertyBagProvider
    {
        /// <summary>
        /// Creates a new instance of <see cref="IConfigurationPropertyBag"/>
        /// </summary>
        /// <returns>A new <see cref="IConfigurationPropertyBag"/></returns>
        public IConfigurationPropertyBag CreateConfigurationPropertyBag()
        {
            // Each call returns a new, separate bag and never a shared instance.
            return new ConfigurationPropertyBag.ConfigurationPropertyBag();
        }

        /// <summary>
        /// Creates a new instance of <see cref="IConfigurationPropertyBag"/>
        /// </summary>
        /// <param name="values">The values to seed the property bag with</param>
        /// <param name="xml">The xml serialized properties</param>
        /// <param name="isReadOnly">True if this is a read only instance, otherwise false</param>
        /// <returns>A new <see cref="IConfigurationPropertyBag"/></returns>
        public IConfigurationPropertyBag CreateConfigurationPropertyBag(Dictionary<string, object> values, string xml, bool isReadOnly)
        {
            // The arguments are passed to the bag constructor unchanged, so any checks of values,
            // xml or the read-only flag happen there.
            return new ConfigurationPropertyBag.ConfigurationPropertyBag(values, xml, isReadOnly);
        }
    }
}
