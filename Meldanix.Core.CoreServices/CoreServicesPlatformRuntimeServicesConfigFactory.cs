/*
 * Handed to the platform runtime services during initialization. Each CreateConfiguration call
 * wraps the stored options in a new configuration object.
 */
using Meldanix.Core.CoreServices.Options;
using Meldanix.PlatformRuntimeServices;

namespace Meldanix.Core.CoreServices;

internal sealed class CoreServicesPlatformRuntimeServicesConfigFactory : IPlatformRuntimeServicesConfigurationFactory
{
    private readonly CoreServicesOptions _options;

    public CoreServicesPlatformRuntimeServicesConfigFactory(CoreServicesOptions options)
    {
        // Options may be null, and the state store config then uses its defaults.
        _options = options;
    }

    public IPlatformRuntimeServicesConfiguration CreateConfiguration()
    {
        return new CoreServicePlatformRuntimeServicesConfiguration(_options);
    }
}
