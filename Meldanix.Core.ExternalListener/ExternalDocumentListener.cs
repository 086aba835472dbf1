/*
 * Turns document events into external event rows, with the shared work placed in
 * ExternalDocumentListenerBase. The base keeps one static cache per server mode, each holding
 * doc-type-to-URL mappings per data source. TryGetOrAddDocTypeUrlCollection fills that cache on
 * first use, under a lock, from the mode and mappings supplied by the given ExternalEventData.
 * ExternalDocumentListener uses plain ExternalEventData (PatientContext mode), drops Enterprise
 * URLs from the cached doc type, and calls PerformDocumentEvent, which decides per event type
 * whether to call InsertEventData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.ERS;
using static Meldanix.Core.EventManager;
using Meldanix.Core.ERS.Messaging;
using Meldanix.Core.ERS.Data;
using Meldanix.Data;

namespace Meldanix.Core.ExternalListener
{
    internal class ExternalDocumentListener :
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
            ExternalEventData data = new ExternalEventData(new DatabaseContext(dsname));

            ERSDocumentType ersdt = null;
            // The cache partition is chosen by data.ServerMode, so these entries stay apart from
            // those of listeners whose data reports another mode, such as MUMPS.
            DocTypeUrlsCollection coll = TryGetOrAddDocTypeUrlCollection(dsname, data);

            if (coll.Contains(document.DocumentTypeID))
            {
                ersdt = coll[document.DocumentTypeID];
            }

            if (ersdt?.Urls != null)
            {
                // This edits the cached list in place, so the removal persists for later events on
                // this data source.
                ersdt.Urls.RemoveAll(dt => dt.Mode == ERSServerMode.Enterprise);
            }

            PerformDocumentEvent(session, flags, eventType, properties, document, data, coll, ersdt);
        }
    }

    public abstract class ExternalDocumentListenerBase
    {
        protected const Int32 ReindexedFrom = 1 << 30;
        private static readonly object _sync = new object();
        /// <summary>
        /// The outer key is the server mode and the inner key is the lower-cased data source name;
        /// entries are built once and then reused for every later event.
        /// </summary>
        protected static Dictionary<ERSServerMode, DSDocTypeUrlsCollection> DTUrls { get; private set; } = new Dictionary<ERSServerMode, DSDocTypeUrlsCollection>();

        protected static DocTypeUrlsCollection TryGetOrAddDocTypeUrlCollection(string dsname, ExternalEventData data)
        {
            DocTypeUrlsCollection coll = null;

            // One lock covers both the dictionary get-or-add and the per-data-source
            // check-and-add, so concurrent first events cannot add the same key twice, which would
            // throw.
            lock (_sync)
            {
                DSDocTypeUrlsCollection ersDocTypes = GetOrAddDSDocTypeCollection(data.ServerMode);
                if (!ersDocTypes.Contains(dsname))
                {
                    coll = new DocTypeUrlsCollection { Datasource = dsname };
                    foreach (var item in data.GetDocTypeURLMappings())
                    {
                        coll.Add(item);
                    }
                    ersDocTypes.Add(coll);
                }
                else
                {
                    coll = ersDocTypes[dsname];
                }
            }

            return coll;
        }

        /// <summary>
        /// Unlike the EIS variant, shreds get no batch-record cleanup here; Create and Transform
        /// jump to the shared case by goto, and event types not listed write nothing.
        /// </summary>
        protected static void PerformDocumentEvent(Session session, DocumentEventFlags flags, DocumentEventType eventType, DocumentEventProperties properties, Document document, ExternalEventData data, DocTypeUrlsCollection coll, ERSDocumentType ersdt)
        {
            switch (eventType)
            {
                case DocumentEventType.Create:
                    goto case DocumentEventType.Delete;
                case DocumentEventType.Transform:
                    if (FlagUtility.IsFlagSet(flags, DocumentEventFlags.OverwriteExternalEvents))
                    {
                        if (properties.PreviousDocumentTypeID.HasValue)
                        {
                            if (coll.Contains(properties.PreviousDocumentTypeID.Value))
                            {
                                ERSDocumentType previous = coll[properties.PreviousDocumentTypeID.Value];
                                if (previous.Urls != null && previous.Urls.Count > 0)
                                {
                                    // Tags the row for the previous doc type; this enum value
                                    // equals the ReindexedFrom constant above (1 << 30).
                                    data.InsertEventData(session.User.ID, document.ID, properties.PreviousDocumentTypeID.Value, (Int64)eventType, (Int64)ERSSubActions.ReindexedFrom, previous, properties);
                                }
                            }
                        }
                    }
                    goto case DocumentEventType.Delete;
                case DocumentEventType.Shred:
                case DocumentEventType.Delete:
                case DocumentEventType.Store:
                case DocumentEventType.Update:
                case DocumentEventType.DocTypeChange:
                    // HS350843: URL Mappings exist
                    if (ersdt != null)
                    {
                        if (ersdt.Urls != null && ersdt.Urls.Count > 0)
                        {
                            // The current doc type row takes the event flags as its subaction; a
                            // null ersdt or an empty URL list writes nothing.
                            data.InsertEventData(session.User.ID, document.ID, document.DocumentTypeID, (Int64)eventType, (Int64)flags, ersdt, properties);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This is called only inside the lock in TryGetOrAddDocTypeUrlCollection, because
        /// Dictionary does not support concurrent writes.
        /// </summary>
        private static DSDocTypeUrlsCollection GetOrAddDSDocTypeCollection(ERSServerMode serverMode)
        {
            if (!DTUrls.ContainsKey(serverMode))
            {
                var dsDocTypeUrlsCollection = new DSDocTypeUrlsCollection();
                DTUrls.Add(serverMode, dsDocTypeUrlsCollection);
            }

            return DTUrls[serverMode];
        }
    }
}
