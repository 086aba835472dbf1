/*
 * Sync query for folios whose Id carries the numeric value of the FolioQueryType.
 */
namespace Meldanix.Disconnected.Core.Sync
{
    public sealed class FolioSyncQuery : SyncQuery
    {
        public FolioSyncQuery(FolioQueryType type)
            : base(WrappedObjectType.Folio, (long)type)
        {
        }
    }
}
