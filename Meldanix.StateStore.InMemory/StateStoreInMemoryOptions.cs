/*
 * Carries only the base store options; the in-memory store adds none.
 */
using Meldanix.StateStore.Abstractions;

namespace Meldanix.StateStore.InMemory
{
    public class StateStoreInMemoryOptions : StateStoreBaseOptions
    {
    }
}
