using Meldanix.OnBaseApps.Models.ApplicationConfigurationModels;
using Meldanix.Common.Core;

namespace Meldanix.OnBaseApps.Providers
{
    /// <summary>
    /// A provider for application configurations.
    /// </summary>
    public interface IApplicationProvider : IProviderBase
    {
        /// <summary>
        /// Gets the runtime configuration for the named application.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="isDebuggingEnabled">Whether debugging is enabled.</param>
        /// <returns>The runtime configuration for the application.</returns>
        FlexRuntimeConfiguration FromRoute(ISession session, string applicationName, bool isDebuggingEnabled = false);
    }
}
