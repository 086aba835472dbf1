/*
 * Sets the session state store to in-memory, with a sliding expiration in seconds taken from the
 * options or a default.
 */
using System;
using Meldanix.Core.CoreServices.Options;
using Meldanix.PlatformRuntimeServices;
using Meldanix.PlatformRuntimeServices.Options;

namespace Meldanix.Core.CoreServices;

internal sealed class CoreServicesStateStoreConfig : IStateStoreConfiguration
{
    public StateStoreType Type { get; private set; }

    public long SlidingExpiration { get; private set; }

    public CoreServicesStateStoreConfig(CoreServicesOptions options)
    {
        ConfigureInMemory(options?.SessionStateStoreOptions);
    }

    private void ConfigureInMemory(SessionStateBaseOptions options)
    {
        Type = StateStoreType.InMemory;
        // Without options or SessionStateStoreOptions this is 1200 seconds. Otherwise TotalSeconds
        // is rounded to a long, so 20 minutes gives 1200.
        SlidingExpiration = options != null
            ? Convert.ToInt64(options.DefaultSlidingExpiration.TotalSeconds)
            : 1200;
    }
}
