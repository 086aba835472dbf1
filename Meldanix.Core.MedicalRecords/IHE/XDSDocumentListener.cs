/*
 * Turns document events from a session into IHE XDS records: new or revised documents get pending
 * items queued for each mapped community, and deleted documents have their pending, orphaned and
 * repository records removed. GetDocumentEventHandler returns a delegate to DocumentEventHandler.
 * That method first drops events whose store options disable store handler calls, secondary
 * events, and bound workflow delete or route events. It then maps the event type to an item event
 * and to one of two paths. Both paths share one TransactionRoot built from the session, and the
 * date time provider is set to the session's data source before either path runs.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data;

namespace Meldanix.Core.MedicalRecords.IHE
{
    /// <summary>
    /// Listens to OnBase events for the IHE module
    /// </summary>
    internal class XDSDocumentListener : IDocumentListener
    {

        /// <summary>
        /// This is the entry point for the XDS module's document processing.  It's task is to handle some internal
        /// listeners to respond to IHE registered triggers to events
        /// </summary>
        public DocumentEventHandler GetDocumentEventHandler()
        {
            return new DocumentEventHandler(DocumentEventHandler);
        }

        
        
        internal static void DocumentEventHandler(Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties)
        {
            // These two flags choose the path, and an event sets at most one of them; any other
            // event type sets neither, so the handler only builds the root and returns.
            bool isPendingEvent = false;
            bool isDeleteEvent = false;
            
            // When properties is null this check is skipped and processing goes on.
            if(properties != null && properties.StoreDocumentOptions.HasFlag(StorageOptions.DisableStoreHandlerCalls))
            {
                return;
            }

            //We don't process any following events
            if (flags.IsFlagSet(EventManager.DocumentEventFlags.SecondaryEvent))
                return;

            if (flags.IsFlagSet(EventManager.DocumentEventFlags.BoundWorkflowDocumentWasDeleted))
                return;

            if (flags.IsFlagSet(EventManager.DocumentEventFlags.BoundWorkflowDocumentWasRouted))
                return;
                        
            // Indexed and imported documents both count as New and revisions as Replace; keyword
            // changes and deletes leave itemEvent as None.
            EventType itemEvent = EventType.None;
            switch (eventType)
            {
                case EventManager.DocumentEventType.DocumentIndexed:
                case EventManager.DocumentEventType.DocumentImport:
                    itemEvent = EventType.New;
                    isPendingEvent = true;
                    break;

                case EventManager.DocumentEventType.DocumentRevision:
                    itemEvent = EventType.Replace;
                    isPendingEvent = true;
                    break;

                case EventManager.DocumentEventType.KeywordValuesModified:
                    //Removing the pending modified event. This event was not working correctly and was causing problems.
                    break;

                case EventManager.DocumentEventType.DocumentDelete:
                    isDeleteEvent = true;
                    break;
                default:
                    //Do nothing
                    break;
            }

            TransactionRoot root = new TransactionRoot(new Data.DataAccessRoot(session));
            root.Transaction.UserID = session.User.ID;
            // This runs on every call before any record is inserted or deleted, so later date
            // lookups use this session's data source.
            DateTimeProvider.Initialize(new DataSourceDateTime(session.DataSourceName));

            
            if (isPendingEvent)
            {
                // Only mappings whose DefaultContentType is 0 are returned, looked up by the
                // document's type ID in the cached provider; an unmapped type gives an empty
                // sequence, so nothing is queued.
                IEnumerable<ItemTypeXIHECommunity> collDocumentTypes = ItemTypeXIHECommunity.GetDocumentTypesForRegistration(root.DataAccessRoot, document.DocumentTypeID);
                if (collDocumentTypes.Any())
                {
                    foreach (var itc in collDocumentTypes)
                    {
                        var community = IHECommunity.GetCommunityByID(root.DataAccessRoot, itc.CommunityID);
                        // XDR communities are skipped; for any other community, each rendition of
                        // the latest revision whose file type is in that community's mime type
                        // list gets one pending item. For example, two communities and two
                        // renditions with one matching file type give two items.
                        if (!community.IsXDRCommunity)
                        {
                            //We need to grab the endpoint id here
                            var endpoint = IHEEndPoint.GetEndpointByCommunityAndType(root.DataAccessRoot, itc.CommunityID,
                               IHEEndPointType.Registry);
                            var collRenditions = document.LatestRevision.Renditions;
                            IEnumerable<IMimeType> mimeTypes = IHEMimeType.GetMimeTypesByCommunityID(root.DataAccessRoot, community.ID);

                            foreach(var rend in collRenditions)
                            {
                                if (mimeTypes.Any(m => m.FileTypeID == rend.FileTypeID) && document != null)
                                {
                                    // A community with no registry endpoint stores endpoint ID 0
                                    // on the pending item.
                                    IHEPendingItem pi = new IHEPendingItem(document.ID, rend.FileTypeID, rend.RevisionID, itemEvent, IHEStatusType.NotStarted, itc.CommunityID, endpoint == null ? 0 : endpoint.ID);
                                    pi.Insert(root.DataAccessRoot);
                                }
                            }                            
                        }
                    }
                }
            }

            // Pending and orphaned items for the document are removed first. Then each repository
            // document has its entry soft-deleted and a purge logged.
            if (isDeleteEvent)
            {
                foreach (var itm in IHEPendingItem.FromDocumentID(root.DataAccessRoot, document.ID))
                {
                    IHEPendingItem.DeletePendingItem(root.DataAccessRoot, itm.ID);
                }

                foreach(var itm in IHEOrphanItem.FromDocumentID(root.DataAccessRoot, document.ID))
                {
                    IHEOrphanItem.DeleteByID(root.DataAccessRoot, itm.ID);
                }

                foreach (var itm in IHERepositoryDocument.FromDocumentID(root.DataAccessRoot, document.ID))
                {
                    var entry = itm.LoadDocumentEntry(root.DataAccessRoot);
                    
                    IHEDocumentEntry.SoftDelete(root.DataAccessRoot, entry.ID);
                    // This call takes the document's ID rather than the item's, and it repeats on
                    // each pass; the item and entry already loaded are still what gets logged.
                    IHERepositoryDocument.DeleteByDocumentID(root.DataAccessRoot, document.ID);

                    // Log each doc/rend deleted with a "Delete Operation"
                    IHEEventLog.LogDocumentPurge(root, itm, entry);
                }
            }
        }
    }
}
