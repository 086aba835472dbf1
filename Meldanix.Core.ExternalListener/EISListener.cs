/*
 * Turns document events into external event rows for Enterprise-mode URLs of a data source.
 * DocumentEventHandler loads the doc-type-to-URL mappings once per data source into a static cache
 * guarded by a lock. It then looks up the document's type, strips every non-Enterprise URL from
 * that cached entry, and hands everything to PerformDocumentEvent. PerformDocumentEvent decides
 * which event types produce rows, adds a reindexed-from row for transforms that overwrite external
 * events, and clears batch-indexing records for shredded batch documents. The row writing itself
 * is done by ExternalEventData.InsertEventData.
 */
using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.ERS;
using static Meldanix.Core.EventManager;
using Meldanix.Core.ERS.Data;
using Meldanix.Data;
using Meldanix.Core.License;
using Meldanix.Core.Data;

namespace Meldanix.Core.ExternalListener
{
    public class EISListener : IDocumentListener
    {
        private static readonly object _sync = new object();
        /// <summary>
        /// Cache of doc-type URL mappings per lower-cased data source name, shared by all
        /// instances; it is filled on the first event for a data source, and this code has no path
        /// that reloads it.
        /// </summary>
        private static DSDocTypeUrlsCollection _dturls = new DSDocTypeUrlsCollection();
        private const Int32 ReindexedFrom = 1 << 30;

        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler(DocumentEventHandler);
        }

        public static void DocumentEventHandler(Session session, Document document, DocumentEventType eventType, DocumentEventFlags flags, DocumentEventProperties properties)
        {
            // Lower-casing keeps the cache key consistent, since a string-keyed KeyedCollection
            // compares keys case-sensitively by default.
            var dsname = session.DataSourceName.ToLowerInvariant();
            ExternalEventData data = new EISExternalEventData(new DatabaseContext(dsname), LicenseManager.GetLicenseManager(dsname));
            ERSDocumentType ersdt = null;
            DocTypeUrlsCollection coll = null;
            // The lock makes check-and-add one step, so two concurrent first events for the same
            // data source cannot both add; the second Add would throw on the duplicate key.
            lock (_sync)
            {
                if (!_dturls.Contains(dsname))
                {
                    coll = new DocTypeUrlsCollection { Datasource = dsname };
                    foreach (var item in data.GetDocTypeURLMappings())
                    {
                        coll.Add(item);
                    }
                    _dturls.Add(coll);
                }
                else
                {
                    coll = _dturls[dsname];
                }
            }
            // A document type with no mapping leaves ersdt null, so PerformDocumentEvent can write
            // at most the reindexed-from row for a transform and do the batch cleanup.
            if (coll.Contains(document.DocumentTypeID))
            {
                ersdt = coll[document.DocumentTypeID];
            }

            if (ersdt?.Urls != null)
            {
                // RemoveAll edits the list held in the shared cache, so the non-Enterprise URLs
                // stay removed for every later event on this data source.
                ersdt.Urls.RemoveAll(dt => dt.Mode != ERSServerMode.Enterprise);
            }

            PerformDocumentEvent(session, flags, eventType, properties, document, data, coll, ersdt);
        }

        protected static void PerformDocumentEvent(Session session, DocumentEventFlags flags, DocumentEventType eventType, DocumentEventProperties properties, Document document, ExternalEventData data, DocTypeUrlsCollection coll, ERSDocumentType ersdt)
        {
            // Create, Store, Update, Shred, Delete and Transform all reach the DocTypeChange block
            // through fall-through or goto. There, one insert call for the current doc type is
            // made when it has URLs. Event types not listed write nothing.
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
                                    // Records the transform against the previous doc type with
                                    // subaction ReindexedFrom (1 << 30 = 1073741824) instead of
                                    // the event flags; the current doc type is then handled by the
                                    // shared insert below.
                                    data.InsertEventData(session.User.ID, document.ID, properties.PreviousDocumentTypeID.Value, (Int64)eventType, ReindexedFrom, previous, properties);
                                }
                            }
                        }
                    }
                    goto case DocumentEventType.Delete;
                case DocumentEventType.Store:
                case DocumentEventType.Update:
                case DocumentEventType.Shred:
                case DocumentEventType.Delete:
                    // Only shreds of documents with a positive BatchID clear the batch EIS record;
                    // Create and Transform also pass through here by goto but fail the Shred test.
                    if (eventType == DocumentEventType.Shred && document.BatchID > 0)
                    {
                        //The document was deleted on a Batch Indexing document
                        var bdda = new BatchDocumentDataAccess(session);
                        bdda.RemoveDocumentEISRecord(document.ID);
                    }
                    //goto as these branches all treat external events the same way
                    goto case DocumentEventType.DocTypeChange;
                case DocumentEventType.DocTypeChange:
                    // URL Mappings exist
                    if (ersdt != null)
                    {
                        if (ersdt.Urls != null && ersdt.Urls.Count > 0)
                        {
                            // The subaction here is the raw event flags, unlike the transform row
                            // above.
                            data.InsertEventData(session.User.ID, document.ID, document.DocumentTypeID, (Int64)eventType, (Int64)flags, ersdt, properties);
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
