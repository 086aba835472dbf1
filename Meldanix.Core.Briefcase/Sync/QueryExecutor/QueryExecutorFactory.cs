/*
 * Exposes the two internal query executors through IQueryExecutor. The configuration executor
 * always uses the Configuration options and no existing items; the instance executor takes both
 * from the caller.
 */
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Core.Briefcase.Sync.SyncTypeProcessors;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.QueryExecutor
{
    public static class QueryExecutorFactory
    {
        public static IQueryExecutor CreateConfigurationQueryExecutor(Session session, long fieldApplicationID, string offlineDatabaseId)
        {
            return new ConfigQueryExecutor(session, fieldApplicationID, offlineDatabaseId);
        }

        public static IQueryExecutor CreateInstanceQueryExecutor(Session session, SyncOptions options, string offlineDatabaseId, HashSet<IncrementSyncItem> existingItems)
        {
            return new InstanceQueryExecutor(session, options, offlineDatabaseId, existingItems);
        }
    }
}
