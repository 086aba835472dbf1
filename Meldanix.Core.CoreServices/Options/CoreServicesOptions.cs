using Meldanix.Core.Registration.Interface;
using Meldanix.PlatformRuntimeServices.Options;

namespace Meldanix.Core.CoreServices.Options;

/// <summary>
/// Optional configuration for use with Core Services
/// </summary>
public class CoreServicesOptions
{
    /// <summary>
    /// Listener resolver to register with the listener resolver factory during initialization.
    /// </summary>
    public IListenerResolver Resolver { get; set; }

    /// <summary>
    /// Specific configuration option for SessionState service used by core feature library
    /// </summary>
    public SessionStateBaseOptions SessionStateStoreOptions { get; set; }
}
