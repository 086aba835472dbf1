/*
 * Declares per-context access to a state store, to scoped session state and to a clock.
 */
using Meldanix.StateStore.Abstractions;

namespace Meldanix.PlatformRuntimeServices
{
    public interface IPlatformRuntimeServices
    {
        IStateStore StateStore { get; }
        ISessionState SessionState(string scope);

        IClock Clock { get; }
    }
}
