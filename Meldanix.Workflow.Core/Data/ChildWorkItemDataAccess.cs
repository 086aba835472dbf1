/*
 * Records and reads parent–child work item batches across three tables. workitemparent holds one
 * row per parent batch, keyed by wfchildbatchnum. workitemparentxchild holds one row per child in
 * that batch, with its completion status. workitemlc carries the parent's ChildrenInProgress flag.
 * AssociateChildWorkItems creates a batch, adds its child rows and sets the flag; the status
 * methods move child rows out of InProgress; RemoveChildItemsInProgressFlagFromParentItem clears
 * the flag; DeleteParentChildAssociations removes a batch. Several methods first resolve a parent
 * to its batch number through GetBatchIdForParentItem, where 0 means the parent has no batch. The
 * class has no instance fields: queries are static and shared, and each method gets its database
 * context from the datasource name it is given.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.ChildWorkItems;
using Meldanix.Workflow.Core.ChildWorkItems;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Workflow.Core.Data
{
    /// <summary>
    /// Registered for dependency injection as a transient IChildWorkItemDataAccess.
    /// NewDatabaseContext and GetDatabaseTime are inherited from DataAccessBase. Creation and
    /// completion times written here come from GetDatabaseTime for the datasource rather than the
    /// local clock. A new child row's completion time starts as BelviZaEmptyTime.Value.
    /// </summary>
    [ExcludeFromUnitTestCodeCoverage("We cannot abstract away Meldanix.Data")]
    [DependencyInjected(ServiceLifetime.Transient, typeof(IChildWorkItemDataAccess))]
    internal class ChildWorkItemDataAccess : DataAccessBase, IChildWorkItemDataAccess
    {
        #region Queries

        /// <summary>
        /// Selects only the batch number of the parent row matching the parent's ID, class and work
        /// item type, in that parameter order. GetBatchIdForParentItem keeps the first row
        /// returned.
        /// </summary>
        private static readonly IQuery _getBatchIdForParentItemQuery = Select
            .Columns( workitemparent.Columns.WFCHILDBATCHNUM )
            .From<workitemparent>()
            .Where
                .Column( workitemparent.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparent.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparent.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns every child row of one batch, whatever its completion status. GetChildWorkItems
        /// uses it when the requested status is Any.
        /// </summary>
        private static readonly IQuery _getAllChildrenForParentItemQuery = Select
            .From<workitemparentxchild>()
            .Where
                .Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the child rows of one batch that have a single completion status. Parameters
        /// bind in order: batch number, then the status cast to long.
        /// </summary>
        private static readonly IQuery _getChildrenForParentItemQuery = Select
            .From<workitemparentxchild>()
            .Where
                .Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
            .And.Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads the whole workitemparent row for a parent identity; used by
        /// GetParentInfoForWorkItem.
        /// </summary>
        private static readonly IQuery _getParentInfoQuery = Select
            .From<workitemparent>()
            .Where
                .Column( workitemparent.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparent.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparent.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Finds the parent row of the batch a child belongs to by joining on wfchildbatchnum and
        /// filtering on the child's identity. The query has no ordering clause, so if a child sits
        /// in several batches it yields several rows and callers take whichever comes first.
        /// </summary>
        private static readonly IQuery _getParentForChildItemQuery = Select
            .From<workitemparent>()
            .InnerJoin<workitemparentxchild>()
            .On.Column( workitemparent.Columns.WFCHILDBATCHNUM)
                .Equals.Column( workitemparentxchild.Columns.WFCHILDBATCHNUM )
            .Where
                .Column( workitemparentxchild.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the child row for a given batch number and child identity.
        /// SetChildWorkItemAsComplete and UpdateChildWorkItemStatus read it to check the current
        /// status before writing.
        /// </summary>
        private static readonly IQuery _getParentChildBatch = Select
            .From<workitemparentxchild>()
            .Where
                .Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the child rows of one batch filtered by completion status; the batch number
        /// binds first, then the status.
        /// </summary>
        private static readonly IQuery _getParentChildByBatchAndStatus = Select
            .From<workitemparentxchild>()
            .Where
                .Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Joins the parent and child tables and requires both identities to match, so a child is
        /// found only within the batch of that specific parent. Parameters are the three parent
        /// values followed by the three child values.
        /// </summary>
        private static readonly IQuery _getChildItemQuery = Select
            .Columns( workitemparentxchild.Columns.All, workitemparent.Columns.All )
            .From<workitemparent>()
            .InnerJoin<workitemparentxchild>()
                .On.Column( workitemparent.Columns.WFCHILDBATCHNUM )
                    .Equals.Column( workitemparentxchild.Columns.WFCHILDBATCHNUM )
            .Where
                .Column( workitemparent.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparent.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparent.Columns.WFCONTENTTYPE ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters child items by id, class, type, and complete status. Does not filter by lifecycle.
        /// </summary>
        public static IQuery _getChildItemAnyParentQuery = Select
            .From<workitemparentxchild>()
            .Where
                .Column( workitemparentxchild.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.WFCONTENTTYPE ).Equals.Value
                .And.Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Matches child rows by child identity, child life cycle and completion status, across any
        /// batch. LCNUM on a child row is the ChildLifeCycleID stored when AssociateChildWorkItems
        /// created it.
        /// </summary>
        public static IQuery _getChildInLifeCycleQuery = Select
            .From<workitemparentxchild>()
            .Where
                .Column( workitemparentxchild.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.WFCONTENTTYPE ).Equals.Value
                .And.Column( workitemparentxchild.Columns.LCNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
            .EndQuery;



        /// <summary>
        /// Counts parent rows for a parent identity. The count comes back as an aggregate keyed by
        /// the CONTENTNUM column, which IsParentAssociatedWithChildren reads back with GetSqlCount.
        /// </summary>
        private static readonly IQuery _getWorkitemParentCount = Select
            .Columns( FunctionExtensions.SQLCountOf( workitemparent.Columns.CONTENTNUM ) )
            .From<workitemparent>()
            .Where
                .Column( workitemparent.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparent.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparent.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every child row carrying the given batch number.
        /// </summary>
        private static readonly IModifierQuery<workitemparentxchild> _deleteParentChildAssociationBatch = Delete<workitemparentxchild>
            .Where.Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the parent row for the given batch number.
        /// </summary>
        private static readonly IModifierQuery<workitemparent> _deleteWorkitemParentBatch = Delete<workitemparent>
            .Where.Column( workitemparent.Columns.WFCHILDBATCHNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads the parent's workitemlc row in one life cycle, in any queue.
        /// AssociateChildWorkItems uses it before setting the flag.
        /// </summary>
        private static readonly IQuery _getWorkItemInLC = Select
            .From<workitemlc>()
            .Where
                .Column( workitemlc.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemlc.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemlc.Columns.WFCONTENTTYPE ).Equals.Value
                .And.Column( workitemlc.Columns.LCNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Writes flags to the item's workitemlc rows in one life cycle. The new flags value binds
        /// first, then the four Where values: ID, class, type, life cycle.
        /// </summary>
        private static readonly IModifierQuery<workitemlc> _updateFlagsOnWorkItemInLC = Update<workitemlc>
            .Set.Column( workitemlc.Columns.FLAGS ).Equals.Value
            .Where
                .Column( workitemlc.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemlc.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemlc.Columns.WFCONTENTTYPE ).Equals.Value
                .And.Column( workitemlc.Columns.LCNUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same lookup as the life cycle query, but also pinned to one queue through STATENUM; the
        /// queue binds last.
        /// </summary>
        private static readonly IQuery _getWorkItemInLCandQueue = Select
            .From<workitemlc>()
            .Where
                .Column( workitemlc.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemlc.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemlc.Columns.WFCONTENTTYPE ).Equals.Value
                .And.Column( workitemlc.Columns.LCNUM ).Equals.Value
                .And.Column( workitemlc.Columns.STATENUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Flag update narrowed to one queue as well as one life cycle. The flags value binds
        /// first, then five Where values.
        /// </summary>
        private static readonly IModifierQuery<workitemlc> _updateFlagsOnWorkItemInLCandQueue = Update<workitemlc>
            .Set.Column( workitemlc.Columns.FLAGS ).Equals.Value
            .Where.Column( workitemlc.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemlc.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemlc.Columns.WFCONTENTTYPE ).Equals.Value
                .And.Column( workitemlc.Columns.LCNUM ).Equals.Value
                .And.Column( workitemlc.Columns.STATENUM ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Records full completion of one child: completion life cycle, queue, action, status, time
        /// and user. These are followed by the batch number and the three child identity values, in
        /// that order.
        /// </summary>
        private static readonly IModifierQuery<workitemparentxchild> _updateParentChild_6 = Update<workitemparentxchild>
            .Set.Column( workitemparentxchild.Columns.LCNUMCOMPLETE ).Equals.Value
                .Column( workitemparentxchild.Columns.STATENUMCOMPLETE ).Equals.Value
                .Column( workitemparentxchild.Columns.ACTIONNUMCOMPLETE ).Equals.Value
                .Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
                .Column( workitemparentxchild.Columns.COMPLETEDATETIME ).Equals.Value
                .Column( workitemparentxchild.Columns.USERNUM ).Equals.Value
            .Where
                .Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        /// <summary>
        /// Updates one child's status, time, user and action. The completion life cycle and queue
        /// columns are left untouched. Parameters run status, time, user, action, then batch and
        /// child identity.
        /// </summary>
        private static readonly IModifierQuery<workitemparentxchild> _updateParentChild_4 = Update<workitemparentxchild>
            .Set.Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
                .Column( workitemparentxchild.Columns.COMPLETEDATETIME ).Equals.Value
                .Column( workitemparentxchild.Columns.USERNUM ).Equals.Value
                .Column( workitemparentxchild.Columns.ACTIONNUMCOMPLETE ).Equals.Value
            .Where
                .Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.CONTENTCLASSNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.WFCONTENTTYPE ).Equals.Value
            .EndQuery;

        //this is used for auto complete, when an item is being completed all the but one child items
        private static readonly IModifierQuery<workitemparentxchild> _updateAllChildItemsByBatchAndStatus = Update<workitemparentxchild>
            .Set.Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
                .Column( workitemparentxchild.Columns.COMPLETEDATETIME ).Equals.Value
                .Column( workitemparentxchild.Columns.USERNUM ).Equals.Value
                .Column( workitemparentxchild.Columns.ACTIONNUMCOMPLETE ).Equals.Value
            .Where
                .Column( workitemparentxchild.Columns.WFCHILDBATCHNUM ).Equals.Value
                .And.Column( workitemparentxchild.Columns.COMPLETESTATUS ).Equals.Value
            .EndQuery;

        #endregion Queries

        /// <summary>
        /// Nothing is initialised; every method works from the datasource argument passed to it.
        /// </summary>
        public ChildWorkItemDataAccess()
        {
        }

        public bool IsParentAssociatedWithChildren( string datasource, IWorkItem parentItem )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( parentItem, nameof( parentItem ) );

            // The count query yields one aggregate row. For example, one parent row for this
            // identity gives a count of 1, and the method returns true.
            AggregateDataObject result = NewDatabaseContext( datasource ).Execute( _getWorkitemParentCount, parentItem.ID, parentItem.ClassID, (long)parentItem.WorkItemType )
                .FirstOrDefault();

            // A missing aggregate row is treated the same as a count of zero.
            if( result != null )
            {
                return result.GetSqlCount( workitemparent.Columns.CONTENTNUM ).Value > 0;
            }

            return false;
        }

        /// <summary>
        /// Returns the parent's batch number, or 0 when no parent row exists.
        /// DeleteParentChildAssociations and GetChildWorkItems treat 0 as "no batch" and stop
        /// there. The method opens its own context via NewDatabaseContext rather than sharing the
        /// caller's.
        /// </summary>
        public long GetBatchIdForParentItem( string datasource, WorkItemID parentItemId )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );

            var result = NewDatabaseContext( datasource ).Execute( _getBatchIdForParentItemQuery, parentItemId.ID, parentItemId.ClassID, (long)parentItemId.WorkItemType )
                .FirstOrDefault();

            // The null-conditional covers the empty result, so both no row and a row without a
            // parent object fall through to 0.
            var parentItem = result?.GetDataObject<workitemparent>();

            if( parentItem is null )
            {
                return 0;
            }

            return parentItem.wfchildbatchnum;
        }

        /// <summary>
        /// Builds a WorkItemID from the item's type, ID and class, in that constructor order, and
        /// defers to the ID overload.
        /// </summary>
        public void DeleteParentChildAssociations( string datasource, IWorkItem parentItem )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( parentItem, nameof( parentItem ) );

            DeleteParentChildAssociations( datasource, new WorkItemID( parentItem.WorkItemType, parentItem.ID, parentItem.ClassID ) );
        }

        public void DeleteParentChildAssociations( string datasource, WorkItemID parentItemId )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );

            // A result of 0 means the parent has no batch (never associated, or already deleted),
            // so there is nothing to remove.
            long result = GetBatchIdForParentItem( datasource, parentItemId );

            if( result == 0 )
            {
                return;
            }

            DeleteParentChildAssociations( datasource, result );
        }

        /// <summary>
        /// Deletes by batch number. 0 is ignored, matching the value GetBatchIdForParentItem
        /// returns for a parent without a batch.
        /// </summary>
        public void DeleteParentChildAssociations( string datasource, long batchId )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.DoNotVerify( batchId );

            if( batchId == 0 )
            {
                return;
            }

            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            // Child rows are deleted before the parent row of the same batch, both through the
            // same context.
            databaseContext.Execute( _deleteParentChildAssociationBatch, batchId );
            databaseContext.Execute( _deleteWorkitemParentBatch, batchId );
        }

        /// <summary>
        /// Creates a new batch for the parent. It inserts one workitemparent row, then one
        /// workitemparentxchild row per child starting InProgress, then sets ChildrenInProgress on
        /// the parent's workitemlc row in the parent life cycle. No existing batch is looked up
        /// first. A second call for the same parent adds another parent row, and
        /// GetBatchIdForParentItem then returns whichever row its query yields first.
        /// </summary>
        public void AssociateChildWorkItems( string datasource, IWorkItem parentItem, IEnumerable<IWorkItem> childItemList, long userID, AssociateChildWorkItemsSettings settings )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( childItemList, nameof( childItemList ) );
            Guard.DoNotVerify( userID );
            Guard.VerifyArgumentNotNull( parentItem, nameof( parentItem ) );
            Guard.VerifyArgumentNotNull( settings, nameof( settings ) );

            // An empty list is rejected before anything is written, so this method never creates a
            // batch without children.
            if( !childItemList.Any() )
            {
                throw new Exception( "No children were specified to associate to the parent item" );
            }

            // childItemList is enumerated by Any, by Count for initialchildcount, and again by the
            // foreach. For example, three children store initialchildcount 3. None of the updates
            // in this class change that value later.
            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            // Create the chilld batch parent item
            workitemparent parentChildBatch = new workitemparent
                                 {
                                     contentnum = parentItem.ID,
                                     contentclassnum = parentItem.ClassID,
                                     wfcontenttype = (long)parentItem.WorkItemType,
                                     createddatetime = GetDatabaseTime( datasource ),
                                     usernum = userID,
                                     lcnum = settings.ParentLifeCycleID,
                                     statenum = settings.ParentQueueID,
                                     statenumto = settings.ParentCompletionQueueID,
                                     actionnum = settings.CreateActionID,
                                     initialchildcount = childItemList.Count(),
                                     flags = 0
                                 };

            // The parent row must be inserted first. wfchildbatchnum is not set in its
            // initializer, and each child row below copies parentChildBatch.wfchildbatchnum after
            // this insert.
            databaseContext.Insert( parentChildBatch, false );

            // Create the Child relationships
            foreach( IWorkItem childWorkItem in childItemList )
            {
                // Each child starts InProgress, with its completion life cycle, queue and action
                // zeroed. The status methods later only change rows that are still InProgress.
                workitemparentxchild workitemparentxchild = new workitemparentxchild
                                             {
                                                 wfchildbatchnum = parentChildBatch.wfchildbatchnum,
                                                 contentnum = childWorkItem.ID,
                                                 contentclassnum = childWorkItem.ClassID,
                                                 wfcontenttype = (long)childWorkItem.WorkItemType,
                                                 usernum = userID,
                                                 lcnum = settings.ChildLifeCycleID,
                                                 statenum = settings.ChildQueueID,
                                                 lcnumcomplete = 0,
                                                 statenumcomplete = 0,
                                                 actionnumcomplete = 0,
                                                 completestatus = (long)ChildWorkItemCompleteStatus.InProgress,
                                                 completedatetime = BelviZaEmptyTime.Value,
                                                 flags = 0
                                             };

                // Children are inserted one at a time in list order. Nothing here removes
                // duplicates, so a child listed twice gets two rows in the batch.
                databaseContext.Insert( workitemparentxchild, false );
            }

            //update parent item in LC for children in progress flag...
            workitemlc parentItemInLC = databaseContext.Execute( _getWorkItemInLC, parentItem.ID, parentItem.ClassID, (long)parentItem.WorkItemType, settings.ParentLifeCycleID )
                                                                  .FirstOrDefault()?.GetDataObject<workitemlc>();

            // If the parent has no workitemlc row in ParentLifeCycleID, the batch still exists but
            // no flag is set. DoesParentItemHaveIncompleteChildren then reports false for it.
            if( parentItemInLC != null )
            {
                // The new value is computed from the flags just read. It is written back keyed by
                // the parent identity and ParentLifeCycleID.
                parentItemInLC.flags = parentItemInLC.flags.SetFlag( WorkItemlcFlags.ChildrenInProgress, true );
                databaseContext.Execute( _updateFlagsOnWorkItemInLC, parentItemInLC.flags, parentItem.ID, parentItem.ClassID, (long)parentItem.WorkItemType, settings.ParentLifeCycleID );
            }
        }

        /// <summary>
        /// Clears ChildrenInProgress and returns true only when the parent's row in the given life
        /// cycle and queue had the flag set. It returns false, writing nothing, when the row is
        /// missing or the flag is already clear.
        /// </summary>
        public bool RemoveChildItemsInProgressFlagFromParentItem( string datasource, IParentWorkItemInfo parentItemInfo )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( parentItemInfo, nameof( parentItemInfo ) );

            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            workitemlc parentItemInLC = databaseContext.Execute( _getWorkItemInLCandQueue,
                                                                parentItemInfo.ID.ID,
                                                                parentItemInfo.ID.ClassID,
                                                                (long)parentItemInfo.ID.WorkItemType, 
                                                                parentItemInfo.LifeCycleID, 
                                                                parentItemInfo.QueueID )
                                                                  .FirstOrDefault()?.GetDataObject<workitemlc>();

            if( parentItemInLC == null )
            {
                return false;
            }

            if( parentItemInLC.flags.IsFlagSet( WorkItemlcFlags.ChildrenInProgress ) )
            {
                parentItemInLC.flags = parentItemInLC.flags.SetFlag( WorkItemlcFlags.ChildrenInProgress, false );
                // The row is located by life cycle and queue, but the write uses the
                // life-cycle-only update. Its key is the identity plus LifeCycleID, without
                // QueueID.
                databaseContext.Execute( _updateFlagsOnWorkItemInLC, parentItemInLC.flags, parentItemInfo.ID.ID, parentItemInfo.ID.ClassID, (long)parentItemInfo.ID.WorkItemType, parentItemInfo.LifeCycleID );

                return true;
            }

            return false;
        }

        /// <summary>
        /// Answers from the ChildrenInProgress flag alone and never reads workitemparentxchild. The
        /// result reflects what AssociateChildWorkItems and
        /// RemoveChildItemsInProgressFlagFromParentItem last wrote, not the statuses of individual
        /// child rows. A parent outside the given life cycle and queue yields false.
        /// </summary>
        public bool DoesParentItemHaveIncompleteChildren( string datasource, IParentWorkItemInfo parentItemInfo )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( parentItemInfo, nameof( parentItemInfo ) );

            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            workitemlc parentItemInLC = databaseContext.Execute( _getWorkItemInLCandQueue,
                                                                parentItemInfo.ID.ID,
                                                                parentItemInfo.ID.ClassID,
                                                                (long)parentItemInfo.ID.WorkItemType,
                                                                parentItemInfo.LifeCycleID,
                                                                parentItemInfo.QueueID )
                                                                  .FirstOrDefault()?.GetDataObject<workitemlc>();

            if( parentItemInLC == null )
            {
                // the workitem is not in the specified LC/Queue
                return false;
            }

            if( parentItemInLC.flags.IsFlagSet( WorkItemlcFlags.ChildrenInProgress ) )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Marks one child Complete within the parent's batch. It records the settings' life cycle,
        /// queue and action as where the child completed, plus the database time and user.
        /// </summary>
        public void SetChildWorkItemAsComplete( string datasource, WorkItemID parentItemId, WorkItemID childItemId, long userID, SetCompleteChildWorkItemsSettings settings )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.DoNotVerify( userID );
            Guard.VerifyArgumentNotNull( settings, nameof( settings ) );

            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            // There is no early return on 0. The lookup then runs with batch number 0, and the
            // update only happens if that lookup finds an InProgress row.
            long batchID = GetBatchIdForParentItem( datasource, parentItemId );

            workitemparentxchild childStatusItem = databaseContext.Execute( _getParentChildBatch, batchID, 
                                                                            childItemId.ID, 
                                                                            childItemId.ClassID, 
                                                                            (long)childItemId.WorkItemType ).FirstOrDefault()?.GetDataObject<workitemparentxchild>();

            // Only update if it is currently In Progress, we don't want to update if it currently Complete
            if( childStatusItem != null && childStatusItem.completestatus == (long)ChildWorkItemCompleteStatus.InProgress )
            {
                // Arguments follow the _updateParentChild_6 placeholders: six Set values, then the
                // batch number and the three child identity values.
                databaseContext.Execute( _updateParentChild_6, settings.LifeCycleID, 
                                                              settings.QueueID, 
                                                              settings.ActionID, 
                                                              (long)ChildWorkItemCompleteStatus.Complete, 
                                                              GetDatabaseTime( datasource ), 
                                                              userID, 
                                                              batchID, 
                                                              childItemId.ID, 
                                                              childItemId.ClassID, 
                                                              (long)childItemId.WorkItemType );
            }
        }

        /// <summary>
        /// Moves one InProgress child to the given status, storing action 0 and leaving the
        /// completion life cycle and queue as they are. Whatever status is passed is written,
        /// InProgress included. Rows already in another status are left unchanged.
        /// </summary>
        public void UpdateChildWorkItemStatus( string datasource, WorkItemID parentItemId, WorkItemID childItemId, long userID, ChildWorkItemCompleteStatus status )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.DoNotVerify( userID );

            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            long batchID = GetBatchIdForParentItem( datasource, parentItemId );

            workitemparentxchild childStatusItem = databaseContext.Execute( _getParentChildBatch, batchID, 
                                                                            childItemId.ID, 
                                                                            childItemId.ClassID, 
                                                                            (long)childItemId.WorkItemType ).FirstOrDefault()?.GetDataObject<workitemparentxchild>();

            // Only update if it is currently In Progress, we don't want to update if it currently Complete
            if( childStatusItem != null && childStatusItem.completestatus == (long)ChildWorkItemCompleteStatus.InProgress )
            {
                // Arguments match _updateParentChild_4: status, time, user, action 0, then batch
                // number and child identity.
                databaseContext.Execute( _updateParentChild_4, (long)status, 
                                                              GetDatabaseTime( datasource ), 
                                                              userID, 
                                                              0, 
                                                              batchID, 
                                                              childItemId.ID, 
                                                              childItemId.ClassID, 
                                                              (long)childItemId.WorkItemType );
            }
        }

        /// <summary>
        /// One statement moves every InProgress child of the parent's batch to AutoComplete with
        /// action 0, stamped with the database time and the user. Children already Complete, or in
        /// any other status, keep it.
        /// </summary>
        public void SetAllChildItemsAsParentAutoComplete( string datasource, WorkItemID parentItemId, long userID )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.DoNotVerify( userID );

            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            // There is no check for 0 here. A parent without a batch leads to an update keyed on
            // batch number 0.
            long batchID = GetBatchIdForParentItem( datasource, parentItemId );

            // Only update those that are In Progress, we don't want to update those that are Complete
            databaseContext.Execute( _updateAllChildItemsByBatchAndStatus, (long)ChildWorkItemCompleteStatus.AutoComplete,
                                                                            GetDatabaseTime( datasource ),
                                                                            userID,
                                                                            0,
                                                                            batchID, 
                                                                            (long)ChildWorkItemCompleteStatus.InProgress );
        }

        /// <summary>
        /// Builds a WorkItemID from the item and defers to the ID overload.
        /// </summary>
        public IReadOnlyList<IChildWorkItemInfo> GetChildWorkItems( string datasource, IWorkItem parentItem, ChildWorkItemCompleteStatus childStatus )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( parentItem, nameof( parentItem ) );

            return GetChildWorkItems( datasource, new WorkItemID( parentItem.WorkItemType, parentItem.ID, parentItem.ClassID ), childStatus );
        }

        /// <summary>
        /// Returns an empty list, never null, when the parent has no batch.
        /// ChildWorkItemCompleteStatus.Any selects the unfiltered query. Any other value filters
        /// child rows by that status cast to long, for example only InProgress rows.
        /// </summary>
        public IReadOnlyList<IChildWorkItemInfo> GetChildWorkItems( string datasource, WorkItemID parentItemId, ChildWorkItemCompleteStatus childStatus )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );

            var childWorkItems = new List<ChildWorkItemInfo>();

            DatabaseContext databaseContext = NewDatabaseContext( datasource );

            long batchID = GetBatchIdForParentItem( datasource, parentItemId );

            if( batchID > 0 )
            {
                IEnumerable<AggregateDataObject> result;
                if( childStatus == ChildWorkItemCompleteStatus.Any )
                {
                    result = databaseContext.Execute( _getAllChildrenForParentItemQuery, batchID );
                }
                else
                {
                    result = databaseContext.Execute( _getChildrenForParentItemQuery, batchID, (long)childStatus );
                }

                // Each row's workitemparentxchild is wrapped in a ChildWorkItemInfo, in the order
                // the query returns them; the query has no ordering clause.
                foreach( AggregateDataObject item in result )
                {
                    workitemparentxchild childItem = item.GetDataObject<workitemparentxchild>();
                    childWorkItems.Add( new ChildWorkItemInfo( childItem ) );
                }
            }

            // List<ChildWorkItemInfo> is returned as IReadOnlyList<IChildWorkItemInfo> through
            // interface covariance.
            return childWorkItems;
        }

        /// <summary>
        /// Finds the child only within this parent's batch and returns null when the child is not
        /// part of it. Both tables' columns are selected, but only the child part of the joined row
        /// is wrapped.
        /// </summary>
        public IChildWorkItemInfo GetChildWorkItemInfo( string datasource, IWorkItem parentItem, WorkItemID childItemId )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( parentItem, nameof( parentItem ) );

            // Parameter order is parent ID, class and type, then child ID, class and type,
            // matching the Where clause.
            AggregateDataObject result = NewDatabaseContext( datasource ).Execute( _getChildItemQuery,
                                                                                   parentItem.ID,
                                                                                   parentItem.ClassID,
                                                                                   (long)parentItem.WorkItemType,
                                                                                   childItemId.ID,
                                                                                   childItemId.ClassID,
                                                                                   (long)childItemId.WorkItemType )
                                          .FirstOrDefault();

            if( result != null )
            {
                return new ChildWorkItemInfo( result.GetDataObject<workitemparentxchild>() );
            }
            return null;
        }

        /// <summary>
        /// Returns the parent's batch row as a ParentWorkItemInfo, or null when the item has no
        /// parent row.
        /// </summary>
        public IParentWorkItemInfo GetParentInfoForWorkItem( string datasource, IWorkItem parentItem )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( parentItem, nameof( parentItem ) );

            AggregateDataObject result = NewDatabaseContext( datasource ).Execute( _getParentInfoQuery,
                                                                                   parentItem.ID,
                                                                                   parentItem.ClassID,
                                                                                   (long)parentItem.WorkItemType )
                                          .FirstOrDefault();

            workitemparent parentItemInfo = result?.GetDataObject<workitemparent>();

            if( parentItemInfo != null )
            {
                return new ParentWorkItemInfo( parentItemInfo );
            }
            return null;
        }

        /// <summary>
        /// Builds a WorkItemID from the child item and defers to the ID overload.
        /// </summary>
        public IParentWorkItemInfo GetParentForChildWorkItem( string datasource, IWorkItem childItem )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( childItem, nameof( childItem ) );

            return GetParentForChildWorkItem( datasource, new WorkItemID( childItem.WorkItemType, childItem.ID, childItem.ClassID ) );
        }

        /// <summary>
        /// Reverse lookup from a child to the parent row of its batch; returns null when the child
        /// belongs to no batch. If several batches contain the child, the first joined row is used.
        /// </summary>
        public IParentWorkItemInfo GetParentForChildWorkItem( string datasource, WorkItemID childItemId )
        {
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );

            AggregateDataObject result = NewDatabaseContext( datasource ).Execute( _getParentForChildItemQuery,
                                                                                    childItemId.ID,
                                                                                    childItemId.ClassID,
                                                                                    (long)childItemId.WorkItemType )
                                           .FirstOrDefault();

            if( result != null )
            {
                // Only the parent side of the joined row is wrapped.
                return new ParentWorkItemInfo( result.GetDataObject<workitemparent>() );
            }
            return null;
        }

        /// <summary>
        /// Gets the IChildWorkItemInfo for the child work item in a parent context.
        /// The child workitem must be in the specified lifecycle with incomplete complete status for it to be returned
        /// </summary>
        public IChildWorkItemInfo GetChildWorkItemInLifeCyclet( string datasource, IWorkItem content, long lifecycleID )
        {
            // lifecycleID must be above zero, so 0 is rejected before any query runs.
            Guard.StringIsNotNullOrWhitespace( datasource, nameof( datasource ) );
            Guard.VerifyArgumentNotNull( content, nameof( content ) );
            Guard.VerifyArgumentGreaterThanZero( lifecycleID, nameof( lifecycleID ) );

            // Matches by the child's own life cycle rather than by a parent, so the child may
            // belong to any batch. The first matching row is returned.
            workitemparentxchild result = NewDatabaseContext( datasource ).Execute(
                _getChildInLifeCycleQuery,
                     content.ID,
                     content.ClassID,
                     content.WorkItemType,
                     lifecycleID,
                     (long) 1 ) //1 is incomplete status
                .FirstOrDefault()
                ?.GetDataObject<workitemparentxchild>();

            // Returns null when the child has no incomplete row in that life cycle.
            if( result == null )
            {
                return null;
            }

            return new ChildWorkItemInfo( result );
        }


    }
}
