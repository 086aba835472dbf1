using Meldanix.Core.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Core.Briefcase.Sync.Wrapper;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.Sync.Actions;
using BriefcaseFolio = Meldanix.Disconnected.Core.Briefcase.FolioDataObject;
using SchemaFolio = FenteLor.folio;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    /// <summary>
    /// A Synchronization Type Processor for the <see cref="Folio"/> type.
    /// </summary>
    internal sealed class FolioSyncTypeProcessor : AbstractSyncTypeProcessor<Folio, BriefcaseFolio>
    {
        /// <summary>
        /// Creates a new instance of the <see cref="FolioSyncTypeProcessor"/> class.
        /// </summary>
        public FolioSyncTypeProcessor() : 
            base(WrappedObjectType.Folio)
        {
        }

        /// <inheritdoc />
        public override bool ShouldBeCached => true;


        /// <inheritdoc />
        protected override BriefcaseFolio InnerBuildDisconnectedObject(SyncQuery query, Folio folioObj)
        {
            SchemaFolio folio = folioObj.CloneData();
            return new BriefcaseFolio
            {
                RemoteID = folioObj.ID,
                Name = folio.folioname,
                RemoteIconID = folioObj.IconID,
                UserID = folioObj.UserID,
                IsSystemFolio = folioObj.IsSystemFolio,
                IsWorkflowQueueFolio = folioObj.IsWorkflowQueueFolio,
                IsSynchronizeOnLogin = folioObj.SynchronizeOnLogin,
                IsSynchronizeOnLogoff = folioObj.SynchronizeOnLogoff,
                ShouldGroupDocumentsByDocumentType = folioObj.GroupDocumentsByDocumentType,
                RemoteType = Meldanix.Disconnected.Core.RemoteType.Unity
            };
        }

        /// <inheritdoc />
        protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, Folio item)
        {
            // A null folio yields no dependencies at all.
            if (item is null)
            {
                yield break;
            }

            if (item.IsWorkflowQueueFolio)
            {
                // The queue is looked up only for workflow queue folios; a missing queue sends
                // nothing.
                Meldanix.Workflow.IQueue queue = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>().GetQueue(Session, item.QueueID);
                if (queue != null)
                {
                    // Fields the offline queue does not use are zeroed or emptied; both local and
                    // remote image numbers get the same server image IDs.
                    Meldanix.Disconnected.Core.Data.QueueDataObject obj = new Meldanix.Disconnected.Core.Data.QueueDataObject
                    {
                        statenum = queue.ID,
                        statename = queue.NameLocalized,
                        statedesc = string.Empty,
                        statehelp = queue.HelpText,
                        validactionflags = 0,
                        bitmapnum = queue.SmallImageID,
                        Remotebitmapnum = queue.SmallImageID,
                        iconnum = queue.LargeImageID,
                        Remoteiconnum = queue.LargeImageID,
                        queuetype = 0,
                        defsystemwork = 0,
                        defuserwork = 0,
                        scope = queue.LifeCycleID,
                        flags = queue.Flags,
                        foldertypenum = 0,
                        templatenum = 0,
                        cqnum = queue.DefaultFilterID,
                        loadbalancingwork = 0,
                        obrefresh = queue.RefreshRate,
                        requiredrole = 0,
                        flags2 = queue.Flags2,
                        keynum = queue.LoadBalanceAssignedToKeywordTypeID,
                        wftimerservername = string.Empty
                    };

                    yield return obj;
                }
            }

            // An icon ID of 0 means the folio has no icon, so no icon document is fetched.
            if (item.IconID != 0)
            {
                Document doc = Factory.GetCachedDocument(item.IconID);
                foreach (var obj in Utility.GetIconDocumentInfo(doc, Session, Factory))
                {
                    yield return obj;
                }
            }

            // UserGroups need to be sent over first, otherwise a Document could be subscribed
            // to before any of its relevant User Groups.
            foreach (var ug in item.UserGroups)
            {
                // Each user group is yielded before its link row so the link never refers to a
                // group not yet sent.
                yield return ug;
                yield return new Meldanix.Disconnected.Core.FolioUserGroup
                {
                    RemoteFolioID = item.ID,
                    UserGroupID = ug.ID
                };
            }

            FieldApplication fapp = Factory.GetFieldApplication(query);
            foreach (var doc in item.Documents)
            {
                // Only documents that pass the check are audited and sent. The document type and
                // folio link are sent for those and for documents kept offline unchanged.
                if (CanSyncDocument(fapp, doc))
                {
                    AuditBriefcaseFieldApplication fieldApplicationAudit = null;
                    if (fapp != null)
                    {
                        // The audit entry carries no field application when the query resolves to
                        // none.
                        fieldApplicationAudit = new AuditBriefcaseFieldApplication(fapp.ID, fapp.Name);
                    }
                    BriefcaseDocumentTakenOfflineLogItem auditItem = new BriefcaseDocumentTakenOfflineLogItem(Session, fieldApplicationAudit, doc);
                    // The audit entry is saved as the document is yielded, so it is written only
                    // when enumeration reaches this point.
                    auditItem.Save();

                    yield return doc;
                }
                // A document that fails the check stays offline only when it was offline before
                // and passed the field application's filters (it is then no left-over document);
                // any other is not offline after the sync, so it gets no link.
                else if (Factory.GetLeftOverExistingDocuments().Contains(doc.ID) || Factory.FindDocumentExists(doc.ID) == null)
                {
                    continue;
                }

                yield return new ObjectWrapper(doc.DocumentType, ObjectWrapper.WrapperOptions.AsInstance);
                yield return new Meldanix.Disconnected.Core.FolioDocument
                {
                    RemoteFolioID = item.ID,
                    RemoteDocumentID = doc.ID
                };
            }
        }

        /// <inheritdoc />
        protected override IEnumerable<Folio> InnerExecuteQuery(SyncQuery query)
        {
            // Get all the Unity folios for the user
            IEnumerable<Folio> allFolios = Folio.GetFoliosForUser(Session, Session.User.ID);

            System.Predicate<Folio> predicate;
            // Negative query IDs select groups of folios; any other value selects the single folio
            // with that ID, yielding nothing if the user has no such folio.
            switch (query.Id)
            {
                // Get all the folios with Synchronize On Logoff turned on
                case -3:
                    predicate = (f) => f.SynchronizeOnLogoff;
                    break;

                // Get all the folios with Synchronize On Login turned on
                case -2:
                    predicate = (f) => f.SynchronizeOnLogin;
                    break;

                // Get all the folios
                case -1:
                    predicate = (f) => true;
                    break;

                // Get only the requested folio
                default:
                    predicate = (f) => f.ID == query.Id;
                    break;
            }

            foreach(Folio folio in allFolios)
            {
                if (predicate(folio))
                {
                    yield return folio;
                }
            }
        }
    }
}
