using System.Configuration;
using Meldanix.PlatformRuntimeServices;

namespace Meldanix.Services
{
    /// <summary>
    /// Factory class for getting <see cref="IPlatformRuntimeServicesConfiguration"/> for web.config.
    /// </summary>
    internal sealed class WebConfigConfigurationFactory : IPlatformRuntimeServicesConfigurationFactory
    {
        /// <summary>
        /// Create an instance of <see cref="IPlatformRuntimeServicesConfiguration"/>.
        /// </summary>
        /// <returns>The configuration section from web.config, or null if it is missing</returns>
        public IPlatformRuntimeServicesConfiguration CreateConfiguration()
        {
            // Get configuration section
            return ConfigurationManager.GetSection(PlatformRuntimeServicesConfigurationSection.SectionName) as
                    PlatformRuntimeServicesConfigurationSection;
        }
    }
}
