/*
 * Reads and changes briefcase folio data in the offline database, always through the current data
 * context. Folio rows become core folio objects whose boolean settings are packed into a flags
 * value, and folio contents are read either as document IDs or as document objects. A workflow
 * queue is found as the folio whose encrypted name matches the queue ID, and the queue lookups
 * then reuse the folio queries with that folio ID. Adding and removing items stage changes on the
 * context and submit them in one step.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Linq;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Briefcase;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Disconnected.Core.Data
{
    internal sealed class FolioDataAccess : IFolioDataAccess
    {
        /// <summary>
        /// Compiled once and shared by every call. Each call passes in the context and folio ID,
        /// and the call yields the document IDs linked to that folio.
        /// </summary>
        private static readonly Func<DataContexts.OnBaseDataContext, long, IEnumerable<long>> QueryForFolioItems =
            CompiledQuery.Compile<DataContexts.OnBaseDataContext, long, IEnumerable<long>>(
                (context, folioID) => context.FolioDocuments.Where(fd => fd.FolioID == folioID)
                    .Select(fd => fd.DocumentID));

        /// <summary>
        /// Joins each folio-document link to the document whose LocalID matches its DocumentID, so
        /// a folio's full document records come back instead of bare IDs.
        /// </summary>
        private static readonly Func<DataContexts.OnBaseDataContext, long, IEnumerable<Obsolete.DocumentDataObject>>
            QueryForFolioDocuments =
                CompiledQuery.Compile<DataContexts.OnBaseDataContext, long, IEnumerable<Obsolete.DocumentDataObject>>(
                    (context, folioID) =>
                        from fd in context.FolioDocuments
                        where fd.FolioID == folioID
                        from d in context.Documents
                        where d.LocalID == fd.DocumentID
                        select d
                );

        #region IFolioDataAccess Members

        /// <summary>
        /// Returns null when no folio row has this ID.
        /// </summary>
        public folio GetFolioDataByID(long id)
        {
            folio retValue = null;

            var obj = DataContexts.OnBaseDataContext.Current.GetByID<Briefcase.FolioDataObject>(id);

            if (null != obj)
            {
                retValue = ConvertToCoreDataObject(obj);
            }

            return retValue;
        }

        public IEnumerable<folio> GetFolioDataByUser(long userID)
        {
            // since we're an offline database, with only one user, the UserID field has no bearing
            // on the query needed below
            return DataContexts.OnBaseDataContext.Current.Folios.Select(ConvertToCoreDataObject);
        }

        /// <summary>
        /// Copies the identity fields directly and turns the five boolean columns into bits of
        /// flags.
        /// </summary>
        internal static folio ConvertToCoreDataObject(Briefcase.FolioDataObject dataObject)
        {
            var coreFolioData = new folio
            {
                folionum = dataObject.LocalID,
                folioname = dataObject.Name,
                iconnum = dataObject.IconID,
                usernum = dataObject.UserID,                
            };
            // SetFlag returns the updated value rather than changing flags in place, so each
            // result is assigned back before the next flag is applied.
            coreFolioData.flags = coreFolioData.flags.SetFlag(FolioFlags.SynchronizeOnLogin, dataObject.IsSynchronizeOnLogin);
            coreFolioData.flags = coreFolioData.flags.SetFlag(FolioFlags.SynchronizeOnLogoff, dataObject.IsSynchronizeOnLogoff);
            coreFolioData.flags = coreFolioData.flags.SetFlag(FolioFlags.SystemFolio, dataObject.IsSystemFolio);
            coreFolioData.flags = coreFolioData.flags.SetFlag(FolioFlags.WorkflowQueueFolio, dataObject.IsWorkflowQueueFolio);
            coreFolioData.flags = coreFolioData.flags.SetFlag(FolioFlags.GroupDocumentsByType, dataObject.ShouldGroupDocumentsByDocumentType);
            return coreFolioData;
        }

        public IEnumerable<long> GetItemNumsForFolio(long folioID)
        {
            return QueryForFolioItems(DataContexts.OnBaseDataContext.Current, folioID);
        }

        public IEnumerable<long> GetItemNumsForWorkflowQueue(long workflowQueueID)
        {
            var context = DataContexts.OnBaseDataContext.Current;
            // If no folio matches the queue, folioID is 0 and the item query runs with that value.
            var folioID = FindFolioViaWorkflowQueue(context, workflowQueueID);

            return QueryForFolioItems(context, folioID);
        }

        public string GetWorkflowQueueName(long workflowQueueID)
        {
            var queueName =
                DataContexts.OnBaseDataContext.Current.lcstate.Where(queue => queue.statenum == workflowQueueID)
                    .Select(queue => queue.statename)
                    .SingleOrDefault();
            // A queue ID with no matching state yields an empty string rather than null. More than
            // one match makes SingleOrDefault throw.
            return queueName ?? string.Empty;
        }

        public long GetWorkflowQueueIcon(long workflowQueueID)
        {
            var queueIcon =
                DataContexts.OnBaseDataContext.Current.lcstate.Where(queue => queue.statenum == workflowQueueID)
                    .Select(queue => queue.iconnum)
                    .SingleOrDefault();
            // With no matching state, SingleOrDefault gives the default value of the icon column.
            return queueIcon;
        }

        public IEnumerable<Meldanix.IUserGroup> GetWorkflowQueueUserGroups(long workflowQueueID)
        {
            var context = DataContexts.OnBaseDataContext.Current;
            var folioID = FindFolioViaWorkflowQueue(context, workflowQueueID);

            return GetUserGroupsForFolio(folioID);
        }

        public IEnumerable<Meldanix.IDocument> GetWorkflowQueueDocuments(long workflowQueueID)
        {
            var context = DataContexts.OnBaseDataContext.Current;
            var folioID = FindFolioViaWorkflowQueue(context, workflowQueueID);

            // Each document record is wrapped in a Document only as the sequence is enumerated.
            return QueryForFolioDocuments(context, folioID).Select(ddo => { return new Document(ddo); });
        }

        public IEnumerable<folio> GetAllFolioData()
        {
            // Passing the method group makes Select bind to the in-memory LINQ overload, so every
            // folio row is loaded and converted as the result is enumerated.
            return DataContexts.OnBaseDataContext.Current.Folios.Select(ConvertToCoreDataObject);
        }

        public IEnumerable<Meldanix.IUserGroup> GetUserGroupsForFolio(long id)
        {
            // Stays empty when the folio is not found or is not a system folio.
            IEnumerable<IUserGroup> groups = Enumerable.Empty<UserGroup>();
            var folio = Meldanix.Common.Core.Briefcase.Folio.FromID(DisconnectedSession.Current, id);

            if (null != folio)
            {
                // Only system folios get their groups from the folio-to-user-group link table.
                if (folio.IsSystemFolio)
                {
                    groups =
                        from fug in DataContexts.OnBaseDataContext.Current.FolioUserGroups
                        where fug.FolioID == id
                        from ug in DataContexts.OnBaseDataContext.Current.UserGroups
                        where ug.LocalID == fug.UserGroupID
                        select ug;
                }
            }
            return groups;
        }

        public void AddItem(long folionum, long itemnum)
        {
            var fd = new FolioDocument(folionum, itemnum);
            // The folio-document link and the document's reference record are both staged as new
            // and written together by the single SubmitChanges at the end.
            DataContexts.OnBaseDataContext.Current.Persist(fd, RecordStatus.New);

            // The reference record is built from the document being added, so that document must
            // already be in the local database.
            var document = DataContexts.OnBaseDataContext.Current.GetByID<Obsolete.DocumentDataObject>(itemnum);
            var associatedRecord = document.CreateReferenceRecord();
            associatedRecord.FieldAppID = 4L;
            DataContexts.OnBaseDataContext.Current.Persist(associatedRecord, RecordStatus.New);

            DataContexts.OnBaseDataContext.Current.SubmitChanges();
        }

        public void RemoveItem(long folionum, long itemnum)
        {
            // Both filters apply, so only links of this document in this folio are deleted.
            // Duplicate links are all removed, and when nothing matches, nothing is deleted.
            var removes = DataContexts.OnBaseDataContext.Current.FolioDocuments
                .Where(fd => fd.FolioID == folionum)
                .Where(fd => fd.DocumentID == itemnum);
            DataContexts.OnBaseDataContext.Current.DeleteAll(removes);
            DataContexts.OnBaseDataContext.Current.SubmitChanges();
        }

        public void SetFolioUserGroups(long folionum, IEnumerable<Meldanix.IUserGroup> usergroups)
        {
            throw new NotImplementedException("Setting user groups for folios is not supported while offline.");
        }

        public void Save(folio data)
        {
            throw new NotImplementedException("Modification of folio settings is not supported while offline.");
        }

        #endregion

        #region Private Utilities

        private static long FindFolioViaWorkflowQueue(DataContexts.OnBaseDataContext context, long workflowQueueID)
        {
            // workflow queues are stored as Folios
            var markedWorkflowQueueID =
                workflowQueueID.ToString(System.Globalization.CultureInfo.InvariantCulture);
            var encryptedName = Meldanix.Disconnected.Core.EncryptionManager.Instance.Encrypt(markedWorkflowQueueID);
            // Queue folios are found by comparing encrypted text, so the plain ID is never
            // compared with the stored name.
            var query = context.Folios.Where(fdo => fdo.EncryptedName == encryptedName).Select(fdo => fdo.LocalID);

            long folioID = 0;
            try
            {
                // With no match this returns 0. With more than one match SingleOrDefault throws,
                // and the catch logs the error and keeps 0.
                folioID = query.SingleOrDefault();
            }
            catch (Exception ex)
            {
                DiagnosticsLogger.WriteErrorMessage(
                    "There were multiple entries found for a folio associated with Workflow Queue ID={0}.",
                    workflowQueueID);
                DiagnosticsLogger.WriteError(ex);
            }

            // 0 means no single folio was found for the queue, and callers pass it on as the folio
            // ID.
            return folioID;
        }

        #endregion
    }
}
