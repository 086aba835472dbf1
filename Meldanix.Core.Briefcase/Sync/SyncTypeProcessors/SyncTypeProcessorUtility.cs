/*
 * Offers static helpers that build disconnected copies of core objects outside a sync run, each
 * with a null query, plus a processor that copies system properties and marks them for caching.
 * Generic objects go through a processor looked up by wrapped type; notes and document keywords go
 * to their own processors directly.
 */
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Core.Briefcase.Sync.SyncTypeProcessors;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    public static class SyncTypeProcessorUtility
    {
        public static object BuildDisconnectedObject(Session session, string offlineDatabaseId, WrappedObjectType wrappedObjectType, object coreObject)
        {
            // A fresh factory with SyncOptions.None is built on every call, tied to the given
            // session and offline database, and the processor is looked up from it.
            SyncTypeProcessorFactory syncTypeProcessorFactory = new SyncTypeProcessorFactory(session, SyncOptions.None, offlineDatabaseId);
            ISyncTypeProcessor processor = syncTypeProcessorFactory.GetProcessor(wrappedObjectType);
            // The core object is passed in as object and the result comes back untyped, so the
            // caller must know which disconnected type the processor produces.
            return processor.BuildDisconnectedObject(null, coreObject);
        }
        public static DisconnectedObject BuildDisconnectedNote(Note note)
        {
            NoteSyncTypeProcessor proc = new NoteSyncTypeProcessor();
            return proc.BuildDisconnectedObject(null, note);
        }
        public static IEnumerable<DocumentKeyword> GetDisconnectedKeywordsFromDocument(Document doc)
        {
            return DocumentSyncTypeProcessor.GetDisconnectedKeywordsFromDocument(doc);
        }
    }
    sealed class SystemPropertiesSyncTypeProcessor : AbstractSyncTypeProcessor<Meldanix.Core.SystemProperties, Meldanix.Disconnected.Core.SystemProperties>
    {
        public SystemPropertiesSyncTypeProcessor()
            : base(Meldanix.Disconnected.Core.Sync.WrappedObjectType.SystemProperties)
        {
        }
        /// <summary>
        /// Returns true, the same answer given by the user, user group and form processors.
        /// </summary>
        public override bool ShouldBeCached
        {
            get { return true; }
        }

        /// <summary>
        /// The disconnected copy holds the session's data source (its key), the system's
        /// authentication method and whether it uses challenge logon.
        /// </summary>
        protected override Meldanix.Disconnected.Core.SystemProperties InnerBuildDisconnectedObject(Meldanix.Disconnected.Core.Sync.SyncQuery query, Meldanix.Core.SystemProperties systemProperties)
        {
            return new Meldanix.Disconnected.Core.SystemProperties()
            {
                Datasource = Session.DataSourceName,
                AuthenticationMethod = systemProperties.AuthenticationMethod,
                ChallengeLogon = systemProperties.ChallengeLogon
            };
        }
    }
}
