/*
 * Handles document events for MUMPS-mode URLs and ties each event to the Meditech system the
 * document is released to. It shares the base listener's cache and event switch. First, when the
 * doc type has URLs and Meditech instance definitions exist, it resolves that system onto
 * MeditechExternalEventData, so the URL filter there can match each URL's ExtSystemNum without
 * another lookup. If no system resolves, the handler returns and writes nothing.
 */
using System;
using System.Linq;
using Meldanix.Core.ERS;
using static Meldanix.Core.EventManager;
using Meldanix.Core.ERS.Data;
using Meldanix.Data;
using Meldanix.Core.Meditech;
using Meldanix.Logging;

namespace Meldanix.Core.ExternalListener
{
    internal class MeditechExternalDocumentListener :
        ExternalDocumentListenerBase,
        IDocumentListener
    {
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler(DocumentEventHandler);
        }

        public static void DocumentEventHandler(Session session, Document document, DocumentEventType eventType, DocumentEventFlags flags, DocumentEventProperties properties)
        {
            var dsname = session.DataSourceName.ToLowerInvariant();
            // Because this data reports the MUMPS ServerMode, the listener gets its own cache
            // partition.
            MeditechExternalEventData data = new MeditechExternalEventData(new DatabaseContext(dsname));

            ERSDocumentType ersdt = null;
            DocTypeUrlsCollection coll = TryGetOrAddDocTypeUrlCollection(dsname, data);

            if (coll.Contains(document.DocumentTypeID))
            {
                ersdt = coll[document.DocumentTypeID];
            }

            if (ersdt?.Urls != null)
            {
                MeditechSystemData msd = new MeditechSystemData(session);

                // Without instance definitions, MeditechSystem stays null, and
                // CanInsertUrlXExternalEvent then declines every URL link.
                if (msd.InstanceDefinitionsExist())
                {
                    // HS356340: Assign here to avoid roundtrip of every single external event.
                    data.MeditechSystem = msd.GetReleaseToMeditechSystemForDocument(document);

                    if (data.MeditechSystem == null)
                    {
                        // HS349449: For indexed documents, properties will be null so skip print log message. 
                        if (properties != null)
                        {
                            ErrorViewerWriter.WriteMessage(
                                string
                                    .Format("External events will not be generated as document with document # {0} could not resolve Meditech System in multi Meditech system environment",
                                        document.ID));
                        }

                        // Returning here skips PerformDocumentEvent entirely, including any
                        // transform row for the previous doc type.
                        return;
                    }
                }
            }

            PerformDocumentEvent(session, flags, eventType, properties, document, data, coll, ersdt);
        }
    }
}
