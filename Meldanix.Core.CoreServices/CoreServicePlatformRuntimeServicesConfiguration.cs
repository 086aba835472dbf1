/*
 * Supplies the platform runtime services with session state store settings built from the Core
 * Services options given to its constructor.
 */
using Meldanix.Core.CoreServices.Options;
using Meldanix.PlatformRuntimeServices;

namespace Meldanix.Core.CoreServices;

internal sealed class CoreServicePlatformRuntimeServicesConfiguration : IPlatformRuntimeServicesConfiguration
{
    private readonly CoreServicesOptions _options;

    public CoreServicePlatformRuntimeServicesConfiguration(CoreServicesOptions options)
    {
        _options = options;
    }

    public IStateStoreConfiguration StateStoreConfig
    {
        // Each read builds a new state store config from the same options.
        get { return new CoreServicesStateStoreConfig(_options); }
    }
}
