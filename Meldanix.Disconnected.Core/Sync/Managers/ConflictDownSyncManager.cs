using System;
using System.Collections.Generic;
using System.Reflection;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.Sync.Conflict;

using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
    /// <summary>
    /// Synchronizes items down when resolving conflicts is required.
    /// </summary>
    internal sealed class ConflictDownSyncManager : DownSyncManager
    {
        #region Methods
        /// <summary>
        /// DocumentItems holds downloaded items for documents this field application knows, keyed
        /// by local document id, until GatherChanges compares them.
        /// </summary>
        public ConflictDownSyncManager(SynchronizationManagerOptions options, ServiceConnection sc) : base(sc)
        {
            DocumentItems = new Dictionary<long, List<IWithDocumentID>>();
            Options = options;
        }
        private SynchronizationManagerOptions Options { get; set; }
        private Dictionary<long, List<IWithDocumentID>> DocumentItems { get; set; }
        /// <summary>
        /// Neither sequence may be null. existingQueries is enumerated here, which runs any
        /// deferred local query behind it.
        /// </summary>
        public void Download(IEnumerable<SyncQuery> syncQueries, IEnumerable<IncrementSyncItem> existingQueries, SyncOptions options)
        {
            var syncQueryList = new ElementList("SyncQuery");
            foreach (var query in syncQueries)
            {
                syncQueryList.Add(query);
            }

            var existingQueryList = new ElementList("IncrementSyncItem");
            foreach (var item in existingQueries)
            {
                existingQueryList.Add(item);
            }

            var response = InitializeQuery(syncQueryList, existingQueryList, options);
            PerformDownload(response.Item1, response.Item2);
        }

        /// <summary>
        /// Iterator: nothing runs until it is enumerated, and it must follow Download, which fills
        /// DocumentItems. Every key must resolve to a local document.
        /// </summary>
        public IEnumerable<IDocumentChange> GatherChanges()
        {
            foreach (var pair in DocumentItems)
            {
                var localDoc = OnBaseDataContext.Current.GetByID<DocumentDataObject>(pair.Key);
                localDoc.ResolveLocalID();
                var documentChangeList = DocumentComparison.Load(localDoc, pair.Value).Compare();
                foreach (var c in documentChangeList)
                {
                    // Options are applied to each change before the caller sees it.
                    c.ApplyOptions(Options);
                    yield return c;
                }
            }
        }

        private Tuple<string, string> InitializeQuery(ElementList syncQueryElements, ElementList existingQueryList, SyncOptions options)
        {
            var q = SyncUtility.CreateRequest(ServiceConnection, "SYNCHRONIZATION", "DownSync", "ConflictSyncQuery");
            q.AddParameter("existingSyncQueries", existingQueryList);
            q.AddParameter("syncedItems", syncQueryElements);
            // The SyncOptions flags are sent as their long value.
            q.AddParameter("syncOptions", (long)options);
            q.AddParameter("localInstanceId", OnBaseGlobalDataContext.GetOfflineDatabaseId());

            Response r = SyncUtility.Execute(ServiceConnection, q);

            var queryToken = Convert.ToString(r["queryToken"]);
            var fileToken = Convert.ToString(r["fileToken"]);

            return new Tuple<string, string>(queryToken, fileToken);
        }



        /// <summary>
        /// Stores the <see cref="DisconnectedObject"/> in the client database.
        /// </summary>
        /// <param name="disconnectedObject">The object to store.</param>
        protected override void StoreDisconnectedObject(DisconnectedObject disconnectedObject)
        {
            // Items with no document id, with no local document, or whose document this
            // application does not know are stored directly. Only items of known documents are
            // held back for comparison.
            _logger.Write(disconnectedObject);

            // This is to get around auto syncing issues... If the conflict search is
            // happening prior to this Field App Entry looking at these docs, then the conflicts
            // finding is returning erroneous sync conflicts that haven't been opened yet. This is due
            // to stale data in the Conflict Manager tables.
            IWithDocumentID documentItem = disconnectedObject as IWithDocumentID;
            if (documentItem != null)
            {
                long localDocumentId = RemoteObjectResolver.GetLocalIdFromRemoteId<DocumentDataObject>(documentItem.RemoteDocumentID);
                // 0 means there is no local copy of the document, so no conflict is possible and
                // the item is stored as new.
                if (localDocumentId == 0)
                {
                    this.SyncObjectSaver.Store(disconnectedObject);
                    return;
                }

                var applicationDoesKnowOfThisDocument = ReferenceRecord.DoesTheCurrentFieldApplicationKnowAboutThisDocument.Invoke(OnBaseDataContext.Current, localDocumentId);
                if (applicationDoesKnowOfThisDocument)
                {
                    // Held items are not passed to SyncObjectSaver. They reach GatherChanges
                    // through DocumentItems instead.
                    disconnectedObject.Resolve();

                    List<IWithDocumentID> documentItems;
                    if (!DocumentItems.TryGetValue(localDocumentId, out documentItems))
                    {
                        documentItems = new List<IWithDocumentID>();
                        DocumentItems.Add(localDocumentId, documentItems);
                    }
                    
                    documentItems.Add(documentItem);
                    return;
                }

                // if this application doesn't know about this document, these changes are going to get removed when we sync down.
                // no sense of storing them here when the IMR Plugin is going to throw them away.
                this.SyncObjectSaver.Store(disconnectedObject);
                return;
            }
            
            // remove the object and continue enumeration.
            this.SyncObjectSaver.Store(disconnectedObject);
        }


        #region OnBaseDataContext Reflection stuff
        private static MethodInfo _persistMethodInfo =
            typeof(OnBaseDataContext).GetMethod("PersistUnchanged");
        #endregion
        #endregion
    }
}
