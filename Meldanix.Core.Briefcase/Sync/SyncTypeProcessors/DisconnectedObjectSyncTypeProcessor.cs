/*
 * Passes already-disconnected objects through unchanged, so dependency lists can mix ready-made
 * disconnected objects with connected ones. It declares no dependencies, and because it has no
 * query override, its ExecuteQuery yields nothing.
 */
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    internal sealed class DisconnectedObjectSyncTypeProcessor
        : AbstractSyncTypeProcessor<Meldanix.Disconnected.Core.DisconnectedObject, Meldanix.Disconnected.Core.DisconnectedObject>
    {
        public DisconnectedObjectSyncTypeProcessor() : base(WrappedObjectType.DisconnectedObject)
        {
        }

        protected override Meldanix.Disconnected.Core.DisconnectedObject InnerBuildDisconnectedObject(SyncQuery query, Meldanix.Disconnected.Core.DisconnectedObject disconnectedObject)
        {
            return disconnectedObject;
        }
    }
}
