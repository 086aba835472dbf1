/*
 * Turns a list of sync query elements into one stream of disconnected objects. Each element
 * becomes a SyncQuery, and the shared factory picks a processor by the query's type. Subclasses
 * decide how the stream is wrapped by overriding GetDisconnectedObjects, and supply the fallback
 * remote type. File lookups go through the same factory.
 */
using System;
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Core.Briefcase.Sync.SyncTypeProcessors;
using static Meldanix.Core.Briefcase.Sync.Utility;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.QueryExecutor
{
    /// <summary>
    /// Runs each sync query through its type processor and fills in a remote type wherever a
    /// processor left it unset.
    /// </summary>
    internal abstract class AbstractQueryExecutor : IQueryExecutor
    {
        protected static ContextualTraceLogWriter _traceWriter = new ContextualTraceLogWriter("Briefcase", "Sync", "", false, Microsoft.Extensions.Logging.LogLevel.Trace);
        protected AbstractQueryExecutor(Session session, SyncOptions options, string offlineDatabaseId, System.Collections.Generic.HashSet<IncrementSyncItem> existingItems)
        {
            // The factory is built once per executor, so every query and file lookup made through
            // this executor uses the same factory and existing-item set.
            Factory = new SyncTypeProcessorFactory(session, options, offlineDatabaseId, existingItems);
        }

        public abstract IEnumerable<DisconnectedObject> GetDisconnectedObjects(ElementList syncQueries);

        /// <summary>
        /// No query runs until the caller enumerates. Objects come out in query order, and within a
        /// query in the processor's order.
        /// </summary>
        protected IEnumerable<DisconnectedObject> GetDisconnectedObjectsRaw(ElementList syncQueries)
        {

            foreach (Element element in syncQueries)
            {
                SyncQuery query = new SyncQuery(element);
                ISyncTypeProcessor proc = Factory.GetProcessor(query.Type);
                foreach (DisconnectedObject disconnectedObject in proc.ExecuteQuery(query))
                {

                    _traceWriter.WriteDebug("Processing object '{0}'...", disconnectedObject.ToDebugString());
                    IWithRemoteID remote = disconnectedObject as IWithRemoteID;
                    // Only an Invalid remote type is replaced; a type set by a processor, such as
                    // a Unity template override, is kept.
                    if (remote != null && remote.RemoteType == RemoteType.Invalid)
                    {
                        remote.RemoteType = this.RemoteType;
                    }
                    yield return disconnectedObject;
                }
            }
        }

        public SyncTypeProcessorFactory Factory { get; private set; }

        /// <summary>
        /// Read once for each yielded object whose remote type is still Invalid.
        /// </summary>
        protected abstract RemoteType RemoteType { get; }

        public StreamedFile GetStreamedFile(Guid id)
        {
            return Factory.GetStreamedFile(id);
        }
    }
}
