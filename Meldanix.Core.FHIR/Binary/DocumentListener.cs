/*
 * Removes FHIR metadata for a document when the core raises a delete event for it.
 * GetDocumentEventHandler hands out the static handler, which ignores every other event type.
 * Because the handler is static and has no injected services, it builds its own data source
 * provider and a session provider fixed to the event's session. It then asks PurgeDataAccess to
 * delete the FHIR metadata for the document's ID.
 */
using Meldanix.Common;
using Meldanix.Core.FHIR.DocumentReference.Data;
using Meldanix.Security;

namespace Meldanix.Core.FHIR.Binary
{
    internal class DocumentListener : IDocumentListener
    {
        #region methods

        public DocumentEventHandler GetDocumentEventHandler()
        {
            return DocumentEventHandler;
        }

        internal static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType,
            EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            // Only delete events are handled; every other event type returns at once without
            // touching the data source.
            if (eventType != EventManager.DocumentEventType.Delete)
            {
                return;
            }

            var dsProvider = new DataSourceProvider(session.DataSourceName);

            purgeFHIRMetadataData(
                new FHIREventlogProvider(new FHIRSessionProvider(session), dsProvider), dsProvider, document.ID);
        }

        private static void purgeFHIRMetadataData(IFHIREventlogProvider eventlogProvider, IDataSource dataSource, long documentID)
        {
            var purgeProvider = new PurgeDataAccess(eventlogProvider, dataSource);
            purgeProvider.DeleteFHIRMetadata(documentID);
        }

        #endregion methods

        #region classes

        /// <summary>
        /// Adapts the event's Session to ICoreSessionProvider so the eventlog provider can be built
        /// inside the static handler. GetSession always returns the session given at construction.
        /// </summary>
        private sealed class FHIRSessionProvider: ICoreSessionProvider
        {
            #region members

            private readonly Session _session;

            #endregion members

            #region constructors

            public FHIRSessionProvider(Session session)
            {
                Guard.VerifyArgumentNotNull(session, nameof(session));

                _session = session;
            }

            #endregion constructors

            #region methods

            public Session GetSession()
            {
                return _session;
            }

            #endregion methods
        }

        #endregion classes
    }
}
