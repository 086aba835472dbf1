/*
 * Hands out queued IHE pending items to workers and tracks their status in the ihependingitem
 * table through prebuilt static queries run on one shared DatabaseContext. GetNextPendingItem
 * picks the lowest-numbered Pending row for a community, skipping unreachable endpoints when any
 * are given. It claims the row with a conditional update and then deletes matching duplicates, all
 * on one sustained connection. A claimed item moves to InProgress. From there
 * SetIHEPendingItemStatus sets a final status, ResetPendingItemWithNewRevision returns it to
 * Pending, and GetOldItemsInProgress finds rows whose last change is older than HOURS_UNTIL_RESET.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Capture.XMLImport;

namespace Meldanix.Core.MedicalRecords.IHE.Data
{
    /// <summary>
    /// Address all interactions with the IHE_Pending_Item table and related Pending_Item rows.
    /// </summary>
    class IHEPendingItemDataAccess : IPendingItemDataAccess
    {
        public IHEPendingItemDataAccess(DatabaseContext context)
        {
            _databaseContext = context;
        }

        #region private methods
        // Check the status of the row we have for the current pending item
        // update it to being worked on and verify that we successfully were able to update that row by confirming there was only 1 row affected
        private bool canProcessPendingItem(IHEPendingItem pendingItem)
        {
            // The log line is written before the update runs, so it appears even when the claim
            // fails.
            IHEWriter.WriteDebug($"The status of pending item with ID: {pendingItem.ID} in community with ID: {pendingItem.CommunityID} has been updated to: {IHEStatusType.InProgress}.");

            DateTime serverTime = DateTimeProvider.Instance.DataSourceTime;

            // Values bind in placeholder order: serverTime to LASTMODIFIEDDATE, then community and
            // ID; the status values are constants in the query. Because the update also requires
            // STATUS to be Pending, it acts as an optimistic lock. If two workers both read row 42
            // as Pending, the first update affects 1 row and the second affects 0, since the
            // status is already InProgress.
            long rowsAffected = _databaseContext.Execute(_lockPendingItemInProgress, serverTime, pendingItem.CommunityID, pendingItem.ID);

            IHEWriter.WriteDebug($"Updated the status of {rowsAffected} pending item rows with ID: {pendingItem.ID} in community: {pendingItem.CommunityID} to: {IHEStatusType.InProgress}.");
            // Exactly one affected row means this caller owns the item; only then is the in-memory
            // copy brought in line with the database.
            if (rowsAffected == 1L)
            {
                pendingItem.Status = IHEStatusType.InProgress;
                pendingItem.LastModifiedDate = serverTime;
                return true;
            }
            return false;
        }

        // Retrieve the next IHEPendingItem using a query with InClauses to safely include unreachableEndpointIDs, chunked into groups
        private AggregateDataObject getNextIHEPendingItemWithGoodEndpoint(long communityID, IEnumerable<long> unreachableEndpointIDs)
        {
            AggregateDataObject nextPendingItem = null;
            // With no unreachable endpoints the NOT IN query would get an empty value list, so the
            // plain query is used instead.
            if(unreachableEndpointIDs.Any())
            {
                var unreachableIDGroups = unreachableEndpointIDs.Slice().AsInClauseList();
                // One query runs per ID group, and the first group that yields a row ends the
                // search; null is returned when every group comes back empty.
                foreach (var idGroup in unreachableIDGroups)
                {
                    nextPendingItem = _databaseContext.Execute(_getNextihePendingItemWithGoodEndpointQuery, communityID, idGroup).FirstOrDefault();
                    if (nextPendingItem != null)
                        return nextPendingItem;
                }        
            }
            else
                nextPendingItem = _databaseContext.Execute(_getNextihePendingItemQuery, communityID).FirstOrDefault();
            return nextPendingItem;
        }
        #endregion
        public IHEPendingItem GetNextPendingItem(long communityID, IEnumerable<long> unreachableEndpointIDs)
        {
            // Keeps one connection open across the select, the claim update and the duplicate
            // deletes.
            using (_databaseContext.ObtainSustainedConnection())
            {
                AggregateDataObject ado = getNextIHEPendingItemWithGoodEndpoint(communityID, unreachableEndpointIDs);

                if (ado == null)
                {
                    // Null means either that nothing is Pending for this community or that another
                    // caller claimed the row first.
                    return null;
                }

                IHEPendingItem pendingItem = new IHEPendingItem(ado.GetDataObject<ihependingitem>());

                if (!canProcessPendingItem(pendingItem))
                {
                    return null;
                }

                // Notify Change & Hold need to happen for all pending items with the same document, not just one at a time
                // Delete any other IHEPendingItems with the same itemnum, FiletypeID, and Revision#
                // Can't expect DB notify or changes to occur before this method gets called again, due to the FK to pending_item.
                var duplicatesToDelete = _databaseContext.Execute(_getAllMatchingPendingItems,
                        pendingItem.ID, pendingItem.DocumentID,
                        pendingItem.FileTypeID, pendingItem.RevisionID,
                        pendingItem.EventType, pendingItem.CommunityID, pendingItem.EndPointID)
                    .ToList();

                // The duplicates query already leaves out the claimed item's ID. The claimed row
                // is appended here and then skipped by ID, so only the duplicates are deleted.
                if(duplicatesToDelete.Any())
                {
                    duplicatesToDelete.Add(ado);
                    // delete all of these by ID b/c there will be at least one we're not deleting and it's possible they are of different types
                    foreach(var nextIhePendingItem in duplicatesToDelete.Select(duplicateAdo => new IHEPendingItem(duplicateAdo.GetDataObject<ihependingitem>()))
                        .Except((p) => p.ID.Equals(pendingItem.ID)))
                    {
                        DeletePendingItem(nextIhePendingItem.ID);
                    }
                }

                // The item returned is already InProgress, both in the database and in memory.
                return pendingItem;
            }
        }
        public IHEPendingItem GetPendingItem(long ID)
        {

            {
                // Matches on IHEPENDINGITEMNUM alone, with no community filter; returns null when
                // no row has that ID.
                AggregateDataObject ado = _databaseContext.Execute(_getIhePendingItemQuery, ID).FirstOrDefault();
                if (ado != null)
                {
                    return new IHEPendingItem(ado.GetDataObject<ihependingitem>());
                }
                return null;
            }
        }
        public IEnumerable<IHEPendingItem> FromDocumentID(long documentID)
        {

            {
                // Matches ITEMNUM, so the item's document ID, across all communities and statuses;
                // the results are copied into a list.
                var result = _databaseContext.Execute(_getIhePendingItemsForDocumentIDQuery, documentID);
                List<IHEPendingItem> pendingItemList = new List<IHEPendingItem>();
                IEnumerable<IHEPendingItem> resultsToAdd =
                    from ado in result
                    select new IHEPendingItem(ado.GetDataObject<ihependingitem>());

                pendingItemList.AddRange(resultsToAdd);
                return pendingItemList;
            }
        }

        public void DeletePendingItem(long ID)
        {
            _databaseContext.Execute(_deletePendingItem, ID);
        }

        public void SetIHEPendingItemStatus(long pendingItemID, long communityID, IHEStatusType status)
        {
            DateTime serverTime = DateTimeProvider.Instance.DataSourceTime;
            // Values bind in order: status, server time, community, item ID. Unlike the claim
            // update, this one does not check the current status.
            _databaseContext.Execute(_setIHEPendingItemStatusAndLastModifiedDate, status, serverTime, communityID, pendingItemID);
            IHEWriter.WriteDebug($"The pending item with ID: {pendingItemID} in community with ID: {communityID} has been updated. Status: {status}. Last modified: {serverTime}");
        }

        public IEnumerable<IHEPendingItem> GetOldItemsInProgress(long communityID)
        {
            {
                // The query returns every non-Pending row, not only InProgress ones, and the age
                // check is done in memory. For example, a row last modified at 10:00 qualifies at
                // 11:05, because 11:00 is earlier than 11:05. The server time is read again for
                // each row as AddRange enumerates.
                var result = _databaseContext.Execute(_getProgressItemsQuery, communityID);
                List<IHEPendingItem> pendingItemList = new List<IHEPendingItem>();
                IEnumerable<IHEPendingItem> resultsToAdd =
                    from ado in result
                    select new IHEPendingItem(ado.GetDataObject<ihependingitem>())
                    into p
                    where p.LastModifiedDate.AddHours(HOURS_UNTIL_RESET).CompareTo(DateTimeProvider.Instance.DataSourceTime) < 0
                        select p;

                pendingItemList.AddRange(resultsToAdd);
                return pendingItemList;
            }
        }

        public void InsertPendingItem(IHEPendingItem pendingItem)
        {
            // Inserts the underlying data object carried by the item.
            _databaseContext.Insert(pendingItem.PendingItem);
        }

        public void ResetPendingItemWithNewRevision(long revisionID, long communityID, long pendingItemID)
        {

            {
                // Values bind in order: new revision, community, item ID. Status goes back to
                // Pending, so GetNextPendingItem can pick the item up again.
                _databaseContext.Execute(_resetPendingItemWithNewRevision, revisionID, communityID, pendingItemID);
            }
        }

        #region private fields
        /// <summary>
        /// Ordering by IHEPENDINGITEMNUM ascending makes FirstOrDefault return the oldest queued
        /// row.
        /// </summary>
        private static readonly IQuery _getNextihePendingItemQuery = Select.From<ihependingitem>()
                .Where.Column(ihependingitem.Columns.STATUS).Equals.ConstantValue(IHEStatusType.Pending)
                .And.Column(ihependingitem.Columns.IHECOMMUNITYNUM).Equals.Value
                .OrderAscendingBy.Column(ihependingitem.Columns.IHEPENDINGITEMNUM)
                .EndQuery;

        /// <summary>
        /// The one value-list placeholder receives one group of unreachable endpoint IDs per
        /// execution, and MAXROWCOUNT limits each run to one row.
        /// </summary>
        private static readonly IQuery _getNextihePendingItemWithGoodEndpointQuery = Select.From<ihependingitem>()
                .Where.Column(ihependingitem.Columns.STATUS).Equals.ConstantValue(IHEStatusType.Pending)
                .And.Column(ihependingitem.Columns.IHECOMMUNITYNUM).Equals.Value
                .And.Column(ihependingitem.Columns.IHEENDPOINTNUM).NotIn.Values
                .And.MAXROWCOUNT(1)
                .OrderAscendingBy.Column(ihependingitem.Columns.IHEPENDINGITEMNUM)
                .EndQuery;

        /// <summary>
        /// Parameters are bound in the order GetNextPendingItem passes them. Rows that are
        /// InProgress or Success are excluded, so items being worked on or already finished are
        /// never deleted as duplicates.
        /// </summary>
        private static readonly IQuery _getAllMatchingPendingItems = Select.From<ihependingitem>()
                .Where.Column(ihependingitem.Columns.IHEPENDINGITEMNUM).NotEquals.Value
                .And.Column(ihependingitem.Columns.ITEMNUM).Equals.Value
                .And.Column(ihependingitem.Columns.FILETYPENUM).Equals.Value
                .And.Column(ihependingitem.Columns.DOCREVNUM).Equals.Value
                .And.Column(ihependingitem.Columns.EVENTTYPE).Equals.Value
                .And.Column(ihependingitem.Columns.STATUS).NotEquals.ConstantValue(IHEStatusType.InProgress)
                .And.Column(ihependingitem.Columns.STATUS).NotEquals.ConstantValue(IHEStatusType.Success)
                .And.Column(ihependingitem.Columns.IHECOMMUNITYNUM).Equals.Value
                .And.Column(ihependingitem.Columns.IHEENDPOINTNUM).Equals.Value
                .EndQuery;

        private static readonly IQuery _getIhePendingItemQuery = Select.From<ihependingitem>()
                  .Where.Column(ihependingitem.Columns.IHEPENDINGITEMNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Selects every status except Pending; the one-hour age filter is applied by the caller.
        /// </summary>
        private static readonly IQuery _getProgressItemsQuery = Select.From<ihependingitem>()
                .Where.Column(ihependingitem.Columns.IHECOMMUNITYNUM).Equals.Value
                .And.Column(ihependingitem.Columns.STATUS).NotEquals.ConstantValue(IHEStatusType.Pending)
                .EndQuery;

        private static readonly IQuery _getIhePendingItemsForDocumentIDQuery = Select.From<ihependingitem>()
                .Where.Column(ihependingitem.Columns.ITEMNUM).Equals.Value
                .EndQuery;

        private static readonly IModifierQuery _deletePendingItem = Delete<ihependingitem>.Where.Column(ihependingitem.Columns.IHEPENDINGITEMNUM).Equals.Value
                .EndQuery;

        private static readonly IModifierQuery _setIHEPendingItemStatusAndLastModifiedDate = Update<ihependingitem>.Set
                .Column(ihependingitem.Columns.STATUS).Equals.Value
                .Column(ihependingitem.Columns.LASTMODIFIEDDATE).Equals.Value
            .Where.Column(ihependingitem.Columns.IHECOMMUNITYNUM).Equals.Value
                .And.Column(ihependingitem.Columns.IHEPENDINGITEMNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// The extra Pending condition inside the scope is what lets only one claimant affect the
        /// row.
        /// </summary>
        private static readonly IModifierQuery _lockPendingItemInProgress = Update<ihependingitem>.Set
                .Column(ihependingitem.Columns.STATUS).Equals.ConstantValue(IHEStatusType.InProgress)
                .Column(ihependingitem.Columns.LASTMODIFIEDDATE).Equals.Value
            .Where.Column(ihependingitem.Columns.IHECOMMUNITYNUM).Equals.Value
                .And.Column(ihependingitem.Columns.IHEPENDINGITEMNUM).Equals.Value
                .And.BeginScope.Column(ihependingitem.Columns.STATUS).Equals.ConstantValue(IHEStatusType.Pending)
                .EndScope
                .EndQuery;

        private static readonly IModifierQuery _resetPendingItemWithNewRevision = Update<ihependingitem>.Set
                .Column(ihependingitem.Columns.DOCREVNUM).Equals.Value
                .Column(ihependingitem.Columns.STATUS).Equals.ConstantValue(IHEStatusType.Pending)
            .Where.Column(ihependingitem.Columns.IHECOMMUNITYNUM).Equals.Value
                .And.Column(ihependingitem.Columns.IHEPENDINGITEMNUM).Equals.Value
                .EndQuery;
        private readonly DatabaseContext _databaseContext;
        /// <summary>
        /// Age in hours after which a non-Pending row is returned by GetOldItemsInProgress.
        /// </summary>
        private const int HOURS_UNTIL_RESET = 1;
        #endregion
    }
}
