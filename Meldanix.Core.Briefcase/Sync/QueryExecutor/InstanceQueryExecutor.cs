/*
 * Streams instance objects from the sync queries, then handles each document id the factory
 * reports as left over from the existing items. Each such document is taken out of synchronization
 * for the offline database and a removal audit entry is saved. A disconnected action then tells
 * the offline side either to check the document in or to delete it from synchronization.
 */
using Meldanix.Core.Audit;
using Meldanix.Core.Disconnected;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Types;
using Meldanix.Core.Briefcase.Modules;

namespace Meldanix.Core.Briefcase.Sync.QueryExecutor
{
    internal class InstanceQueryExecutor : AbstractQueryExecutor
    {
        public InstanceQueryExecutor(Session session, SyncOptions options, string offlineDatabaseId, HashSet<IncrementSyncItem> existingItems)
            : base(session, options, offlineDatabaseId, existingItems)

        {
        }

        public override IEnumerable<DisconnectedObject> GetDisconnectedObjects(ElementList syncQueries)
        {
            foreach (DisconnectedObject o in GetDisconnectedObjectsRaw(syncQueries))
            {

                yield return o;
            }
            // Reached only when the caller enumerates past the last raw object; each id's removal
            // and audit happen as its action is pulled.
            foreach (long existingId in Factory.GetLeftOverExistingDocuments())
            {
                OfflineDocumentUtility.RemoveDocumentFromSynchronization(this.Factory.Session, existingId, this.Factory.OfflineDatabaseId);
                Document cachedDoc = Factory.GetCachedDocument(existingId);
                AuditBriefcaseFieldApplication audit = null;
                // Only the first query in the list supplies the field application for the audit;
                // if that query is missing or is not a SyncQuery, the audit is null.
                SyncQuery query = syncQueries.FirstOrDefault() as SyncQuery;
                if (query != null)
                {
                    FieldApplication fieldApplication = Factory.GetFieldApplication(query);
                    audit = new AuditBriefcaseFieldApplication(fieldApplication.ID, fieldApplication.Name);
                }

                BriefcaseDocumentRemovedFromOfflineLogItem log;


                // A document no longer in the cache is logged by id alone, otherwise by the cached
                // document.
                if (cachedDoc == null)
                {

                    log = new BriefcaseDocumentRemovedFromOfflineLogItem(this.Factory.Session, audit, existingId);
                }
                else
                {

                    log = new BriefcaseDocumentRemovedFromOfflineLogItem(this.Factory.Session, audit, cachedDoc);
                }
                log.Save();
                // If the document does not exist anymore, there is nothing to be checked in.
                DisconnectedAction dcAction = new DisconnectedAction();
                dcAction.RemoteDocumentID = existingId;
                // Documents that are not checked in are only removed from synchronization.
                if (cachedDoc == null || cachedDoc.Status != DocumentStatus.Checked_In)
                {
                    dcAction.DisconnectionActionType = DisconnectedAction.ActionType.DeleteFromSynchronization;
                }
                else
                {
                    dcAction.DisconnectionActionType = DisconnectedAction.ActionType.CheckIn;

                }
                yield return dcAction;
            }
        }

        protected override RemoteType RemoteType
        {
            get { return RemoteType.Onbase; }
        }
    }

}
